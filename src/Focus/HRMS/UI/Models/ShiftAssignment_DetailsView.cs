using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An employee's shift on a day as the assignment screen lists it.
    /// </summary>
    public class ShiftAssignment_DetailsView
    {
        public ShiftAssignment_DetailsDS shiftAssignment_DetailsDS { get; set; }

        public int iEmpId { get { return shiftAssignment_DetailsDS.iEmpId; } }

        /// <summary>
        /// The employee as the combo shows it: "name|id".
        /// </summary>
        public string strEmpId { get { return shiftAssignment_DetailsDS.sEmpName + "|" + shiftAssignment_DetailsDS.iEmpId; } }
    }
}

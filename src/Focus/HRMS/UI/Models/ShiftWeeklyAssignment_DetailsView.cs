using Focus.HRMS.DS;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An employee's weekly shift plan as the assignment screen lists it.
    /// </summary>
    public class ShiftWeeklyAssignment_DetailsView
    {
        public ShiftWeeklyAssignment_DetailsDS shiftWeeklyAssignment_DetailsDS { get; set; }

        public int iEmpId { get { return shiftWeeklyAssignment_DetailsDS.iEmpId; } }
    }
}

using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's gross pay and the values of the asked components on a day.
    /// </summary>
    public class EmpGrossAndOtherComponentsDs
    {
        public int iEmpId { get; set; }

        public string sEmpCode { get; set; }

        /// <summary>
        /// The sum of the employee's earnings.
        /// </summary>
        public decimal fGross { get; set; }

        /// <summary>
        /// Component id → value.
        /// </summary>
        public Dictionary<int, decimal> dicComponents { get; set; }
    }
}

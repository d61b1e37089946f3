using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An increment (iType 1), transfer (2) or promotion (3) of an employee, in force from dEffectiveDate (an integer
    /// date): the new branch or department, the new designation or grade (0 keeps the current one), and the new
    /// amounts of salary components by component id.
    /// </summary>
    public class EmployeeTranPromoIncreamentDS
    {
        public int iEmployeeId { get; set; }

        public int iType { get; set; }

        public int dEffectiveDate { get; set; }

        public int iBranchId { get; set; }

        public int iDepartmentId { get; set; }

        public int iDesignationId { get; set; }

        public int iGradeId { get; set; }

        public Dictionary<int, decimal> Components { get; set; }

        public string sRemarks { get; set; }
    }
}

using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of an employee, in force from iRevisionDate (an integer date): branch, department, designation,
    /// grade, and the amounts of the salary components by component id.
    /// </summary>
    public class EmployeeRevisionDS
    {
        public int iMasterId { get; set; }

        public int iRevisionId { get; set; }

        public int iRevisionDate { get; set; }

        public int iBranchId { get; set; }

        public int iDepartmentId { get; set; }

        public int iDesignationId { get; set; }

        public int iGradeId { get; set; }

        public Dictionary<int, decimal> Components { get; set; }
    }
}

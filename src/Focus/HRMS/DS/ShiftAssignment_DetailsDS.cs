namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's shift on a day, as the assignment lists show it.
    /// </summary>
    public class ShiftAssignment_DetailsDS
    {
        public int iEmpId { get; set; }

        public string sEmpName { get; set; }

        public string sEmpCode { get; set; }

        public int iShiftId { get; set; }

        public long dDateIn { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's weekly shift plan (tPay_ShiftWeeklyAssignment_Details): iWeekDay1 the Sunday shift to iWeekDay7
    /// the Saturday one.
    /// </summary>
    public class ShiftWeeklyAssignment_DetailsDS
    {
        public int iBodyId { get; set; }

        public int iShiftAssignmentId { get; set; }

        public int iEmpId { get; set; }

        public int iWeekDay1 { get; set; }

        public int iWeekDay2 { get; set; }

        public int iWeekDay3 { get; set; }

        public int iWeekDay4 { get; set; }

        public int iWeekDay5 { get; set; }

        public int iWeekDay6 { get; set; }

        public int iWeekDay7 { get; set; }
    }
}

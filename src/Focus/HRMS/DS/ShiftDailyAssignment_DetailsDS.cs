namespace Focus.HRMS.DS
{
    /// <summary>
    /// The shift of an employee on a day (tPay_ShiftDailyAssignment_Details); dDateOut is the next day for a shift past
    /// midnight.
    /// </summary>
    public class ShiftDailyAssignment_DetailsDS
    {
        public int iBodyId { get; set; }

        public int iShiftAssignmentId { get; set; }

        public int iEmpId { get; set; }

        public int iShiftId { get; set; }

        public long dDateIn { get; set; }

        public long dDateOut { get; set; }
    }
}

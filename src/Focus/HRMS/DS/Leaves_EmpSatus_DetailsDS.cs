namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee status a leave applies to.
    /// </summary>
    public class Leaves_EmpSatus_DetailsDS
    {
        public int iLeaveDetailsId { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The types of the list master (tPay_ListMaster.iTypeId).
    /// </summary>
    public enum MasterType
    {
        PF = 1,
        ETDSSection6A = 2,
        ETDSPerquisites = 3,
        ETDSFields = 4,
    }
}

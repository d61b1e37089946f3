namespace Focus.HRMS.DS
{
    /// <summary>
    /// One pay tag of a pay group's tag set (cPay_PayTags_Details).
    /// </summary>
    public class TagDetailsDS
    {
        public int iModuleId { get; set; }
        public int iERPModuleId { get; set; }
    }
}

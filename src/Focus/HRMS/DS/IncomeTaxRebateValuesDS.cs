namespace Focus.HRMS.DS
{
    /// <summary>
    /// An income-tax rebate of an ETDS revision.
    /// </summary>
    public class IncomeTaxRebateValuesDS
    {
        public int iRebateId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

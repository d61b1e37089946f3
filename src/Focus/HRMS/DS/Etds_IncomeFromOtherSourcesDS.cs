namespace Focus.HRMS.DS
{
    /// <summary>
    /// An income from other sources of an ETDS revision: the list-master entry it is.
    /// </summary>
    public class Etds_IncomeFromOtherSourcesDS
    {
        public int iListMasterTransId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// The canteen expenses exemption of an ETDS revision.
    /// </summary>
    public class Etds_CanteenExpensesDS
    {
        public int iCantExpId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A screen (module) of cPay_Modules.
    /// </summary>
    public class TransactionScreens
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}

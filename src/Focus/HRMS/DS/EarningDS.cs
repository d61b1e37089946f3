namespace Focus.HRMS.DS
{
    /// <summary>
    /// An earning template (cPay_Templates) with one of its components.
    /// </summary>
    public class EarningDS
    {
        public int iTemplateID { get; set; }

        public Earning_DetailsDS earning_DetailsDS { get; set; }
    }
}

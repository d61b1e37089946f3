namespace Focus.HRMS.DS
{
    /// <summary>
    /// A deduction template (cPay_Templates) with one of its components.
    /// </summary>
    public class DeductionDS
    {
        public int iTemplateID { get; set; }

        public Deduction_DetailsDS deduction_DetailsDS { get; set; }
    }
}

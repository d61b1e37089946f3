namespace Focus.HRMS.DS
{
    /// <summary>
    /// The value of one payroll preference (cPay_PreferenceValue_Details).
    /// </summary>
    public class PreferenceValue_DetailsDS
    {
        public int iCategoryId { get; set; }
        public int iFieldId { get; set; }
        public int iValue { get; set; }
    }
}

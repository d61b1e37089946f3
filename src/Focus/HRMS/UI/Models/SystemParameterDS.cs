namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A system parameter (cPay_SystemParameters): a professional tax, provident fund, employees' state insurance,
    /// income tax (ETDS) or gratuity.
    /// </summary>
    public class SystemParameterDS
    {
        public int iSysParameterId { get; set; }

        /// <summary>
        /// Its kind (SystemParameterTypes).
        /// </summary>
        public int iType { get; set; }

        public string sName { get; set; }

        public string sDescription { get; set; }
    }
}

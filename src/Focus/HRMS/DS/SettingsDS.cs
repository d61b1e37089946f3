namespace Focus.HRMS.DS
{
    /// <summary>
    /// The program settings of the company (cPay_Settings).
    /// </summary>
    public class SettingsDS
    {
        /// <summary>
        /// The entry type the daily payroll records are made and read under.
        /// </summary>
        public int iDailyPayrollEntryType { get; set; }

        /// <summary>
        /// 1 when an employee swipes in and out several times a day.
        /// </summary>
        public int bIsMultiSwipe { get; set; }

        /// <summary>
        /// 1 when a day's time runs from its first swipe in to its last swipe out.
        /// </summary>
        public int bAllowFILO { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component of a daily-input template as revised on dDateOfRevision.
    /// </summary>
    public class DailyInput_DetailsDS
    {
        public int iDailyInputDetailsID { get; set; }

        public int iTemplateID { get; set; }

        public int iComponentID { get; set; }

        public int dDateOfApplicable { get; set; }

        public int dDateOfRevision { get; set; }
    }
}

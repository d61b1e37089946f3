namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component of a monthly-input template as revised on dDateOfRevision.
    /// </summary>
    public class MonthlyInput_DetailsDS
    {
        public int iMonthlyInputDetailsId { get; set; }

        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }

        public int dDateOfApplicable { get; set; }

        public int dDateOfRevision { get; set; }
    }
}

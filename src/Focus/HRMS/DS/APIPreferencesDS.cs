namespace Focus.HRMS.DS
{
    /// <summary>
    /// A component as it is exported and imported: the component and its details in the default template of its type.
    /// </summary>
    public class APIPreferencesDS
    {
        public ComponentsDS ComponentsDS { get; set; }

        public Earning_DetailsDS Earning_DetailsDS { get; set; }

        public Deduction_DetailsDS Deduction_DetailsDS { get; set; }

        public Loan_DetailsDS Loan_DetailsDS { get; set; }

        public Leave_DetailsDS Leave_DetailsDS { get; set; }

        public LeaveGroupDetails LeaveGroup { get; set; }

        public MonthlyInput_DetailsDS MonthlyInput_DetailsDS { get; set; }

        public DailyInput_DetailsDS DailyInput_DetailsDS { get; set; }
    }
}

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for loan templates, or for a component of one (iTemplateId, iComponentId).
    /// </summary>
    public class LoanRequestMessage : RequestMessage
    {
        public LoanDS loanDS { get; set; }

        public int iTemplateId { get; set; }

        public int iLoanDetailsId { get; set; }

        public int iComponentId { get; set; }
    }
}

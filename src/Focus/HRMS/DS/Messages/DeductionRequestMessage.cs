namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for deduction templates, or for a component of one.
    /// </summary>
    public class DeductionRequestMessage : RequestMessage
    {
        public DeductionDS deductionDS { get; set; }
    }
}

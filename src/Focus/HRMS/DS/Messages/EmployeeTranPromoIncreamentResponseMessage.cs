namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The answer of the increment, transfer and promotion service: message says what was applied, and is empty
    /// when nothing was (the reason is logged).
    /// </summary>
    public class EmployeeTranPromoIncreamentResponseMessage
    {
        public EmployeeTranPromoIncreamentResponseMessage()
        {
            message = string.Empty;
        }

        public string message { get; set; }
    }
}

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for monthly-input templates, or for a component of one (iTemplateId, iComponentId).
    /// </summary>
    public class MonthlyInputRequestMessage : RequestMessage
    {
        public int iTemplateId { get; set; }

        public int iComponentId { get; set; }
    }
}

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for leave templates, or for a component of one (iTemplateId, ComponentId).
    /// </summary>
    public class LeavesPreferenceRequestMessage : RequestMessage
    {
        public LeaveDS Data { get; set; }

        public int iTemplateId { get; set; }

        public int iLeaveDetailsId { get; set; }

        public int ComponentId { get; set; }
    }
}

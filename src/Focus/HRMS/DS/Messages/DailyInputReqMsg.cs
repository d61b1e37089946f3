namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for daily-input templates: the one of dailyInputDS.iTemplateID as in force at dDate, or all.
    /// </summary>
    public class DailyInputReqMsg : RequestMessage
    {
        public DailyInputDS dailyInputDS { get; set; }

        public long dDate { get; set; }
    }
}

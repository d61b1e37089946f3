namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for a pay-tag set (tagds.Id), or for all tags.
    /// </summary>
    public class PayTagsRequestMessage : RequestMessage
    {
        public TagsDS tagds { get; set; }
    }
}

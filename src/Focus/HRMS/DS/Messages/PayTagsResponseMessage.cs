namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The pay tags found.
    /// </summary>
    public class PayTagsResponseMessage : ResponseMessage
    {
        public TagsDS tagds { get; set; }
    }
}

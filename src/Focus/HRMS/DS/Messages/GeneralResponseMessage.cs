namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The general service's answer.
    /// </summary>
    public class GeneralResponseMessage : ResponseMessage
    {
        public object objReturn { get; set; }
    }
}

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A pay frequency to save, with the revision (iDetailsID, 0 for a new one) it updates.
    /// </summary>
    public class PayFrequencyRequestMessage : RequestMessage
    {
        public PayFrequencyDS payFrequencyDS { get; set; }

        public int iDetailsID { get; set; }
    }
}

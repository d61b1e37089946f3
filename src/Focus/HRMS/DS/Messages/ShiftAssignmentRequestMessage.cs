namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// A shift-assignment document to save.
    /// </summary>
    public class ShiftAssignmentRequestMessage : RequestMessage
    {
        public ShiftAssignmentDS shiftassignmentDS { get; set; }
    }
}

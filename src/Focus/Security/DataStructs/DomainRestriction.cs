namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The computers of a domain that a user may log in from.
    /// </summary>
    public class DomainRestriction
    {
        public string Domain { get; set; }

        public string[] DomainComputers { get; set; }
    }
}

using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The approval-flow service's answer: the users or roles that can authorise (each a one-entry dictionary of id
    /// to name), or the levels of the flows.
    /// </summary>
    public class AuthorizationFlowResponseMessage
    {
        public IEnumerable<Dictionary<string, string>> UserType { get; set; }

        public List<AuthorizationDS> AuthorizationDSList { get; set; }

        public string Message { get; set; }
    }
}

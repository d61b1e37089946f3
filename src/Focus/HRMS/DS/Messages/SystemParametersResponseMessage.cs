using Focus.HRMS.UI.Models;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The system parameters, or the revisions, found.
    /// </summary>
    public class SystemParametersResponseMessage : ResponseMessage
    {
        public List<SystemParameterDS> lstData { get; set; }

        public List<SystemParameterDS> systemparameterDS { get; set; }

        public SystemParameterRevisions revisions { get; set; }
    }
}

using Focus.HRMS.UI.Models;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// Asks for system parameters: one (sysParamDS.iSysParameterId), or the revisions of one (iTemplateId).
    /// </summary>
    public class SystemParametersRequestMessage : RequestMessage
    {
        public SystemParameterDS sysParamDS { get; set; }

        public int iTemplateId { get; set; }
    }
}

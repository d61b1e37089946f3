using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// What the mobile chatbot loads: the company's Dialogflow settings and its common master fields.
    /// </summary>
    public class DialogFlowModelDS
    {
        public List<DialogFlowDS> lstDialogFlowDS { get; set; }

        public List<CommonMasterFieldDS> lstMasterFields { get; set; }
    }
}

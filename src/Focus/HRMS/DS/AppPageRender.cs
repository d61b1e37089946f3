using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// What a client needs to draw a screen: its layout's groups and fields, and the header values of the record.
    /// </summary>
    public class AppPageRender
    {
        public int iModuleId { get; set; }

        public int iRecordId { get; set; }

        public int iLayoutId { get; set; }

        public string sLayoutName { get; set; }

        public List<Api_PageViewGroupsDS> lstApi_PageViewGroupsDS { get; set; }

        public Dictionary<string, object> headerValues { get; set; }
    }
}

using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A group of a screen's layout (cPay_PageViewGroups): its header fields, its grid fields and, for a record,
    /// the grid's rows.
    /// </summary>
    public class Api_PageViewGroupsDS
    {
        public int iGroupId { get; set; }

        public string sGroupName { get; set; }

        public string sCaption { get; set; }

        public List<PageViewFieldDS> headerPageViewFieldDS { get; set; }

        public List<PageViewFieldDS> bodyPageViewFieldDS { get; set; }

        public List<Dictionary<string, object>> bodyRows { get; set; }
    }
}

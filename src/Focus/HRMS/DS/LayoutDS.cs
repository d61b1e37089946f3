using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A layout of a module (cPay_Layout) with its header and grid fields.
    /// </summary>
    public class LayoutDS
    {
        public LayoutDS()
        {
            headerPageViewFieldDS = new List<PageViewFieldDS>();
            bodyPageViewFieldDS = new List<PageViewFieldDS>();
        }

        public int iLayoutId { get; set; }

        public int iLayoutType { get; set; }

        public int iModuleId { get; set; }

        public string sLayoutName { get; set; }

        public bool bIsDefault { get; set; }

        public List<PageViewFieldDS> headerPageViewFieldDS { get; set; }

        public List<PageViewFieldDS> bodyPageViewFieldDS { get; set; }
    }
}

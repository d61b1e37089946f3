using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A layout of a module's screen with the fields placed on it, header and body.
    /// </summary>
    public class LayoutDS
    {
        public int iLayoutId { get; set; }

        public int iLayoutType { get; set; }

        public int iModuleId { get; set; }

        public string sLayoutName { get; set; }

        public bool bIsDefault { get; set; }

        public List<PageViewFieldDS> headerPageViewFieldDS { get; set; }

        public List<PageViewFieldDS> bodyPageViewFieldDS { get; set; }

        public LayoutDS()
        {
            headerPageViewFieldDS = new List<PageViewFieldDS>();
            bodyPageViewFieldDS = new List<PageViewFieldDS>();
        }

    }
}

using Focus.HRMS.DS;
using System.Collections.Generic;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// The fields placed on a layout, header and body.
    /// </summary>
    public class LayoutDetailsModel
    {
        public LayoutDetailsModel()
        {
            headerFields = new List<PageViewFieldDS>();
            bodyFieldDs = new List<PageViewFieldDS>();
        }

        public List<PageViewFieldDS> headerFields { get; set; }

        public List<PageViewFieldDS> bodyFieldDs { get; set; }
    }
}

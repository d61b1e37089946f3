using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.Service;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A daily-input template as its screen loads it.
    /// </summary>
    public class DailyInputModel
    {
        /// <summary>
        /// The template with its components as latest revised; null when there is no such template, and sError says so.
        /// </summary>
        public DailyInputDS Load(int iTemplateId, ref string sError)
        {
            DailyInputDS template = ((DailyInputResMsg)new DailyInputService().FindAll(new DailyInputReqMsg { dailyInputDS = new DailyInputDS { iTemplateID = iTemplateId } }))
                .lstDailyInputDS.FirstOrDefault(t => t.iTemplateID == iTemplateId);
            if (template == null)
                sError = "No daily-input template " + iTemplateId + ".";
            return template;
        }
    }
}

/*
 * Bundles one system parameter record, a list of such records, an error message and four payroll
 * sub-views into one object. The constructor fills every member except ErrorMessage, so callers
 * can set values without null checks. sName and sDescription read and write straight through to
 * systemParameterDS.
 */
using Focus.HRMS.UI.Models;
using Focus.Security.DataStructs;
using System.Collections.Generic;



namespace HrmsApi.Models
{
    public class APISystemParameterView
    {
        public APISystemParameterView()
        {
            systemParameterDS = new SystemParameterDS();
            SystemParameterList = new List<SystemParameterDS>();
            PTView = new PTView();
            this.ESIView = new ESIView();
            this.GRATUITYView = new GRATUITYView();
            this.PfView = new PFView();
        }

        public List<SystemParameterDS> SystemParameterList { get; set; }

        /// <summary>
        /// A public field rather than a property: assigning a new object here changes what sName
        /// and sDescription read and write.
        /// </summary>
        public SystemParameterDS systemParameterDS;

        public PTView PTView { get; set; }
        public ESIView ESIView { get; set; }
        public GRATUITYView GRATUITYView { get; set; }
        public PFView PfView { get; set; }
        public string ErrorMessage { get; set; }


        

        /// <summary>
        /// Reads the current systemParameterDS object, so it throws if that field has been set to
        /// null.
        /// </summary>
        public string sName
        {
            get { return systemParameterDS.sName; }
            set { systemParameterDS.sName = value; }
        }
        public string sDescription
        {
            get { return systemParameterDS.sDescription; }
            set { systemParameterDS.sDescription = value; }
        }

    }
}

/*
 * Loads one system parameter and one revision of it from a company database into a view for the
 * system-parameter screen. LoadRevision reads the parameter row and the revision row and copies
 * the header into a SystemParameterDS. It then deserialises the revision's XML into the sub-view
 * matching the parameter's type and stamps that sub-view with the ids and dates.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System.Linq;

namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// A system parameter and one of its revisions as the system-parameter screen shows them: the view of the
    /// parameter's kind holds the revision's details, the others stay empty.
    /// </summary>
    public class SystemParameterView
    {
        /// <summary>
        /// Every sub-view is created up front, so a view returned early by LoadRevision still has
        /// non-null sub-views. So do the sub-views of kinds other than the one loaded.
        /// </summary>
        public SystemParameterView()
        {
            systemParameterDS = new SystemParameterDS();
            PTView = new PTView();
            PfView = new PFView();
            ESIView = new ESIView();
            GRATUITYView = new GRATUITYView();
        }

        public SystemParameterDS systemParameterDS { get; set; }
        public PTView PTView { get; set; }
        public PFView PfView { get; set; }
        public ESIView ESIView { get; set; }
        public GRATUITYView GRATUITYView { get; set; }

        public string sName { get { return systemParameterDS.sName; } }

        public string sDescription { get { return systemParameterDS.sDescription; } }

        /// <summary>
        /// The parameter with its revision iRevisionId, in the database of sCompanyCode (null: the logged-in
        /// company's).
        /// </summary>
        public SystemParameterView LoadRevision(int iSysParameterId, int iRevisionId, string sCompanyCode)
        {
            // The result is a fresh view; the instance the method is called on is neither read nor
            // changed.
            SystemParameterView view = new SystemParameterView();
            // Both rows are fetched before either is checked. A null sCompanyCode falls back to
            // the logged-in company's code, and FirstOrDefault yields null when no row matches.
            RowValue parameter = CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                "select * from cPay_SystemParameters where iSysParameterId = @p0", iSysParameterId).FirstOrDefault();
            RowValue revision = CommonMethodsRepository.Query(sCompanyCode ?? Helper.LoginCompanyCode,
                "select * from cPay_SystemParameter_Revisions where iSysParameterId = @p0 and iRevisionId = @p1", iSysParameterId, iRevisionId).FirstOrDefault();
            // With no parameter row, the view keeps its default header, so iType is 0 and all
            // sub-views stay empty.
            if (parameter == null)
                return view;
            view.systemParameterDS = new SystemParameterDS
            {
                iSysParameterId = iSysParameterId,
                iType = Helper.GetIntValue(parameter["iType"]),
                sName = Helper.GetStringValue(parameter["sName"]),
                sDescription = Helper.GetStringValue(parameter["sDescription"])
            };
            // A parameter without this revision still returns its header, with empty sub-views.
            if (revision == null)
                return view;
            string sData = Helper.GetStringValue(revision["sData"]);
            int dDateOfRevision = Helper.GetIntValue(revision["dDateOfRevision"]), dDateOfApplicable = Helper.GetIntValue(revision["dDateOfApplicable"]);
            // Only the four kinds below fill a sub-view; any other iType leaves all of them empty.
            // In each case the deserialised object replaces the one the constructor made.
            switch ((SystemParameterTypes)view.systemParameterDS.iType)
            {
                case SystemParameterTypes.PT:
                    view.PTView.pTDS = TemplateRepository.FromXml<PTDS>(sData);
                    view.PTView.pTDS.iSysParameterId = iSysParameterId;
                    view.PTView.pTDS.iPTDetailsId = iRevisionId;
                    // Only the PT case also copies the revision dates onto the sub-view itself,
                    // through chained assignments that set both the view and its PTDS.
                    view.PTView.dDateOfRevision = view.PTView.pTDS.dDateOfRevision = dDateOfRevision;
                    view.PTView.dDateOfApplicable = view.PTView.pTDS.dDateOfApplicable = dDateOfApplicable;
                    break;
                case SystemParameterTypes.PF:
                    view.PfView.pFDS = TemplateRepository.FromXml<PFDS>(sData);
                    view.PfView.pFDS.iSysParameterId = iSysParameterId;
                    view.PfView.pFDS.iPFDetailsId = iRevisionId;
                    view.PfView.pFDS.dDateOfRevision = dDateOfRevision;
                    view.PfView.pFDS.dDateOfApplicable = dDateOfApplicable;
                    break;
                case SystemParameterTypes.ESI:
                    view.ESIView.eSIDS = TemplateRepository.FromXml<ESIDS>(sData);
                    view.ESIView.eSIDS.iSysParameterId = iSysParameterId;
                    view.ESIView.eSIDS.iESIDetailsId = iRevisionId;
                    view.ESIView.eSIDS.dDateOfRevision = dDateOfRevision;
                    view.ESIView.eSIDS.dDateOfApplicable = dDateOfApplicable;
                    break;
                case SystemParameterTypes.Gratuity:
                    // The gratuity case sets no parameter or revision id on its data object. Its
                    // rules are exposed on the view by sharing the deserialised object's rulesDS.
                    view.GRATUITYView.GratuityDS = TemplateRepository.FromXml<SysPar_GratuityDS>(sData);
                    view.GRATUITYView.GratuityDS.dDateOfRevision = dDateOfRevision;
                    view.GRATUITYView.GratuityDS.dDateOfApplicable = dDateOfApplicable;
                    view.GRATUITYView.rulesDS = view.GRATUITYView.GratuityDS.rulesDS;
                    break;
            }
            return view;
        }
    }
}

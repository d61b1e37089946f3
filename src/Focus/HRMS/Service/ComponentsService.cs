/*
 * Sets up payroll components and reads module settings for the session's company. SetComponents
 * adds a component row with the next free id and stores the type's details as an XML revision
 * under the type's default template through TemplateRepository, reading and writing the details'
 * dates, ids and calculation fields by reflection through GetInt and SetInt.
 * LoadPreferencesFromXML reads an exported preferences file, saves its system parameter revisions,
 * then feeds each component to SetComponents, which may call SetSystemParameters. The remaining
 * methods list customizable modules, components and print layouts, or pick a module's standard
 * print layout.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Repository;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The modules and components of the session's company.
    /// </summary>
    public class ComponentsService : IComponentsService
    {
        /// <summary>
        /// The modules whose forms take custom fields (cPay_Modules.bFormCustomizable), as a ComponentsResponseMessage.
        /// </summary>
        public IResponseMessage GetFormCustomizableModule(ref string sErrorMessage)
        {
            // sErrorMessage is written only on failure; Acknowledge tells the caller which case it
            // got.
            ComponentsResponseMessage response = new ComponentsResponseMessage();
            try
            {
                // Value is null when sModuleName does not come back as a string.
                response.lstModules = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    "select iModuleId, sModuleName from cPay_Modules where bFormCustomizable = 1 order by sModuleName")
                    .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iModuleId"]), Value = r["sModuleName"] as string }).ToList();
                response.Acknowledge = AcknowledgeType.Success;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                sErrorMessage = response.Message = ex.Message;
                response.Acknowledge = AcknowledgeType.Failure;
            }
            return response;
        }

        /// <summary>
        /// Queries through this helper run against the login company, while
        /// GetFormCustomizableModule and GetSlipFormat use Helper.GetCompanyCode.
        /// </summary>
        private static List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery, values);
        }

        public IResponseMessage FindAll(RequestMessage request)
        {
            string sMessage = string.Empty;
            // The request is not used; any message from the repository turns Acknowledge into
            // Failure.
            List<ComponentsDS> components = new ComponentsRepository().FindAll(ref sMessage).ToList();
            return new ComponentsResMessage
            {
                lstData = components,
                Message = sMessage,
                Acknowledge = string.IsNullOrEmpty(sMessage) ? AcknowledgeType.Success : AcknowledgeType.Failure
            };
        }

        /// <summary>
        /// The details taken are those of the type (Earning_DetailsDS for an earning …); from an exported file
        /// (bXML) they are revised on the 1st of January of this year, and an earning or deduction calculated by a
        /// system parameter names the parameter's kind, which SetSystemParameters turns into the parameter.
        /// </summary>
        public int SetComponents(ComponentType componentType, APIPreferencesDS data, bool bXML, ref string sError)
        {
            try
            {
                // Only default templates are asked for, and the first row is taken, which is the
                // default with the lowest iTemplateId.
                RowValue template = new TemplateRepository().Templates(componentType, true).FirstOrDefault();
                // Any type other than the five named falls through to the daily input details.
                object details = componentType == ComponentType.Earning ? data.Earning_DetailsDS
                    : componentType == ComponentType.Deduction ? data.Deduction_DetailsDS
                    : componentType == ComponentType.Loan ? data.Loan_DetailsDS
                    : componentType == ComponentType.Leaves ? data.Leave_DetailsDS
                    : componentType == ComponentType.MonthlyInput ? data.MonthlyInput_DetailsDS
                    : (object)data.DailyInput_DetailsDS;
                // Nothing is written when either is missing; the 0 returned tells the caller to
                // read sError.
                if (template == null || details == null)
                {
                    sError = template == null ? "No default template of the " + componentType + " components." : "No details for the " + componentType + " component.";
                    return 0;
                }
                int iTemplateId = Helper.GetIntValue(template["iTemplateId"]);
                // The new id is the highest existing iComponentId plus one, so 1 for an empty
                // table; the component row is inserted before its details are saved.
                int iComponentId = Helper.GetIntValue(Query("select isnull(max(iComponentId), 0) + 1 n from cPay_Components")[0]["n"]);
                Query("insert into cPay_Components (iComponentId, sName, iType) values (@p0, @p1, @p2)", iComponentId, data.ComponentsDS.sName, (int)componentType);
                data.ComponentsDS.iComponentID = iComponentId;
                data.ComponentsDS.iType = (int)componentType;
                // Only details from an exported file get these dates; otherwise the dates already
                // on the details are stored.
                if (bXML)
                {
                    int dYearStart = FPayDate.DateToInt(new DateTime(DateTime.Today.Year, 1, 1));
                    SetInt(details, "dDateOfRevision", dYearStart);
                    SetInt(details, "dDateOfApplicable", dYearStart);
                    // In an exported TDS earning or deduction, iSysParameterID holds a
                    // SystemParameterTypes value; SetSystemParameters replaces it with the id of
                    // that kind's parameter before the details are saved.
                    if (GetInt(details, "iCalculationType") == (int)CalculationType.TDS && GetInt(details, "iSysParameterID") != 0)
                        SetSystemParameters((SystemParameterTypes)GetInt(details, "iSysParameterID"), data);
                }
                // SetInt skips any property the details type lacks, so these writes do nothing on
                // such a type.
                SetInt(details, "iTemplateId", iTemplateId);
                SetInt(details, "iComponentId", iComponentId);
                // Each leave group entry gets as iGroupId the id of the component with the same
                // name, or 0 when no component has that name.
                if (componentType == ComponentType.Leaves && data.LeaveGroup != null && data.LeaveGroup.LeaveGroupDetailsList != null)
                {
                    List<ComponentsDS> components = ((ComponentsResMessage)FindAll(new RequestMessage())).lstData;
                    data.Leave_DetailsDS.LeaveGroup_DetailsDs = data.LeaveGroup.LeaveGroupDetailsList.Select(g => new LeaveGroup_DetailsDs
                    {
                        iGroupId = components.Where(c => c.sName == g.sComponentName).Select(c => c.iComponentID).FirstOrDefault(),
                        sComponentName = g.sComponentName,
                        iSequenceId = g.iSequenceId,
                        iComponentId = iComponentId,
                        iTemplateId = iTemplateId
                    }).ToList();
                }
                // A details type without dDateOfRevision or dDateOfApplicable gives 0 here through
                // GetInt. On success the new component id is returned; any exception returns 0
                // with sError set.
                new TemplateRepository().SaveDetails(iTemplateId, iComponentId, GetInt(details, "dDateOfRevision"), GetInt(details, "dDateOfApplicable"), details);
                return iComponentId;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return 0;
            }
        }

        public List<IdValuePair<string>> ModulesListOfAvailablePrintLayoutTemplates(ref string sError)
        {
            try
            {
                // ID is the module id and sID the layout's template id as text, sorted by module
                // and then name; a failure returns an empty list.
                return Query("select iTemplateId, iModuleId, sName from cPay_PrintLayouts order by iModuleId, sName")
                    .Select(r => new IdValuePair<string> { ID = Helper.GetIntValue(r["iModuleId"]), Value = Helper.GetStringValue(r["sName"]), sID = Helper.GetStringValue(r["iTemplateId"]) })
                    .ToList();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return new List<IdValuePair<string>>();
            }
        }

        /// <summary>
        /// The file is the one ComponentsModel.SavePreferencesDataToTemplate writes: Resources\&lt;country&gt;_ExportedPreference.xml
        /// next to the site's assembly. Its system parameters get a revision of the 1st of January of this year.
        /// </summary>
        public object LoadPreferencesFromXML(string sCountry, ref string sError)
        {
            try
            {
                Uri uri = new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase);
                // CodeBase is a file URI; the path is cut after its last '/' to keep the
                // assembly's folder, and the Resources file name is added to it.
                string sPath = uri.AbsolutePath.Substring(0, uri.AbsolutePath.LastIndexOf('/') + 1) + "Resources\\" + sCountry + "_ExportedPreference.xml";
                ExportPreferencesDS preferences = TemplateRepository.FromXml<ExportPreferencesDS>(File.ReadAllText(sPath));
                // Example: run on any day of a year, every revision below is dated 1 January of
                // that year, both as revision and as applicable date.
                int dYearStart = FPayDate.DateToInt(new DateTime(DateTime.Today.Year, 1, 1));
                SystemParametersService parameters = new SystemParametersService();
                // Each kind of system parameter is saved only when the file holds its section.
                if (preferences.PT_Details != null)
                    parameters.SaveRevision(SystemParameterTypes.PT, dYearStart, dYearStart, preferences.PT_Details);
                if (preferences.PF_Details != null)
                    parameters.SaveRevision(SystemParameterTypes.PF, dYearStart, dYearStart, preferences.PF_Details);
                if (preferences.ESI_Details != null)
                    parameters.SaveRevision(SystemParameterTypes.ESI, dYearStart, dYearStart, preferences.ESI_Details);
                if (preferences.SysPar_GratuityDS != null)
                    parameters.SaveRevision(SystemParameterTypes.Gratuity, dYearStart, dYearStart, preferences.SysPar_GratuityDS);
                if (preferences.EtdsDS != null)
                    parameters.SaveRevision(SystemParameterTypes.ETDS, dYearStart, dYearStart, preferences.EtdsDS);
                // Components are set in file order, after the parameters; the first failing one
                // stops the load and its message is returned, while parameters and components
                // already saved stay.
                foreach (APIPreferencesDS component in preferences.ListAPIPreferencesDS ?? new List<APIPreferencesDS>())
                    if (SetComponents((ComponentType)component.ComponentsDS.iType, component, true, ref sError) == 0)
                        return sError;
                // null means the whole file was loaded; any returned string is an error message,
                // also set in sError.
                return null;
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                Logger.Error(ex);
                return sError;
            }
        }

        /// <summary>
        /// The system parameter of the kind (made when there is none, named after it), set as the one the earning or
        /// deduction of data is calculated by; returns its id.
        /// </summary>
        public int SetSystemParameters(SystemParameterTypes SystemParameterType, APIPreferencesDS data)
        {
            // The same id goes to both the earning and the deduction details when both are
            // present.
            int iSysParameterId = new SystemParametersService().EnsureParameter(SystemParameterType);
            if (data.Earning_DetailsDS != null)
                data.Earning_DetailsDS.iSysParameterID = iSysParameterId;
            if (data.Deduction_DetailsDS != null)
                data.Deduction_DetailsDS.iSysParameterID = iSysParameterId;
            return iSysParameterId;
        }

        private static PropertyInfo Property(object target, string sName)
        {
            // The lookup ignores case, so GetInt and SetInt match iComponentID as well as
            // iComponentId; the result is null when no public instance property has the name.
            return target.GetType().GetProperty(sName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
        }

        private static int GetInt(object target, string sName)
        {
            PropertyInfo property = Property(target, sName);
            // A missing property reads as 0.
            return property == null ? 0 : Helper.GetIntValue(property.GetValue(target));
        }

        private static void SetInt(object target, string sName, int iValue)
        {
            PropertyInfo property = Property(target, sName);
            if (property != null)
                property.SetValue(target, iValue);
        }

        /// <summary>
        /// The module's standard print layout in the session's language, else in the base language, as a
        /// ComponentsResMessage (no layout when the module has none); on failure sError holds the message.
        /// </summary>
        public object GetSlipFormat(int iModuleId, out string sError)
        {
            sError = string.Empty;
            ComponentsResMessage response = new ComponentsResMessage();
            try
            {
                // The order puts a layout in the session's language before one with iLanguageId 0,
                // and only the first row is used. Example: layouts for both give the session
                // language's one; a layout for 0 alone is used as is.
                List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select s.iModuleId, s.iLanguageId, s.iTemplateId, l.sName, l.sLayout from cPay_StandardPrintLayouts s
                    inner join cPay_PrintLayouts l on l.iTemplateId = s.iTemplateId
                    where s.iModuleId = @p0 and s.iLanguageId in (@p1, 0) order by case when s.iLanguageId = @p1 then 0 else 1 end",
                    iModuleId, Helper.GetLanguageId);
                // With no row standardPrintLayoutsModel is left unset.
                if (rows.Count > 0)
                    response.standardPrintLayoutsModel = new StandardPrintLayoutsModel
                    {
                        iModuleId = iModuleId,
                        iLanguageId = Helper.GetIntValue(rows[0]["iLanguageId"]),
                        iTemplateId = Helper.GetIntValue(rows[0]["iTemplateId"]),
                        sName = Helper.GetStringValue(rows[0]["sName"]),
                        sLayout = Helper.GetStringValue(rows[0]["sLayout"]),
                    };
            }
            catch (Exception ex)
            {
                // The response is still returned on failure, and sError tells the caller.
                sError = ex.Message;
                Logger.Error(ex);
            }
            return response;
        }
    }
}

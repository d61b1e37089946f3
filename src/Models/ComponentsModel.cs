/*
 * Reads payroll components and statutory settings (PT, PF, ESI, gratuity, ETDS, pay frequency and
 * input templates) through services obtained from Factory, and turns them into a portable XML
 * preference template for one country. SavePreferencesDataToTemplate drives the export by calling
 * the *_ToExport methods. Each of those loads the current data through a matching Get method, sets
 * every database key to 0 so the data can be recreated elsewhere, and in places replaces ids that
 * point at other records with names or codes. GetComponents_ToExport does the same per component
 * type, using the Get*Details helpers, which resolve the default template of the type first. The
 * exported objects are the loaded instances changed in place, not copies. The remaining members
 * are thin wrappers over single service or repository calls.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace HrmsApi.Models
{
    /// <summary>
    /// Keeps no state between calls apart from the MonthlyInputDSList property. Every method
    /// fetches its service or repository through Factory, or constructs one, inside the call, so
    /// methods can be called in any order and each reads the data as stored at that moment.
    /// </summary>
    public class ComponentsModel
    {

        public object MonthlyInputDSList { get; set; }
        /// <summary>
        /// Returns every component of every type that the components service lists.
        /// GetComponents_ToExport splits this list by iType, and GetETDSMappingDetails_ToExport
        /// uses it to turn component ids into names.
        /// </summary>
        public List<ComponentsDS> GetComponents()
        {

            IComponentsService serv = Factory.GetObject<ComponentsService>("ComponentsService");

            // The cast assumes FindAll answers with a ComponentsResMessage; any other response
            // type throws InvalidCastException here, before lstData is read.
            ComponentsResMessage res = (ComponentsResMessage)serv.FindAll(new RequestMessage());
            return res.lstData;
        }


        /// <summary>
        /// Passes one component of the given type, with its details in data, to the components
        /// service and returns the service's integer result. bXML is passed through unchanged, and
        /// exceptions from the service reach the caller as they are.
        /// </summary>
        public int SetComponents(ComponentType componentType, APIPreferencesDS data, bool bXML = false)
        {
            try
            {
                string sError = string.Empty;
                IComponentsService serv = Factory.GetObject<ComponentsService>();
                return serv.SetComponents(componentType, data, bXML, ref sError);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a SettingsView whose settingsDS holds the program settings from the settings
        /// service. Before that, the daily input template with the fixed id is loaded into a local
        /// DailyInputModel, and any error text from that load goes into sErrorMessage.
        /// </summary>
        public SettingsView GetComponentSettings()
        {
            SettingsView setView = new SettingsView();
            int iDailyInputTemplateID = 1; // default id 1 is labelled for daily input settings.


            DailyInputModel dailyInputModel = new DailyInputModel();
            string sErrorMessage = string.Empty;
            dailyInputModel.Load(iDailyInputTemplateID, ref sErrorMessage);

            // loading all the program settings.
            ISeetingsService service = Factory.GetObject<ISeetingsService>();
            SeetingsRequestMessage request = new SeetingsRequestMessage();
            SeetingsResponseMessage response = new SeetingsResponseMessage();
            // The empty response created above is replaced by the service result; a result of
            // another type makes the cast throw.
            response = (SeetingsResponseMessage)service.FindAll(request);

            setView.settingsDS = response.settingsDS;
            return setView;
        }


        /// <summary>
        /// Returns id and name pairs for a check combo box. Only MasterType.PF is handled; for any
        /// other ImasterType the layout service is not asked and an empty list comes back.
        /// </summary>
        public List<ComboBoxItems> GetCheckComboItems(int ImasterType, string condition = "")
        {

            List<ComboBoxItems> objList = new List<ComboBoxItems>();
            string sTransID = string.Empty;
            string sName = string.Empty;
            string sTable = string.Empty;

            ILayoutService serv = Factory.GetObject<ILayoutService>("LayoutService");
            // Combobox.
            
            if (ImasterType == (int)MasterType.PF)
            {
                sTransID = "iTransId";
                sName = "sName";
                // condition is placed after the table name with a space between them, and the
                // whole text goes to the service as the table argument. With the default empty
                // condition the text is the table name followed by one space.
                sTable = "tPay_ListMaster " + condition;
                objList = serv.GetCheckComboItems(sTransID, sName, sTable);
            }

            return objList;
        }

        /// <summary>
        /// Loads the leave details of one component from the first default leave template. Returns
        /// null when no template id above 0 is found or when the first revision has a null details
        /// list; otherwise returns the first entry of that list.
        /// </summary>
        public Leave_DetailsDS GetLeavesDetails(int iComponentId = 0)
        {
            LeavesPreferenceService service = Factory.GetObject<LeavesPreferenceService>("LeavesPreferenceService");
            LeavesPreferenceRequestMessage msgRequest = new LeavesPreferenceRequestMessage();
            int iTemplateId = 0;
            // Only the first template in the default list decides which template is read; any
            // further entries are ignored.
            List<LeaveDS> templateList = ((LeavesPreferenceResponseMessage)service.GetDefaultTemplateList(msgRequest)).lstData;
            if (templateList.Count > 0)
            {
                iTemplateId = templateList.FirstOrDefault().iTemplateID;
            }

            if (iTemplateId > 0)
            {
                Leave_DetailsDS details = new Leave_DetailsDS();
                details.iTemplateId = iTemplateId;
                details.iComponentId = iComponentId;


                LeaveDS leaveDS = new LeaveDS();
                leaveDS.iTemplateID = iTemplateId;
                // The request carries the template id both in Data and in iTemplateId, the
                // component id, and 0 as the leave details id; the details object built above is
                // not part of it.
                LeavesPreferenceResponseMessage response = service.LoadRevision(new LeavesPreferenceRequestMessage
                {
                    Data = leaveDS,
                    iTemplateId = iTemplateId,
                    iLeaveDetailsId = 0,
                    ComponentId = iComponentId
                }) as LeavesPreferenceResponseMessage;
                try
                {
                    // lstData must contain at least one revision; an empty list throws
                    // ArgumentOutOfRangeException, and the catch rethrows it unchanged.
                    if (response.lstData[0].details != null)
                    {
                        return response.lstData[0].details[0];
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetLeavesDetails, for loans: the first default loan template is taken,
        /// its revision is loaded for the component, and the first loan details entry of the first
        /// revision is returned. Returns null only when no default template id above 0 is found.
        /// </summary>
        public Loan_DetailsDS GetLoansDetails(int iComponentId = 0)
        {
            LoanService service = Factory.GetObject<LoanService>("LoanService");
            LoanRequestMessage msgRequest = new LoanRequestMessage();
            int iTemplateId = 0;
            List<LoanDS> templateList = ((LoanResponseMessage)service.GetDefaultTemplate(msgRequest)).loanDSList;
            if (templateList.Count > 0)
            {
                // The id of the first template in the default list is used; later templates are
                // not consulted.
                iTemplateId = templateList.FirstOrDefault().iTemplateID;
            }

            if (iTemplateId > 0)
            {
                Loan_DetailsDS details = new Loan_DetailsDS();
                details.iTemplateId = iTemplateId;
                details.iComponentId = iComponentId;


                LoanDS loanDS = new LoanDS();
                loanDS.iTemplateID = iTemplateId;
                LoanResponseMessage response = service.LoadRevision(new LoanRequestMessage
                {
                    loanDS = loanDS,
                    iTemplateId = iTemplateId,
                    iLoanDetailsId = 0,
                    iComponentId = iComponentId
                }) as LoanResponseMessage;
                try
                {
                    // There is no null or count check here, so both the revision list and its
                    // details list must have at least one entry; otherwise the indexing throws and
                    // the exception is rethrown unchanged.
                    return response.loanDSList[0].loan_DetailsDSList[0];
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns every system parameter record from FindAll, of all types; any exception is
        /// rethrown unchanged.
        /// </summary>
        public List<SystemParameterDS> LoadSystemParameters()
        {
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                SystemParametersResponseMessage response = (SystemParametersResponseMessage)service.FindAll(new RequestMessage());
                return response.lstData;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Prepares the current PT revision for export. Returns null when GetPT found no PT
        /// parameter, identified by a parameter id of 0 or below; otherwise returns the PTDS with
        /// its keys and dates cleared and its linked rows reset.
        /// </summary>
        public PTDS GetPT_ToExport()
        {
            APISystemParameterView modelView = GetPT();
            if (modelView.systemParameterDS.iSysParameterId > 0)
            {
                modelView.PTView.pTDS.iSysParameterId = 0; // NEW SYSTEM PARAMETER IS CREATED FOR THIS PT.
                modelView.PTView.pTDS.iPTDetailsId = 0;
                // Revision and applicable dates are integer fields; 0 leaves the exported record
                // with no date in either field.
                modelView.PTView.pTDS.dDateOfRevision = 0;
                modelView.PTView.pTDS.dDateOfApplicable = 0;

                // Earning and deduction links are kept only when the calculation type is SP and
                // the PT base is Basic. Example: SP with Basic keeps the links with their ids set
                // to 0; SP with any other base, or any other calculation type, exports an empty
                // list rather than null.
                if (modelView.PTView.pTDS.iCalculationType == (int)CalculationType.SP)
                {

                    if (modelView.PTView.pTDS.iPTBasicType == (int)PTBasicType.Basic)
                    {
                        if (modelView.PTView.pTDS.sysparEarDecDetailsList != null && modelView.PTView.pTDS.sysparEarDecDetailsList.Count > 0)
                        {
                            foreach (var item in modelView.PTView.pTDS.sysparEarDecDetailsList)
                            {
                                // The component id is cleared as well, so a kept link no longer
                                // names a component of this database.
                                item.iComponentId = 0;
                                item.iPTDetailsId = 0;
                                item.iPTEarDedId = 0;
                            }
                        }
                    }
                    else
                    {
                        modelView.PTView.pTDS.sysparEarDecDetailsList = new List<SysPar_PTEarDed_DetailsDS>();
                    }

                }
                else
                {
                    modelView.PTView.pTDS.sysparEarDecDetailsList = new List<SysPar_PTEarDed_DetailsDS>();
                }

                // Slab rows are kept for every calculation type; only their own key and their
                // parent key are cleared.
                if (modelView.PTView.pTDS.ptslabdetails != null && modelView.PTView.pTDS.ptslabdetails.Count > 0)
                    foreach (var item in modelView.PTView.pTDS.ptslabdetails)
                    {
                        item.iPTSlabId = 0;
                        item.iPTDetailsId = 0;
                    }

                Logger.Info("PT System Parameter FOUND.");
            }
            else
            {
                Logger.Info("PT System Parameter NOT FOUND.");
                // A missing parameter reaches SavePreferencesDataToTemplate as a null PT_Details
                // rather than an empty PTDS.
                modelView.PTView.pTDS = null;
            }

            return modelView.PTView.pTDS;
        }

        /// <summary>
        /// Same pattern as GetPT_ToExport, for PF, except that every earning and deduction link is
        /// kept, with its ids cleared, whatever the calculation type. Returns null when no PF
        /// parameter is found.
        /// </summary>
        public PFDS GetPF_ToExport()
        {
            APISystemParameterView modelView = GetPF();
            if (modelView.systemParameterDS.iSysParameterId > 0)
            {
                modelView.PfView.pFDS.iSysParameterId = 0; // NEW SYSTEM PARAMETER IS CREATED FOR THIS PF.
                modelView.PfView.pFDS.iPFDetailsId = 0;
                modelView.PfView.pFDS.dDateOfRevision = 0;
                modelView.PfView.pFDS.dDateOfApplicable = 0;

                // A null list stays null and an empty list loops zero times, so both export as
                // they were loaded.
                if (modelView.PfView.pFDS.SysParPFEarDed_DetailsList != null)
                    foreach (var item in modelView.PfView.pFDS.SysParPFEarDed_DetailsList)
                    {
                        item.iComponentId = 0;
                        item.iPFDetailsId = 0;
                        item.iPFEarDedId = 0;
                    }

                Logger.Info("PF System Parameter FOUND.");
            }
            else
            {
                Logger.Info("PF System Parameter NOT FOUND.");
                modelView.PfView.pFDS = null;
            }
            return modelView.PfView.pFDS;
        }

        /// <summary>
        /// Same pattern for ESI: the details key, parameter id and both dates are cleared, all
        /// earning and deduction links are kept with their ids set to 0, and null is returned when
        /// no ESI parameter is found.
        /// </summary>
        public ESIDS GetESI_ToExport()
        {
            APISystemParameterView modelView = GetESI();
            if (modelView.systemParameterDS.iSysParameterId > 0)
            {
                modelView.ESIView.eSIDS.iESIDetailsId = 0;
                modelView.ESIView.eSIDS.iSysParameterId = 0; // NEW SYSTEM PARAMETER IS CREATED FOR THIS ESI.
                modelView.ESIView.eSIDS.dDateOfRevision = 0;
                modelView.ESIView.eSIDS.dDateOfApplicable = 0;

                if (modelView.ESIView.eSIDS.sysparESIEarDecDetailsList != null)
                    foreach (var item in modelView.ESIView.eSIDS.sysparESIEarDecDetailsList)
                    {
                        item.iComponentId = 0;
                        item.iESIDetailsId = 0;
                        item.iESIEarDedId = 0;
                    }
                Logger.Info("ESI System Parameter FOUND.");
            }
            else
            {
                Logger.Info("ESI System Parameter NOT FOUND.");
                modelView.ESIView.eSIDS = null;
            }

            return modelView.ESIView.eSIDS;

        }


        /// <summary>
        /// Builds a new EtdsDS for export from the stored ETDS data. Each section present in the
        /// source is moved into the new object by reference after its keys are set to 0; null
        /// sections and empty lists are left unset on the new object; references to list master
        /// rows are replaced by their text. Returns null when GetETDS yields null or a template id
        /// of 0 or below.
        /// </summary>
        public EtdsDS GetETDS_ToExport()
        {
            EtdsDS modelView = GetETDS();
            // GetETDS returns dynamic, so the conversion to EtdsDS is checked at run time and
            // throws if the result is of another type.
            if (modelView != null && modelView.iTemplateId > 0)
            {
                EtdsDS modelViewToExport = new EtdsDS();

                modelViewToExport.iTemplateId = 0; // NEW TEMPLATE IS CREATED FOR THIS ETDS.
                if (modelView.etds_DetailsDS != null)
                {
                    // The financial year is cleared together with the keys and dates, so the
                    // exported details carry no year.
                    modelView.etds_DetailsDS.iTemplateId = 0;
                    modelView.etds_DetailsDS.iEtdsDetailsId = 0;
                    modelView.etds_DetailsDS.iFinancialYear = 0;
                    modelView.etds_DetailsDS.dDateOfRevision = 0;
                    modelView.etds_DetailsDS.dDateOfApplicable = 0;

                    // The same instance is placed in the export, so the clearing above also
                    // changes the object GetETDS returned.
                    modelViewToExport.etds_DetailsDS = modelView.etds_DetailsDS;
                }

                // Every slab list below follows one rule: clear iEtdsDetailsId and the row's own
                // key, then move the whole list to the export; rates and limits in the rows stay
                // as loaded.
                if (modelView.etds_SlabRatesDSList1 != null && modelView.etds_SlabRatesDSList1.Count() > 0)
                {
                    foreach (var item in modelView.etds_SlabRatesDSList1)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSlabId = 0;
                    }
                    modelViewToExport.etds_SlabRatesDSList1 = modelView.etds_SlabRatesDSList1;
                }


                if (modelView.etds_SlabRatesIndiWomenDSList != null && modelView.etds_SlabRatesIndiWomenDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_SlabRatesIndiWomenDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSlabId = 0;
                    }
                    modelViewToExport.etds_SlabRatesIndiWomenDSList = modelView.etds_SlabRatesIndiWomenDSList;
                }

                if (modelView.etds_SlabRatesSrCitizenDSList != null && modelView.etds_SlabRatesSrCitizenDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_SlabRatesSrCitizenDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSlabId = 0;
                    }
                    modelViewToExport.etds_SlabRatesSrCitizenDSList = modelView.etds_SlabRatesSrCitizenDSList;
                }

                if (modelView.etds_SlabRatesSrCitizenGreater80DSList != null && modelView.etds_SlabRatesSrCitizenGreater80DSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_SlabRatesSrCitizenGreater80DSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSlabId = 0;
                    }
                    modelViewToExport.etds_SlabRatesSrCitizenGreater80DSList = modelView.etds_SlabRatesSrCitizenGreater80DSList;
                }

                if (modelView.etds_StandardDeductionDSList != null && modelView.etds_StandardDeductionDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_StandardDeductionDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iStandardDeductionId = 0;
                    }
                    modelViewToExport.etds_StandardDeductionDSList = modelView.etds_StandardDeductionDSList;
                }

                if (modelView.etds_SlabRatesSurchargesDSList != null && modelView.etds_SlabRatesSurchargesDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_SlabRatesSurchargesDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSlabId = 0;
                    }
                    modelViewToExport.etds_SlabRatesSurchargesDSList = modelView.etds_SlabRatesSurchargesDSList;
                }

                // Rebate rows follow the same rule as the slab lists, with iRebateId as the row
                // key.
                if (modelView.cuPay_IncomeTaxRebateValuesDSList != null && modelView.cuPay_IncomeTaxRebateValuesDSList.Count() > 0)
                {
                    foreach (var item in modelView.cuPay_IncomeTaxRebateValuesDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iRebateId = 0;
                    }
                    modelViewToExport.cuPay_IncomeTaxRebateValuesDSList = modelView.cuPay_IncomeTaxRebateValuesDSList;
                }

                if (modelView.etds_ExemptionGroupDSList != null && modelView.etds_ExemptionGroupDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_ExemptionGroupDSList)
                    {
                        // Exemption groups point at list master rows through iGroupTransId. The
                        // row is fetched by trans id (GetEtdsFields with type 0 returns one
                        // ListMasterDS) and its name, code and description are copied in, so the
                        // group can still be identified by text once the trans id is cleared
                        // below. Groups with no trans id get empty strings.
                        if (item.iGroupTransId > 0)
                        {
                            var masterData = (ListMasterDS)GetEtdsFields(0, item.iGroupTransId);
                            item.sGroupName = masterData.sName;
                            item.sCode = masterData.sCode;
                            item.sName = masterData.sName;
                            item.sDescription = masterData.sDescription;
                        }
                        else
                        {
                            item.sGroupName = "";
                            item.sCode      = "";
                            item.sName      = "";
                            item.sDescription = "";
                        }
                        item.iEtdsDetailsId = 0;
                        item.iExempGroupId = 0;
                        // The trans id is cleared only after the master text has been copied from
                        // it.
                        item.iGroupTransId = 0;
                    }
                    
                    modelViewToExport.etds_ExemptionGroupDSList = modelView.etds_ExemptionGroupDSList;
                }

                if (modelView.etds_DeductionDSList != null && modelView.etds_DeductionDSList.Count() > 0)
                {
                    // The deduction trans ids are collected and sorted ascending so that the point
                    // where the run of consecutive ids breaks can be found.
                    int[] DeductionArray = new int[modelView.etds_DeductionDSList.Count()];
                    for (int x = 0; x < modelView.etds_DeductionDSList.Count(); x++)
                    {
                        DeductionArray[x] = modelView.etds_DeductionDSList[x].iTransId;
                    }
                    Array.Sort(DeductionArray);


                    // create this ids with master constant data.
                    List<int> DeductionToCreateArray = new List<int>();
                    // Finds the first break in the run. Example: for sorted ids 3, 4, 5, 9, 10 the
                    // test fails at 9 because 9 - 5 = 4, so DeductionToCreateArray becomes 9, 10,
                    // the tail from the break to the end. With no break, or with a single id, the
                    // list stays empty; the first id is never in it because the range starts at
                    // index 1 or later. Two equal ids also count as a break, since their
                    // difference is 0.
                    for (int x = 1; x < DeductionArray.Count(); x++)
                    {
                        if ((DeductionArray[x] - DeductionArray[x - 1]) != 1)
                        {
                            DeductionToCreateArray = new List<int>(DeductionArray).GetRange(x, (DeductionArray.Count() - x));
                            break;
                        }
                    }

                    // Master rows of type ETDSSection6A supply the code, name and description
                    // given to ids in the tail.
                    List<ListMasterDS> lstDeductions = GetEtdsFields((int)MasterType.ETDSSection6A);

                    // Sort().. These data contains constant deduction values..
                    for (int i = 0; i < DeductionArray.Count(); i++)
                    {

                        // Every sorted id is processed, not only those in the tail; ids before the
                        // break end up with empty code, name and description.
                        var relatedDeduction = lstDeductions.Where(x => x.iTransId == DeductionArray[i]).FirstOrDefault();
                        // Because iTransId is set to 0 further down, an item already handled no
                        // longer matches later lookups. With duplicate ids, the second pass for
                        // the same id therefore finds the next item carrying it instead of the
                        // first again.
                        var relatedExcempDeduction = modelView.etds_DeductionDSList.Where(x => x.iTransId == DeductionArray[i]).FirstOrDefault();

                        var getExemptionGroupData = new ListMasterDS();

                        // The exemption group trans id is resolved to the group name before it is
                        // cleared below; a group id of 0 or below gives an empty name.
                        if (relatedExcempDeduction.iExemptionGroupTransId > 0)
                        {
                            getExemptionGroupData = (ListMasterDS)GetEtdsFields(0 ,relatedExcempDeduction.iExemptionGroupTransId);
                            relatedExcempDeduction.sExemptionGroupName = getExemptionGroupData.sName;
                        }else
                            relatedExcempDeduction.sExemptionGroupName = "";

                        relatedExcempDeduction.iEtdsDetailsId = 0;
                        relatedExcempDeduction.iTransId = 0;
                        relatedExcempDeduction.iExemptionGroupTransId = 0; 

                        // Tail items get the master text and an iExemptionId of 0; items before
                        // the break keep their iExemptionId and have code, name and description
                        // cleared.
                        if (DeductionToCreateArray.Contains(DeductionArray[i]))
                        {
                            // clearing this ids and replace with master constant data.
                            relatedExcempDeduction.iExemptionId = 0;
                            relatedExcempDeduction.sCode        = relatedDeduction.sCode;
                            relatedExcempDeduction.sName        = relatedDeduction.sName;
                            relatedExcempDeduction.sDescription = relatedDeduction.sDescription;

                        }
                        else
                        {
                            relatedExcempDeduction.sCode = "";
                            relatedExcempDeduction.sName = "";
                            relatedExcempDeduction.sDescription = "";
                        }

                        // Items are appended in sorted id order, not in the order of the source
                        // list.
                        modelViewToExport.etds_DeductionDSList.Add(relatedExcempDeduction);

                    }
                }

                // Each single-object section below follows the same rule: clear the section's own
                // key and iEtdsDetailsId, then move the instance into the export; a null section
                // stays unset.
                if (modelView.educationCessDS != null)
                {
                    modelView.educationCessDS.iEduCessId = 0;
                    modelView.educationCessDS.iEtdsDetailsId = 0;
                    modelViewToExport.educationCessDS = modelView.educationCessDS;
                }

                if (modelView.hRADS != null)
                {
                    modelView.hRADS.iEtdsDetailsId = 0;
                    modelView.hRADS.iHraId= 0;
                    modelViewToExport.hRADS = modelView.hRADS;
                }

                if (modelView.conveyanceDS != null)
                {
                    modelView.conveyanceDS.iEtdsDetailsId = 0;
                    modelView.conveyanceDS.iConvId= 0;
                    modelViewToExport.conveyanceDS = modelView.conveyanceDS;
                }

                if (modelView.childrenEducationAllowanceDS != null)
                {
                    modelView.childrenEducationAllowanceDS.iEtdsDetailsId= 0;
                    modelView.childrenEducationAllowanceDS.iChildEduId = 0;
                    modelViewToExport.childrenEducationAllowanceDS = modelView.childrenEducationAllowanceDS;
                }

                if (modelView.childrenHostelAllowanceDS != null)
                {
                    modelView.childrenHostelAllowanceDS.iEtdsDetailsId = 0;
                    modelView.childrenHostelAllowanceDS.iChildHostelAllId = 0;
                    modelViewToExport.childrenHostelAllowanceDS = modelView.childrenHostelAllowanceDS;
                }

                if (modelView.lTADS != null)
                {
                    modelView.lTADS.iEtdsDetailsId = 0;
                    modelView.lTADS.iLtaId = 0;
                    modelViewToExport.lTADS = modelView.lTADS;
                }

                if (modelView.leaveEncashmentDS != null)
                {
                    modelView.leaveEncashmentDS.iEtdsDetailsId = 0;
                    modelView.leaveEncashmentDS.iLvEncashId = 0;
                    modelViewToExport.leaveEncashmentDS = modelView.leaveEncashmentDS;
                }

                if (modelView.entertainmentAllowanceDS != null)
                {
                    modelView.entertainmentAllowanceDS.iEtdsDetailsId = 0;
                    modelView.entertainmentAllowanceDS.iEntAllowId = 0;
                    modelViewToExport.entertainmentAllowanceDS = modelView.entertainmentAllowanceDS;
                }

                if (modelView.providentFundDS != null)
                {
                    modelView.providentFundDS.iEtdsDetailsId = 0;
                    modelView.providentFundDS.iPfId = 0;
                    modelViewToExport.providentFundDS = modelView.providentFundDS;
                }

                if (modelView.canteenExpensesDS != null)
                {
                    modelView.canteenExpensesDS.iEtdsDetailsId = 0;
                    modelView.canteenExpensesDS.iCantExpId = 0;
                    modelViewToExport.canteenExpensesDS = modelView.canteenExpensesDS;
                }

                if (modelView.gratuityDS != null)
                {
                    modelView.gratuityDS.iEtdsDetailsId = 0;
                    modelView.gratuityDS.iGratuityId = 0;
                    modelViewToExport.gratuityDS = modelView.gratuityDS;
                }

                if (modelView.medicalReimbursementDS != null)
                {
                    modelView.medicalReimbursementDS.iEtdsDetailsId = 0;
                    modelView.medicalReimbursementDS.iMedReimbId = 0;
                    modelViewToExport.medicalReimbursementDS= modelView.medicalReimbursementDS;
                }

                if (modelView.professionalTaxDS != null)
                {
                    modelView.professionalTaxDS.iEtdsDetailsId = 0;
                    modelView.professionalTaxDS.iPtId = 0;
                    modelViewToExport.professionalTaxDS = modelView.professionalTaxDS;
                }

                if (modelView.etds_SpecialPaysDSList != null && modelView.etds_SpecialPaysDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_SpecialPaysDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iSpecialPaysId = 0;
                    }
                    modelViewToExport.etds_SpecialPaysDSList = modelView.etds_SpecialPaysDSList;
                }

                // Rows of income from other sources have their list master trans id cleared
                // together with the parent key, so they keep no reference to a list master row.
                if (modelView.etds_IncomeFromOtherSourcesDSList != null && modelView.etds_IncomeFromOtherSourcesDSList.Count() > 0)
                {
                    foreach (var item in modelView.etds_IncomeFromOtherSourcesDSList)
                    {
                        item.iEtdsDetailsId = 0;
                        item.iListMasterTransId = 0;
                    }
                    modelViewToExport.etds_IncomeFromOtherSourcesDSList = modelView.etds_IncomeFromOtherSourcesDSList;
                }
               

                if (modelView.etds_PerquisitesDSList != null && modelView.etds_PerquisitesDSList.Count() > 0)
                {
                    // Perquisites use the same break search as deductions, but only the tail is
                    // exported. Example: for sorted ids 2, 3, 4, 8 the export holds just the
                    // perquisite with id 8; with no break the export holds an empty list.
                    int [] PerquisitesArray = new int[modelView.etds_PerquisitesDSList.Count()];
                    for (int x = 0; x < modelView.etds_PerquisitesDSList.Count(); x++)
                    {
                        PerquisitesArray[x] = modelView.etds_PerquisitesDSList[x].iTransId;
                    }
                    Array.Sort(PerquisitesArray);

                    
                    // create this ids with master constant data.
                    int[] PerquisitesToCreateArray = new List<int>().ToArray();
                    for (int x = 1; x < PerquisitesArray.Count(); x++)
                    {
                        if ((PerquisitesArray[x] - PerquisitesArray[x - 1]) != 1)
                        {
                            PerquisitesToCreateArray = new List<int>(PerquisitesArray).GetRange(x, (PerquisitesArray.Count() - x)).ToArray();
                            break;
                        }
                    }

                    // Create perquisites with master constant data..
                    if (PerquisitesToCreateArray.Count() > 0)
                    {
                        modelViewToExport.etds_PerquisitesDSList = new List<PerquisitesDS>();
                        // Master rows of type ETDSPerquisites supply the name and code that take
                        // the place of the cleared trans id.
                        List<ListMasterDS> lstPerquisites = GetEtdsFields((int)MasterType.ETDSPerquisites);

                        for (int i = 0; i < PerquisitesToCreateArray.Count(); i++)
                        {
                            var relatedPrequisit = lstPerquisites.Where(x => x.iTransId == PerquisitesToCreateArray[i]).FirstOrDefault();
                            // The lookups run before iTransId is cleared below, because both match
                            // on that id.
                            var relatedExistingPrequisit = modelView.etds_PerquisitesDSList.Where(x => x.iTransId == PerquisitesToCreateArray[i]).FirstOrDefault();

                            relatedExistingPrequisit.iTransId = 0;
                            relatedExistingPrequisit.iPerquisitId = 0;
                            relatedExistingPrequisit.iEtdsDetailsId = 0;
                            relatedExistingPrequisit.sName = relatedPrequisit.sName;
                            relatedExistingPrequisit.sCode = relatedPrequisit.sCode;

                            modelViewToExport.etds_PerquisitesDSList.Add(relatedExistingPrequisit);
                        }
                    }
                    else {
                        modelViewToExport.etds_PerquisitesDSList = new List<PerquisitesDS>();
                    }
                }

                // The mapping rows are not taken from modelView; GetETDSMappingDetails_ToExport
                // fetches them again, resolving the ETDS parameter and its last revision on its
                // own. The source list only decides whether that happens.
                if (modelView.etdsMappingFieldsMappedDSList != null && modelView.etdsMappingFieldsMappedDSList.Count() > 0)
                {
                    modelViewToExport.etdsMappingFieldsMappedDSList = GetETDSMappingDetails_ToExport();
                }

                Logger.Info("ETDS System Parameter FOUND.");
                return modelViewToExport;
            }
            else
            {
                Logger.Info("ETDS System Parameter NOT FOUND.");
                return null;
            }

        }

        /// <summary>
        /// Prepares the gratuity parameter for export. Dates and keys of the details, slabs,
        /// earning and deduction links and rules are set to 0, the rules are attached to the
        /// GratuityDS, and null is returned when no gratuity parameter is found.
        /// </summary>
        public SysPar_GratuityDS GetGratuity_ToExport()
        {
            APISystemParameterView modelView = GetGratuity();
            if (modelView.systemParameterDS.iSysParameterId > 0)
            {
                modelView.GRATUITYView.GratuityDS.dDateOfRevision = 0;
                modelView.GRATUITYView.GratuityDS.dDateOfApplicable = 0;

                if (modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS != null)
                {
                    modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS.iGratuityDetailId = 0;
                    modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS.iTemplateId = 0;
                    modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS.dDateOfRevision = 0;
                    modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS.dDateOfApplicable = 0;
                    modelView.GRATUITYView.GratuityDS.sysPar_Gratuity_DetailsDS.iComponentId = 0;
                }

                // Slab rows lose their own key and every reference to a detail, filter and
                // gratuity record, so nothing in them points back into this database.
                if (modelView.GRATUITYView.GratuityDS.sysPar_GratuitySlab_DetailsDS != null && modelView.GRATUITYView.GratuityDS.sysPar_GratuitySlab_DetailsDS.Count > 0)
                {
                    foreach (var item in modelView.GRATUITYView.GratuityDS.sysPar_GratuitySlab_DetailsDS)
                    {
                        item.iGratuityDetailId = 0;
                        item.iFilterId = 0;
                        item.iGratuitySlabId = 0;
                        item.iGratuityId = 0;
                    }
                }

                if (modelView.GRATUITYView.GratuityDS.sysPar_GratuityEarDed_DetailsDS != null && modelView.GRATUITYView.GratuityDS.sysPar_GratuityEarDed_DetailsDS.Count > 0)
                {
                    foreach (var item in modelView.GRATUITYView.GratuityDS.sysPar_GratuityEarDed_DetailsDS)
                    {
                        item.iComponentID = 0;
                        item.iGratuityDetailId = 0;
                        item.iGratuityEarDedId = 0;
                    }
                }

                // Rules sit on the view rather than on the GratuityDS; they are cleared here and
                // attached to GratuityDS at the end of this block so they travel with the returned
                // object.
                if (modelView.GRATUITYView.rulesDS != null)
                {
                    modelView.GRATUITYView.rulesDS.iRuleId = 0;

                    if (modelView.GRATUITYView.rulesDS.rulesConditionsList != null && modelView.GRATUITYView.rulesDS.rulesConditionsList.Count > 0)
                    {
                        foreach (var condition in modelView.GRATUITYView.rulesDS.rulesConditionsList)
                        {
                            condition.iRuleId = 0;
                            condition.iRuleConditionId = 0;

                            // The detail, slab, gratuity rule and rule detail lists are looped
                            // without null checks, so every condition must carry all of them, even
                            // if empty.
                            foreach (var conditionDetail in condition.rulesConditionsDetailsDS)
                            {
                                conditionDetail.iRuleConditionDetId = 0;
                                // iFieldId is a string field, so it is cleared with the text "0".
                                conditionDetail.iFieldId = "0";
                                conditionDetail.iRuleConditionId = 0;
                                // These four values are stored as pipe-separated text, and only
                                // the part after the first '|' is kept: "a|b" becomes "b", and
                                // "a|b|c" also becomes "b". A value with no '|' makes Split return
                                // one element, so indexing [1] throws IndexOutOfRangeException and
                                // the export stops.
                                conditionDetail.iOperatorId = conditionDetail.iOperatorId.Split('|')[1].ToString();
                                conditionDetail.iCompareWith = conditionDetail.iCompareWith.Split('|')[1].ToString();
                                conditionDetail.iConjunction = conditionDetail.iConjunction.Split('|')[1].ToString();
                                conditionDetail.sValue = conditionDetail.sValue.Split('|')[1].ToString();
                            }

                            foreach (var slab in condition.RulesEntity)
                            {
                                slab.iFilterConditionsId = 0;
                                slab.iGratuitySlabId = 0;
                                slab.iGratuityId = 0;
                                slab.iFilterId = 0;
                                // Slab operators follow the same pipe rule as the condition
                                // details above.
                                slab.sOperator = slab.sOperator.Split('|')[1].ToString();
                            }

                            foreach (var gratuityRule in condition.GratuityRulesDS)
                            {
                                gratuityRule.iGratuityRuleId = 0;
                                gratuityRule.iGratuityDetailId = 0;
                                gratuityRule.iRulesConditionId = 0;

                                foreach (var ruleDetail in gratuityRule.Gratuity_Rules_DetailsDS)
                                {
                                    ruleDetail.iGratuityRuleId = 0;
                                    ruleDetail.iGratuityRuleDetailId = 0;
                                }
                            }
                        }
                    }

                    // gratuityDS is the same instance returned at the end, so setting rulesDS here
                    // puts the cleared rules into the result.
                    SysPar_GratuityDS gratuityDS = modelView.GRATUITYView.GratuityDS;
                    gratuityDS.rulesDS = modelView.GRATUITYView.rulesDS;
                }

                Logger.Info("GRATUITY System Parameter FOUND.");
            }
            else
            {
                Logger.Info("GRATUITY System Parameter NOT FOUND.");
                modelView.GRATUITYView.GratuityDS = null;
            }

            return modelView.GRATUITYView.GratuityDS;
        }

        /// <summary>
        /// Maps a system parameter id to that parameter's iType by fetching the single record.
        /// GetComponents_ToExport uses it to put the type in place of the database id; FindBy must
        /// return at least one record for the id.
        /// </summary>
        public int GetSystemParameterType(int iSystemParameterID)
        {
            SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
            SystemParametersResponseMessage response = (SystemParametersResponseMessage)service.FindBy(new SystemParametersRequestMessage
            {
                sysParamDS = new SystemParameterDS
                {
                    iSysParameterId = iSystemParameterID
                }
            });
            return response.systemparameterDS.FirstOrDefault().iType;
        }

        /// <summary>
        /// Turns the ETDS mapping rows of the last ETDS revision into portable form: the component
        /// id becomes sComponentName, the mapping keys are set to 0, and field ids found among the
        /// ETDSFields master rows become sEtdsFieldName with iEtdsFieldId set to 0.
        /// </summary>
        private List<EtdsMappingFieldsDS> GetETDSMappingDetails_ToExport()
        {

            var ListComponents = GetComponents();

            List<EtdsMappingFieldsDS> etdsMappingFieldsDS = Get_TDS_MappingDetails();

            // casting to bool, if list contains more than one Fields other than SALARIES THRU PREVIOUS EMPLOYMENT.
            bool bIfMoreThanConstantValues = etdsMappingFieldsDS.FindAll(x => x.iEtdsFieldId > 10).Count() > 0 ? true : false;

            List<ListMasterDS> lstEtdsFields = new List<ListMasterDS>();

            // The master list is read only when some field id is above 10; otherwise lstEtdsFields
            // stays empty, and every row keeps its field id and gets no field name.
            if (bIfMoreThanConstantValues)
                lstEtdsFields = GetEtdsFields((int)MasterType.ETDSFields);

            foreach (var item in etdsMappingFieldsDS)
            {

                item.iMappingId = 0;
                item.iEtdsDetailsId = 0;
                // Every row's component id must match a component in ListComponents, or
                // FirstOrDefault gives null and reading sName throws. The name is taken before the
                // component id is cleared.
                item.sComponentName = ListComponents.Where(x => x.iComponentID == item.iComponentId).ToList().FirstOrDefault().sName;
                item.iComponentId = 0;

                if (lstEtdsFields.Count() > 0)
                {
                    // Example: rows with field ids 3 and 15 cause the master list to be read. If
                    // 15 is a master trans id, its row gets the master name and field id 0; if 3
                    // is not a master trans id, its row gets an empty name and keeps 3.
                    var relatedField = lstEtdsFields.Where(x => x.iTransId == item.iEtdsFieldId).FirstOrDefault();
                    item.sEtdsFieldName = relatedField != null ? relatedField.sName : "";
                    item.iEtdsFieldId = relatedField != null ? 0 : item.iEtdsFieldId;
                }
            }

            return etdsMappingFieldsDS;
        }
        /// <summary>
        /// Queries the list master service by type and trans id. With iType 0 the result is the
        /// single record in lstmaster, which callers pass a trans id for and cast to ListMasterDS;
        /// with any other type it is ListMasterDSList, which callers assign to
        /// List&lt;ListMasterDS&gt;. The dynamic return type lets both shapes come out of one
        /// method.
        /// </summary>
        public dynamic GetEtdsFields(int iType = 0, int iTransId = 0)
        {
            IListMasterService serv = Factory.GetObject<IListMasterService>("ListMasterService");
            Object result;
            ListMasterRequestMessage req = new ListMasterRequestMessage();
            ListMasterResponseMessage res = new ListMasterResponseMessage();

            ListMasterDS data = new ListMasterDS();
            data.iTypeId = iType;
            data.iTransId = iTransId;
            req.lstmaster = data;

            res = (ListMasterResponseMessage)serv.FindBy(req);
            if (iType == 0)
                result = res.lstmaster;
            else
                result = res.ListMasterDSList;
            return result;
        }

        /// <summary>
        /// Returns id and name pairs of modules that have print layout templates, straight from the
        /// components service.
        /// </summary>
        public List<IdValuePair<string>> ModulesListOfAvailablePrintLayoutTemplates()
        {
            string sErrorMessage = string.Empty;
            IComponentsService serv = Factory.GetObject<ComponentsService>();
            return serv.ModulesListOfAvailablePrintLayoutTemplates(ref sErrorMessage);
        }

        /// <summary>
        /// Has the components service load preferences for sCountry from XML. This method returns
        /// null whatever the load does, so failures reach the caller only as exceptions.
        /// </summary>
        public object GetPreferencesDataFromTemplate(string sCountry)
        {
            string sErrorMessage = string.Empty;
            IComponentsService serv = Factory.GetObject<ComponentsService>();
            serv.LoadPreferencesFromXML(sCountry, ref sErrorMessage); // returns null if executed successfully.
            return null;
        }

        /// <summary>
        /// Loads one deduction component's details from the first default deduction template. The
        /// result depends on the case: null when no default template exists, the
        /// Deduction_DetailsDS alone when bExporting is true, otherwise a Tuple of the details and
        /// the component's ETDS mapping rows. Callers must cast to match, as GetComponents_ToExport
        /// does with bExporting true.
        /// </summary>
        public object GetDeductionsDetails(int iComponentId = 0, bool bExporting = false)
        {
            // This service is constructed directly instead of through Factory.
            DeductionService deductionService = new DeductionService();
            DeductionRequestMessage deductionreqMsg = new DeductionRequestMessage();
            int iTemplateId = 0;
            List<DeductionDS> deductionTempList = ((DeductionResponseMessage)deductionService.GetDefaultTemplate(deductionreqMsg)).deductionDS;
            if (deductionTempList.Count > 0)
            {
                iTemplateId = deductionTempList.FirstOrDefault().iTemplateID;

            }

            if (iTemplateId > 0)
            {
                Deduction_DetailsDS details = new Deduction_DetailsDS();
                details.iTemplateID = iTemplateId;
                details.iComponentID = iComponentId;

                // The request carries a details object holding only the template and component
                // ids; the answer is read from the first deductionDS entry of the response.
                DeductionResponseMessage response = deductionService.LoadRevision(new DeductionRequestMessage
                {
                    deductionDS = new DeductionDS
                    {
                        iTemplateID = iTemplateId,
                        deduction_DetailsDS = details
                    }
                }) as DeductionResponseMessage;
                try
                {
                    // The response must hold at least one deductionDS entry; an empty list throws,
                    // and the catch rethrows it unchanged.
                    Deduction_DetailsDS deductionsDetails = response.deductionDS[0].deduction_DetailsDS;

                    if (bExporting)
                        return deductionsDetails;

                    // Mapping rows are limited to this component only when iComponentId is above
                    // 0; with 0, all mapping rows of the last ETDS revision come back.
                    List<EtdsMappingFieldsDS> lstMappingDetails = Get_TDS_MappingDetails(iComponentId);
                    
                    return new Tuple<Deduction_DetailsDS, List<EtdsMappingFieldsDS>> (deductionsDetails, lstMappingDetails);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Resolves the ETDS system parameter, reads its revisions through ETDSModel, and returns
        /// the mapping rows stored for the last revision, limited to one component when
        /// iComponentId is above 0. Returns an empty list when no parameter or no revision is
        /// found.
        /// </summary>
        private List<EtdsMappingFieldsDS> Get_TDS_MappingDetails(int iComponentId = 0)
        {
            string sErrorMessage = string.Empty;
            List<EtdsMappingFieldsDS> retData = new List<EtdsMappingFieldsDS>();

            SystemParametersService service = Factory.GetObject<SystemParametersService>();
            SystemParametersRequestMessage msgRequest = new SystemParametersRequestMessage();
            List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(msgRequest)).lstData;

            int iSystemParameterID = 0;
            // Selection rule: a single ETDS-type parameter is used directly; with several, only
            // one whose name equals the ETDS enum name, ignoring case, is used, and otherwise
            // none. Example: two ETDS rows named "ETDS" and "ETDS 2" pick the first; two rows with
            // other names give id 0 and an empty result.
            var listSystemParam = parameterDSList.FindAll(x => x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS);
            if (listSystemParam.Count() == 1)
            {
                iSystemParameterID = listSystemParam[0].iSysParameterId;
            }
            else if (listSystemParam.Count() > 1)
            {
                // The filter runs twice, once to test for a match and once to take the first
                // match's id; no match leaves 0.
                iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ETDS).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ETDS).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS)[0].iSysParameterId : 0;
            }

            if (iSystemParameterID > 0)
            {
                ETDSModel etdsModel = new ETDSModel();

                etdsModel.LoadAllRevisions(iSystemParameterID);
                // The last revision in the list is taken, and its iEtdsDetailsId is the key of the
                // mapping rows; no revisions gives 0 and skips the repository call.
                int iEtdsDetailsId = etdsModel.revisions.Count > 0 ? etdsModel.revisions.Last().iEtdsDetailsId : 0;

                if (iEtdsDetailsId > 0)
                {

                    IEtdsMappingFieldsRepository repo = Factory.GetObject<IEtdsMappingFieldsRepository>();
                    EtdsMappingFieldsDS ds = new EtdsMappingFieldsDS();
                    ds.iEtdsDetailsId = iEtdsDetailsId;

                    // The repository is queried by iEtdsDetailsId alone; any error text it reports
                    // goes into sErrorMessage.
                    retData = repo.FindBy(ds, ref sErrorMessage).ToList();

                    if (iComponentId > 0)
                    {
                        retData = retData.Where(x => x.iComponentId == iComponentId).ToList();
                    }
                }
            }
            return retData;
        }
        /// <summary>
        /// Returns all pay frequencies from the service. A response of another type makes the
        /// as-cast give null, and reading FrequencyList then throws NullReferenceException.
        /// </summary>
        public List<PayFrequencyDS> GetPayFrequency()
        {
            PayFrequencyService service = Factory.GetObject<PayFrequencyService>("PayFrequencyService");
            PayFrequencyRequestMessage msgRequest = new PayFrequencyRequestMessage();
            PayFrequencyResponseMessage msgResponse = new PayFrequencyResponseMessage();
            msgResponse = service.FindAll(msgRequest) as PayFrequencyResponseMessage;
            return msgResponse.FrequencyList;
        }
        /// <summary>
        /// Keeps only the frequencies flagged IsDefault; GetPayFrequency_ToExport exports the first
        /// of them.
        /// </summary>
        public List<PayFrequencyDS> GetDefaultPayFrequency()
        {
            return GetPayFrequency().Where(x => x.IsDefault == true).ToList();
        }

        /// <summary>
        /// Fetches all monthly input templates and their detail rows in one response. Errors are
        /// logged by message and rethrown, so callers still receive the original exception.
        /// </summary>
        public MonthlyInputResponseMessage GetMonthlyInput()
        {
            MonthlyInputRequestMessage request = new MonthlyInputRequestMessage();
            MonthlyInputResponseMessage response = new MonthlyInputResponseMessage();
            try
            {
                MonthlyInputService service = Factory.GetObject<MonthlyInputService>("MonthlyInputService");
                response = service.FindAll(request) as MonthlyInputResponseMessage;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return response;
        }

        /// <summary>
        /// Fetches all message board items in one response, logging the message of any error before
        /// rethrowing it.
        /// </summary>
        public MessageBoardResponseMessage GetMessageBoardItems()
        {
            MessageBoardRequestMessage request = new MessageBoardRequestMessage();
            MessageBoardResponseMessage response = new MessageBoardResponseMessage();
            try
            {
                MessageBoardService service = Factory.GetObject<MessageBoardService>("MessageBoardService");
                response = service.FindAll(request) as MessageBoardResponseMessage;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return response;
        }
        /// <summary>
        /// Returns the templates flagged IsDefault, or an empty list if none is. Only the first
        /// default template gets a details list: it is reset to empty, then filled with the
        /// response detail rows whose iTemplateId equals its own. Example: default template 4 with
        /// detail rows for templates 4, 4 and 7 gets the two rows for 4.
        /// </summary>
        public List<MonthlyInputDS> GetDefaultMonthlyInput()
        {
            List<MonthlyInputDS> defaultMonthlyInput = new List<MonthlyInputDS>();
            try
            {
                MonthlyInputResponseMessage response = GetMonthlyInput();
                if (response.monthlyInputList.Any(x => x.IsDefault == true))
                {
                    defaultMonthlyInput = response.monthlyInputList.Where(x => x.IsDefault == true).ToList();
                    // Any further default templates keep whatever details list the service
                    // returned.
                    defaultMonthlyInput[0].monthlyInput_DetailsDSList = new List<MonthlyInput_DetailsDS>();
                    int DefaultTemplateId = defaultMonthlyInput[0].iTemplateID;
                    if (response.monthlyInputDetailsList.Count > 0)
                    {
                        defaultMonthlyInput[0].monthlyInput_DetailsDSList = response.monthlyInputDetailsList.Where(x => x.iTemplateId == DefaultTemplateId).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return defaultMonthlyInput;
        }
        public List<MessageBoardDS> GetMessageBoardItemsList(int empId)
        {
            List<MessageBoardDS> messageBoardLst = new List<MessageBoardDS>();
            try
            {
                GetMessageBoardPollItems(empId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return messageBoardLst;
        }
        /// <summary>
        /// Reads the poll options for the employee straight from EmployeeRepository, constructed
        /// here with a null argument instead of through Factory.
        /// </summary>
        public List<PollOptionsDS> GetMessageBoardPollItems(int empId)
        {
            List<PollOptionsDS> pollOptions = new List<PollOptionsDS>();
            EmployeeRepository empRepo = new EmployeeRepository(null);
            pollOptions = empRepo.GetPollOptionsItems(empId);
            return pollOptions;
        }
        /// <summary>
        /// Same as GetDefaultMonthlyInput, for daily input: the first default template's details
        /// list is reset and refilled with the detail rows whose iTemplateID matches it, and an
        /// empty list is returned when no template is default.
        /// </summary>
        public List<DailyInputDS> GetDefaultDailyInput()
        {
            List<DailyInputDS> defaultDailyInput = new List<DailyInputDS>();
            try
            {
                DailyInputResMsg response = GetDailyInput();
                if (response.lstDailyInputDS.Any(x => x.IsDefault == true))
                {
                    defaultDailyInput = response.lstDailyInputDS.Where(x => x.IsDefault == true).ToList();
                    defaultDailyInput[0].list_dailyInput_DetailsDS = new List<DailyInput_DetailsDS>();
                    int DefaultTemplateId = defaultDailyInput[0].iTemplateID;
                    if (response.lstDailyInput_DetailsDS.Count > 0)
                    {
                        defaultDailyInput[0].list_dailyInput_DetailsDS = response.lstDailyInput_DetailsDS.Where(x => x.iTemplateID == DefaultTemplateId).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return defaultDailyInput;
        }


        /// <summary>
        /// Loads all daily input templates and details with a DailyInputService constructed
        /// directly; errors are logged by message and rethrown.
        /// </summary>
        private DailyInputResMsg GetDailyInput()
        {
            DailyInputReqMsg request = new DailyInputReqMsg();
            DailyInputResMsg response = new DailyInputResMsg();
            try
            {
                DailyInputService service = new DailyInputService();
                response = service.FindAll(request) as DailyInputResMsg;
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                throw;
            }

            return response;
        }
        /// <summary>
        /// Saves a pay frequency and returns the service response as object. An existing one
        /// (iPayFrequencyID above 0) is saved against the id of its first details row, which must
        /// exist. A new one is named Default_PayFrequency and marked default, the request's details
        /// id is 0, and every details row gets new dates, the _30 calendar setting and an empty
        /// period list.
        /// </summary>
        public object SavePayFrequency(PayFrequencyDS payFrequencyDS)
        {
            PayFrequencyService service = Factory.GetObject<PayFrequencyService>("PayFrequencyService");
            PayFrequencyRequestMessage payFrequencyReqMsg = new PayFrequencyRequestMessage();
            if (payFrequencyDS.iPayFrequencyID > 0)
            {
                payFrequencyReqMsg.iDetailsID = payFrequencyDS.payFrequencyDetailsList.FirstOrDefault().iPayFrequencyDetailsId;
            }
            else
            {
                payFrequencyDS.sName = "Default_PayFrequency";
                // Both dates become 1 January of the current year; example: a call in March of any
                // year gives 1 January of that same year, which FPayDate.DateToInt turns into the
                // integer form these fields hold.
                DateTime dDATE = new DateTime(DateTime.Now.Year, 1, 1);
                payFrequencyDS.IsDefault = true;
                payFrequencyReqMsg.iDetailsID = 0;
                foreach (var item in payFrequencyDS.payFrequencyDetailsList)
                {
                    item.dDateofApplicable = FPayDate.DateToInt(dDATE);
                    item.dDateofRevision = FPayDate.DateToInt(dDATE);
                    item.iFrequencies = (int)CalendarStaticDays._30;
                    item.payFrequency_PeriodList = new List<PayFrequency_PeriodDS>();
                }
            }
            payFrequencyReqMsg.payFrequencyDS = payFrequencyDS;

            return (PayFrequencyResponseMessage)service.Save(payFrequencyReqMsg);
        }

        /// <summary>
        /// Same as GetDeductionsDetails, for earnings: null without a default earning template, the
        /// Earning_DetailsDS alone when bExporting is true, otherwise a Tuple of the details and
        /// the component's ETDS mapping rows.
        /// </summary>
        public object GetEarningsDetails(int iComponentId = 0, bool bExporting = false)
        {
            EarningService earningService = Factory.GetObject<EarningService>("EarningService");
            EarningReqMsg earningreqMsg = new EarningReqMsg();
            int iTemplateId = 0;
            List<EarningDS> earningTempList = ((EarningResMsg)earningService.GetDefaultTemplate(earningreqMsg)).earningDS;
            if (earningTempList.Count > 0)
            {
                iTemplateId = earningTempList.FirstOrDefault().iTemplateID;
            }

            if (iTemplateId > 0)
            {
                Earning_DetailsDS details = new Earning_DetailsDS();
                details.iTemplateId = iTemplateId;
                details.iComponentId = iComponentId;

                EarningResMsg response = earningService.LoadRevision(new EarningReqMsg
                {
                    earningDS = new EarningDS
                    {
                        iTemplateID = iTemplateId,
                        earning_DetailsDS = details
                    }
                }) as EarningResMsg;
                try
                {
                    // The response must hold at least one earningDS entry; an empty list throws,
                    // and the catch rethrows it unchanged.
                    Earning_DetailsDS earningDetails = response.earningDS[0].earning_DetailsDS;

                    if (bExporting)
                        return earningDetails;

                    List<EtdsMappingFieldsDS> lstMappingDetails = Get_TDS_MappingDetails(iComponentId);

                    return new Tuple<Earning_DetailsDS, List<EtdsMappingFieldsDS>>(earningDetails, lstMappingDetails);
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Finds the system parameter whose name equals the Gratuity enum name, ignoring case, and
        /// whose type is Gratuity, then loads its newest revision through SystemParameterView and
        /// copies the name, description, gratuity view and parameter record into an
        /// APISystemParameterView. When no such parameter exists, the view comes back with only its
        /// default values.
        /// </summary>
        public dynamic GetGratuity()
        {
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(new SystemParametersRequestMessage())).lstData;
                APISystemParameterView modelView = new APISystemParameterView();
                SystemParameterView modelViewWeb = new SystemParameterView();
                // The filter runs twice, once to test for a match and once to take the first
                // match's id; 0 means no gratuity parameter.
                int iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.Gratuity).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.Gratuity).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.Gratuity).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.Gratuity)[0].iSysParameterId : 0;
                if (iSystemParameterID > 0)
                {
                    List<SystemParameterDS> sysParam = ((SystemParametersResponseMessage)service.FindBy(new SystemParametersRequestMessage
                    {
                        sysParamDS = new SystemParameterDS
                        {
                            iSysParameterId = iSystemParameterID
                        }
                    })).lstData;

                    List<PayrollComponentDS> lstRevisions = ((SystemParametersResponseMessage)service.LoadAllRevisions(new SystemParametersRequestMessage
                    {
                        iTemplateId = iSystemParameterID
                    })).revisions.payrollComponentDSList;
                    // The newest revision is the highest iLatestRevisionId among all revisions;
                    // example: values 2, 5 and 3 give 5. Max throws InvalidOperationException when
                    // the parameter has no revisions.
                    int latestrevisionid = lstRevisions.Select(x => x.iLatestRevisionId).Max(iLatestRevisionId => iLatestRevisionId);
                    modelViewWeb = modelViewWeb.LoadRevision(iSystemParameterID, latestrevisionid, null);
                    modelView.sName = modelViewWeb.sName;
                    modelView.sDescription = modelViewWeb.sDescription;
                    modelView.GRATUITYView = modelViewWeb.GRATUITYView;
                    modelView.systemParameterDS = modelViewWeb.systemParameterDS;
                }

                return modelView;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Passes the field name, type, external table and language to the layout service and
        /// returns the field id it gives back.
        /// </summary>
        public int GetFieldId(string sFieldName, int iTypeId, string sExternalTableName, int iLanguageId)
        {
            ILayoutService layoutService = Factory.GetObject<ILayoutService>("LayoutService");
            return layoutService.GetFieldId(sFieldName, iTypeId, sExternalTableName, iLanguageId);
        }

        /* Below method to fetch PT preferences from db and send it to export to template */
        public dynamic GetPT()
        {
            // Same lookup as GetGratuity, for the PT parameter: match by PT enum name and type,
            // load the newest revision, and copy the name, description, PTView and parameter
            // record into the result.
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(new SystemParametersRequestMessage())).lstData;
                APISystemParameterView modelView = new APISystemParameterView();
                SystemParameterView modelViewWeb = new SystemParameterView();
                int iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.PT).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.PT).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.PT).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.PT)[0].iSysParameterId : 0;
                if (iSystemParameterID > 0)
                {
                    List<SystemParameterDS> sysParam = ((SystemParametersResponseMessage)service.FindBy(new SystemParametersRequestMessage
                    {
                        sysParamDS = new SystemParameterDS
                        {
                            iSysParameterId = iSystemParameterID
                        }
                    })).lstData;

                    List<PayrollComponentDS> lstRevisions = ((SystemParametersResponseMessage)service.LoadAllRevisions(new SystemParametersRequestMessage
                    {
                        iTemplateId = iSystemParameterID
                    })).revisions.payrollComponentDSList;
                    int latestrevisionid = lstRevisions.Select(x => x.iLatestRevisionId).Max(iLatestRevisionId =>iLatestRevisionId);
                    modelViewWeb = modelViewWeb.LoadRevision(iSystemParameterID, latestrevisionid, null);
                    modelView.sName = modelViewWeb.sName;
                    modelView.sDescription = modelViewWeb.sDescription;
                    modelView.PTView = modelViewWeb.PTView;
                    modelView.systemParameterDS = modelViewWeb.systemParameterDS;
                }

                return modelView;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /* Below method to fetch PF preferences from db and send it to export to template */
        public dynamic GetPF()
        {
            // Same lookup as GetGratuity, for the PF parameter; PfView is copied into the result
            // together with the name, description and parameter record.
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(new SystemParametersRequestMessage())).lstData;
                APISystemParameterView modelView = new APISystemParameterView();
                SystemParameterView modelViewWeb = new SystemParameterView();
                int iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.PF).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.PF).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.PF).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.PF)[0].iSysParameterId : 0;
                if (iSystemParameterID > 0)
                {
                    List<SystemParameterDS> sysParam = ((SystemParametersResponseMessage)service.FindBy(new SystemParametersRequestMessage
                    {
                        sysParamDS = new SystemParameterDS
                        {
                            iSysParameterId = iSystemParameterID
                        }
                    })).lstData;

                    List<PayrollComponentDS> lstRevisions = ((SystemParametersResponseMessage)service.LoadAllRevisions(new SystemParametersRequestMessage
                    {
                        iTemplateId = iSystemParameterID
                    })).revisions.payrollComponentDSList;
                    int latestrevisionid = lstRevisions.Select(x => x.iLatestRevisionId).Max(iLatestRevisionId => iLatestRevisionId);
                    modelViewWeb = modelViewWeb.LoadRevision(iSystemParameterID, latestrevisionid, null);
                    modelView.sName = modelViewWeb.sName;
                    modelView.sDescription = modelViewWeb.sDescription;
                    DateTime? dateOfApplicable = FPayDate.IntToDate(modelViewWeb.PTView.dDateOfApplicable);
                    DateTime? dateOfRevision = FPayDate.IntToDate(modelViewWeb.PTView.dDateOfRevision);
                    modelView.PfView = modelViewWeb.PfView;

                    modelView.systemParameterDS = modelViewWeb.systemParameterDS;
                }

                return modelView;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /* Below method to fetch ESI preferences from db and send it to export to template */
        public dynamic GetESI()
        {
            // Same lookup as GetGratuity, for the ESI parameter; ESIView is copied into the result
            // together with the name, description and parameter record.
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(new SystemParametersRequestMessage())).lstData;
                APISystemParameterView modelView = new APISystemParameterView();
                SystemParameterView modelViewWeb = new SystemParameterView();
                int iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ESI).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ESI).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ESI).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ESI)[0].iSysParameterId : 0;
                if (iSystemParameterID > 0)
                {
                    List<SystemParameterDS> sysParam = ((SystemParametersResponseMessage)service.FindBy(new SystemParametersRequestMessage
                    {
                        sysParamDS = new SystemParameterDS
                        {
                            iSysParameterId = iSystemParameterID
                        }
                    })).lstData;

                    List<PayrollComponentDS> lstRevisions = ((SystemParametersResponseMessage)service.LoadAllRevisions(new SystemParametersRequestMessage
                    {
                        iTemplateId = iSystemParameterID
                    })).revisions.payrollComponentDSList;
                    int latestrevisionid = lstRevisions.Select(x => x.iLatestRevisionId).Max(iLatestRevisionId =>iLatestRevisionId);
                    modelViewWeb = modelViewWeb.LoadRevision(iSystemParameterID, latestrevisionid, null);
                    modelView.sName = modelViewWeb.sName;
                    modelView.sDescription = modelViewWeb.sDescription;
                    modelView.ESIView = modelViewWeb.ESIView;

                    modelView.systemParameterDS = modelViewWeb.systemParameterDS;
                }

                return modelView;
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Resolves the ETDS parameter with the same one-or-by-name rule as Get_TDS_MappingDetails,
        /// then loads through the ETDS service the revision keyed by the first revision's
        /// iEtdsDetailsId. When no parameter is found, the service is not called and the etdsDs of
        /// a newly created response is returned.
        /// </summary>
        public dynamic GetETDS()
        {
            try
            {
                SystemParametersService service = Factory.GetObject<SystemParametersService>("SystemParametersService");
                List<SystemParameterDS> parameterDSList = ((SystemParametersResponseMessage)service.FindAll(new SystemParametersRequestMessage())).lstData;
                int iSystemParameterID = 0;
                var listSystemParam = parameterDSList.FindAll(x => x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS);
                if (listSystemParam.Count() == 1)
                {
                    iSystemParameterID = listSystemParam[0].iSysParameterId;
                }
                else if (listSystemParam.Count() > 1)
                {
                    iSystemParameterID = parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ETDS).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS).ToList().Count() > 0 ? parameterDSList.FindAll(x => x.sName.ToLower() == Enum.GetName(typeof(Focus.HRMS.DS.SystemParameterTypes), Focus.HRMS.DS.SystemParameterTypes.ETDS).ToLower() && x.iType == (int)Focus.HRMS.DS.SystemParameterTypes.ETDS)[0].iSysParameterId : 0;
                }
                IETDSService serv = Factory.GetObject<IETDSService>("ETDSService");
                ETDSRequestMessage req = new ETDSRequestMessage();
                ETDSResponseMessage res = new ETDSResponseMessage();
                if (iSystemParameterID > 0)
                {
                    ETDSModel etdsModel = new ETDSModel();
                    etdsModel.LoadAllRevisions(iSystemParameterID);
                    // The first revision in the list is used here; no revisions gives a details id
                    // of 0.
                    int iEtdsDetailsId = etdsModel.revisions.Count > 0 ? etdsModel.revisions.FirstOrDefault().iEtdsDetailsId : 0;

                    var LoadEtd = new EtdsDS();
                    LoadEtd.iTemplateId = iSystemParameterID;
                    LoadEtd.etds_DetailsDS.iEtdsDetailsId = iEtdsDetailsId;
                    req.etdsDS = LoadEtd;
                    res = (ETDSResponseMessage)serv.LoadRevision(req);
                }
                return res.etdsDs;
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Passes one system parameter type and its data to the components service and returns its
        /// integer result; exceptions are rethrown unchanged.
        /// </summary>
        public int SetSystemParameters(Focus.HRMS.DS.SystemParameterTypes SystemParameterType, APIPreferencesDS data)
        {
            try
            {
                ComponentsService service = Factory.GetObject<ComponentsService>("ComponentsService");
                return service.SetSystemParameters(SystemParameterType, data);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Serializes the value to XML text with an XmlSerializer built for the static type T,
        /// written into a StringWriter. SavePreferencesDataToTemplate uses it for
        /// ExportPreferencesDS; serializer exceptions are rethrown unchanged.
        /// </summary>
        public static string Serialize<T>(T dataToSerialize)
        {
            try
            {
                StringWriter stringwriter = new System.IO.StringWriter();
                var serializer = new XmlSerializer(typeof(T));
                serializer.Serialize(stringwriter, dataToSerialize);
                return stringwriter.ToString();
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Reads XML text back into a T with XmlSerializer; text that does not match T's shape
        /// throws, and the exception is rethrown unchanged.
        /// </summary>
        public static T Deserialize<T>(string xmlText)
        {
            try
            {
                StringReader stringReader = new StringReader(xmlText);
                var serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(stringReader);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the components repository whether an abbreviation is already in use and returns its
        /// answer as object.
        /// </summary>
        internal object IsComponentAbbreviationAlreadyUsed(string sAbbreviation)
        {
            return Factory.GetObject<IComponentsRepository>("ComponentsRepository").IsComponentAbbreviationAlreadyUsed(sAbbreviation);
        }

        /// <summary>
        /// Loads employees matching name and MasterId through the employee service. On failure, the
        /// service's error text is logged as info and the exception as error before it is rethrown.
        /// </summary>
        public List<EmployeeDS> GetEmployee(string name, int MasterId = 0)
        {
            string sErrorMessage = string.Empty;
            try
            {
                IEmployeeService service = Factory.GetObject<IEmployeeService>("EmployeeService");
                return service.LoadEmployee(name, MasterId, ref sErrorMessage).ToList();
            }
            catch (Exception ex)
            {
                Logger.Info(sErrorMessage);
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Turns the repository's formula components, a map from key text to a number, into
        /// KeyValuePair items: iType is the number, Value is the key text before the first '|', and
        /// Key is the whole key. Example: key "A|B" with value 1 gives Value "A", Key "A|B" and
        /// iType 1; a key with no '|' gives Value equal to Key.
        /// </summary>
        public object GetFormula(string formulaKeyWord)
        {
            Dictionary<string, long> formulaComponents = Factory.GetObject<IComponentsRepository>("ComponentsRepository").GetFormulaEvalComponentDetails();
            List<Focus.HRMS.DS.KeyValuePair> lstFormula = new List<Focus.HRMS.DS.KeyValuePair>();
            foreach (var item in formulaComponents)
            {
                Focus.HRMS.DS.KeyValuePair pair = new Focus.HRMS.DS.KeyValuePair();
                // The cast from long to int runs unchecked, so a value outside the int range wraps
                // instead of throwing.
                pair.iType = (int)item.Value;
                pair.Value = item.Key.Split('|')[0];
                pair.Key = item.Key;
                lstFormula.Add(pair);
            }
            return lstFormula;
        }

        /// <summary>
        /// Loads one component's monthly input details from the first default monthly input
        /// template and wraps them in a new MonthlyInputDS carrying that template's id, name and
        /// description. Returns null when no default template exists.
        /// </summary>
        public MonthlyInputDS GetMonthlyInputDetails(int iComponentId)
        {
            MonthlyInputService service = Factory.GetObject<MonthlyInputService>("MonthlyInputService");
            int iTemplateId = 0;
            List<MonthlyInputDS> templateList = GetDefaultMonthlyInput();
            if (templateList.Count > 0)
            {
                iTemplateId = templateList.FirstOrDefault().iTemplateID;
            }

            if (iTemplateId > 0)
            {
                MonthlyInputResponseMessage response = service.LoadRevision(new MonthlyInputRequestMessage
                {
                    iTemplateId = iTemplateId,
                    iComponentId = iComponentId
                }) as MonthlyInputResponseMessage;

                // The response must be a MonthlyInputResponseMessage with a monthlyInputDS;
                // otherwise the as-cast gives null and this read throws.
                MonthlyInput_DetailsDS details = response.monthlyInputDS.monthlyInput_DetailsDS;

                MonthlyInputDS monthlyInputDS = new MonthlyInputDS();
                monthlyInputDS.iTemplateID = templateList.FirstOrDefault().iTemplateID;
                monthlyInputDS.sName = templateList.FirstOrDefault().sName;
                monthlyInputDS.sDescription = templateList.FirstOrDefault().sDescription;
                monthlyInputDS.monthlyInput_DetailsDS = details;
                return monthlyInputDS;
            }
            else
            {
                return null;
            }
        }

        public List<MessageBoardDS> GetMessageBoardDetails(int iComponentId)
        {
            List<MessageBoardDS> messageBoardLst = GetMessageBoardItemsList(iComponentId);
            return messageBoardLst;
        }

        /// <summary>
        /// Clears every key of the default pay frequencies and of their details rows, including
        /// iTransId reached through EntityBase, and sets the detail dates to 0. Returns the first
        /// default frequency, or null when none is default.
        /// </summary>
        public PayFrequencyDS GetPayFrequency_ToExport()
        {
            List<PayFrequencyDS> lstPayFrequency = GetDefaultPayFrequency();
            if (lstPayFrequency.Count > 0)
            {
                foreach (var item in lstPayFrequency)
                {
                    ((EntityBase)item).iTransId = 0;
                    item.iPayFrequencyID = 0;
                    // payFrequencyDetailsList is looped without a null check, so each default
                    // frequency must carry a list.
                    foreach (var detail in item.payFrequencyDetailsList)
                    {
                        ((EntityBase)detail).iTransId = 0;
                        detail.iPayFrequencyDetailsId = 0;
                        detail.iPayFrequencyID = 0;
                        detail.dDateofApplicable = 0;
                        detail.dDateofRevision = 0;
                    }
                }
            }
            return lstPayFrequency.FirstOrDefault();
        }


        /// <summary>
        /// Go Export method. Export Complete Template
        /// </summary>
        /// <param name="sCountry">Country</param>
        /// <returns>0 when the XML file is written</returns>
        public int SavePreferencesDataToTemplate(string sCountry)
        {

            // Sections are gathered in the order PT, PF, ESI, gratuity, components, and then ETDS
            // only when sCountry equals india in any letter case; for other countries EtdsDS stays
            // unset. Any exception from a step is logged and rethrown, so the file is written only
            // when every step succeeds.
            try
            {
                int iResult = 0; // Case of Success.
                ExportPreferencesDS exportPreferencesDS = new ExportPreferencesDS();

                exportPreferencesDS.PT_Details = GetPT_ToExport();
                exportPreferencesDS.PF_Details = GetPF_ToExport();
                exportPreferencesDS.ESI_Details = GetESI_ToExport();
                exportPreferencesDS.SysPar_GratuityDS = GetGratuity_ToExport();
                // sCountry is passed on so that ESI-linked deductions can be left out for
                // countries other than india.
                exportPreferencesDS.ListAPIPreferencesDS = GetComponents_ToExport(sCountry);
                if (sCountry.ToLower() == "india")
                {
                    exportPreferencesDS.EtdsDS = GetETDS_ToExport();
                }

                // Serialize to XML string.
                string dataToXML = Serialize<ExportPreferencesDS>(exportPreferencesDS);

                // Test Deserialize.
                var dataToClass = Deserialize<ExportPreferencesDS>(dataToXML);

                // Export. Move this dataToXML to Resources folder.
                string sPath = sCountry;
                // The country name becomes part of the file name, so an empty name, or one
                // containing a character invalid in a file name, is refused before any path is
                // built. The check runs after the XML has already been built and read back.
                if (string.IsNullOrEmpty(sPath) || sPath.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ArgumentException("Country name is not valid for a file name.", "sCountry");
                }
                // The output folder is the directory of the executing assembly's CodeBase URI: its
                // path is cut after the last '/', so "/x/bin/app.dll" gives "/x/bin/".
                Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                string path = uri.AbsolutePath.Substring(0, uri.AbsolutePath.LastIndexOf('/') + 1);

                // Creates the Resources folder under that directory; CreateDirectory does nothing
                // when the folder already exists.
                System.IO.Directory.CreateDirectory(string.Format("{0}\\Resources", path));
                // Example: sCountry "India" gives Resources\India_ExportedPreference.xml under the
                // assembly directory; an existing file of that name is overwritten.
                string fileName = "Resources\\" + sPath + "_ExportedPreference.xml";

                // Actual path appending.
                path += fileName;

                // Writes file.
                File.WriteAllText(path, dataToXML);

                Logger.Info("XML FILE EXPORTED SUCCESSFULLY.");
                // Always 0 when the method returns; failures are reported only by the rethrown
                // exception.
                return iResult;
            }
            catch (Exception ex)
            {
                Logger.Error("ERROR OCCURED WHILE EXPORTING XML FILE " + ex);
                throw;
            }
        }


        /// <summary>
        /// To get components with its details.
        /// </summary>
        /// <returns></returns>
        public List<APIPreferencesDS> GetComponents_ToExport(string sCountry)
        {
            // Builds one APIPreferencesDS per exportable component: the component record plus its
            // details from the default template of its type, with every key cleared. Types are
            // handled in the order earning, deduction, loan, leave, monthly input, daily input;
            // components whose details cannot be found are skipped with a log line.
            var lstComponents = GetComponents();

            // Components whose iType is none of these six are not exported.
            var lstComponents_Earnings = lstComponents.Where(x => x.iType == (int)ComponentType.Earning).ToList();
            var lstComponents_Deductions = lstComponents.Where(x => x.iType == (int)ComponentType.Deduction).ToList();
            var lstComponents_Loan = lstComponents.Where(x => x.iType == (int)ComponentType.Loan).ToList();
            var lstComponents_Leaves = lstComponents.Where(x => x.iType == (int)ComponentType.Leaves).ToList();
            var lstComponents_DailyInput = lstComponents.Where(x => x.iType == (int)ComponentType.DailyInput).ToList();
            var lstComponents_MonthlyInput = lstComponents.Where(x => x.iType == (int)ComponentType.MonthlyInput).ToList();


            Logger.Info(lstComponents_Earnings.Count.ToString() + " EARNING Components need to be Created.");
            Logger.Info(lstComponents_Deductions.Count.ToString() + " DEDUCTION Components need to be Created.");
            Logger.Info(lstComponents_Loan.Count.ToString() + " LOAN Components need to be Created.");
            Logger.Info(lstComponents_Leaves.Count.ToString() + " LEAVE Components need to be Created.");
            Logger.Info(lstComponents_DailyInput.Count.ToString() + " DAILY INPUT Components need to be Created.");
            Logger.Info(lstComponents_MonthlyInput.Count.ToString() + " MONTHLY INPUT Components need to be Created.");

            List<APIPreferencesDS> componentsCreateLst = new List<APIPreferencesDS>();

            // iComponentSeq counts the components visited of the current type and is reset for
            // each type. The Created log line appears only when the last component of the type
            // reaches the add step; example: three earnings where the third has no details log no
            // Created line.
            int iComponentSeq = 0; // To validate, iComponent seq.

            // Cloning - Earning components.
            foreach (var item in lstComponents_Earnings)
            {
                iComponentSeq += 1;

                // With bExporting true, GetEarningsDetails returns the details alone, so this cast
                // holds; null comes back when no default earning template exists.
                var earningDetails = (Earning_DetailsDS)GetEarningsDetails(item.iComponentID, true);

                if (earningDetails != null)
                {
                    // For TDS-calculated earnings linked to a system parameter, the stored
                    // parameter id is replaced by that parameter's iType, a value that does not
                    // depend on this database's keys.
                    if (earningDetails.iCalculationType == (int)CalculationType.TDS && earningDetails.iSysParameterID != 0)
                    {
                        earningDetails.iSysParameterID = GetSystemParameterType(earningDetails.iSysParameterID); // Setting PT/PF..
                    }

                    earningDetails.iTemplateId = 0;
                    earningDetails.iEarningDetailsID = 0;
                    earningDetails.iComponentId = 0;
                    earningDetails.dDateOfRevision = 0;
                    earningDetails.dDateOfApplicable = 0;

                    // Employee status rows keep their data and only lose the reference to the
                    // earning record.
                    if (earningDetails.earnings_EmpSatus_DetailsDS != null && earningDetails.earnings_EmpSatus_DetailsDS.Count > 0)
                    {
                        foreach (var itemE in earningDetails.earnings_EmpSatus_DetailsDS)
                        {
                            itemE.iEarningsId = 0;
                        }
                    }

                    // The ComponentsDS from GetComponents is itself changed and placed in the
                    // result, so its id is 0 from here on.
                    item.iComponentID = 0;


                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.Earning_DetailsDS = earningDetails;
                    apiPreferencesDS.ComponentsDS = item;

                    componentsCreateLst.Add(apiPreferencesDS);


                    if (iComponentSeq == lstComponents_Earnings.Count)
                    {
                        Logger.Info(lstComponents_Earnings.Count.ToString() + " EARNING Components Created.");
                    }
                }
                else
                {
                    Logger.Info("NO DEFAULT EARNING TEMPLATE FOUND.");
                }
            }


            // Cloning - Deduction components.
            iComponentSeq = 0;
            foreach (var item in lstComponents_Deductions)
            {
                iComponentSeq += 1;

                // With bExporting true the details come back alone, or null when no default
                // deduction template exists.
                var deductionDetails = (Deduction_DetailsDS)GetDeductionsDetails(item.iComponentID, true);

                if (deductionDetails != null)
                {
                    if (deductionDetails.iCalculationType == (int)CalculationType.TDS && deductionDetails.iSysParameterID != 0)
                    {
                        deductionDetails.iSysParameterID = GetSystemParameterType(deductionDetails.iSysParameterID);  // Setting PT/PF..

                        // A deduction whose parameter type is ESI is dropped for any country other
                        // than india, compared ignoring case. continue skips it after the counter
                        // has already been raised.
                        if (deductionDetails.iSysParameterID == (int)CalculationTypeSysParam.ESI && sCountry.ToLower() != "india")
                        {
                            continue;
                        }
                    }


                    deductionDetails.iTemplateID = 0;
                    deductionDetails.iDeductionDetailsID = 0;
                    deductionDetails.iComponentID = 0;
                    deductionDetails.dDateOfRevision = 0;
                    deductionDetails.dDateOfApplicable = 0;

                    // Employee status rows keep their data and only lose the reference to the
                    // deduction record.
                    if (deductionDetails.deductions_EmpSatus_DetailsDS != null && deductionDetails.deductions_EmpSatus_DetailsDS.Count > 0)
                    {
                        foreach (var itemD in deductionDetails.deductions_EmpSatus_DetailsDS)
                        {
                            itemD.iDeductions = 0;
                        }
                    }

                    item.iComponentID = 0;

                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.Deduction_DetailsDS = deductionDetails;
                    apiPreferencesDS.ComponentsDS = item;

                    componentsCreateLst.Add(apiPreferencesDS);

                    if (iComponentSeq == lstComponents_Deductions.Count)
                    {
                        Logger.Info(lstComponents_Deductions.Count.ToString() + " DEDUCTION Components Created.");
                    }
                }
                else
                {
                    Logger.Info("NO DEFAULT DEDUCTION TEMPLATE FOUND.");
                }
            }


            // Cloning - Loan components.
            iComponentSeq = 0;
            foreach (var item in lstComponents_Loan)
            {

                iComponentSeq += 1;

                // GetLoansDetails returns the details directly, or null when no default loan
                // template exists.
                var lstLoans = GetLoansDetails(item.iComponentID);


                if (lstLoans != null)
                {
                    lstLoans.iTemplateId = 0;
                    lstLoans.iLoanDetailsId = 0;
                    lstLoans.iComponentId = 0;
                    lstLoans.dDateOfRevision = 0;
                    lstLoans.dDateOfApplicable = 0;

                    // Employee status rows keep their data and only lose the reference to the loan
                    // details record.
                    if (lstLoans.loans_EmpSatus_DetailsDS != null && lstLoans.loans_EmpSatus_DetailsDS.Count > 0)
                    {
                        foreach (var itemL in lstLoans.loans_EmpSatus_DetailsDS)
                        {
                            itemL.iLoanDetailsId = 0;
                        }
                    }

                    item.iComponentID = 0;

                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.Loan_DetailsDS = lstLoans;
                    apiPreferencesDS.ComponentsDS = item;

                    componentsCreateLst.Add(apiPreferencesDS);

                    if (iComponentSeq == lstComponents_Loan.Count)
                    {
                        Logger.Info(lstComponents_Loan.Count.ToString() + " LOAN Components Created.");
                    }
                }
                else
                {
                    Logger.Info("NO DEFAULT LOAN TEMPLATE FOUND.");
                }
            }

            // Cloning - Leaves components.
            iComponentSeq = 0;
            // A second component list is fetched for name lookups by id, because the loops above
            // have set iComponentID to 0 on the earning, deduction and loan entries of
            // lstComponents.
            List<ComponentsDS> lstComponents2 = GetComponents();

            foreach (var item in lstComponents_Leaves)
            {
                iComponentSeq += 1;


                var objLEDetailsDS = GetLeavesDetails(item.iComponentID);


                if (objLEDetailsDS != null)
                {
                    LeaveGroupDetails leaveGroup = new LeaveGroupDetails();


                    // The component name is read through objLEDetailsDS.iComponentId before that
                    // id is cleared below; an id absent from lstComponents2 makes FirstOrDefault
                    // give null, and reading sName then throws.
                    leaveGroup.sComponent = lstComponents2.ToList().Where(x => x.iComponentID == objLEDetailsDS.iComponentId).ToList().FirstOrDefault().sName;
                    leaveGroup.LeaveGroupDetailsList = new List<LeaveGroup_DetailsDs>();


                    objLEDetailsDS.iTemplateId = 0;
                    objLEDetailsDS.iLeavesDetailsId = 0;
                    objLEDetailsDS.iComponentId = 0;
                    objLEDetailsDS.dDateOfRevision = 0;
                    objLEDetailsDS.dDateOfApplicable = 0;

                    // Eligibility slab rows keep their ranges and only lose their own key and the
                    // reference to the leave details.
                    if (objLEDetailsDS.EligibilitySlab != null && objLEDetailsDS.EligibilitySlab.Count > 0)
                    {
                        foreach (var itemE in objLEDetailsDS.EligibilitySlab)
                        {
                            itemE.iLeaveEligibilitySlabID = 0;
                            itemE.iLeaveDetailsId = 0;
                        }
                    }

                    if (objLEDetailsDS.LeaveGroup_DetailsDs != null && objLEDetailsDS.LeaveGroup_DetailsDs.Count > 0)
                    {

                        // Build component object with their ids for user reference only.
                        List<LeaveGroup_DetailsDs> leaveGroup_Details = new List<LeaveGroup_DetailsDs>();

                        // Each group member is recorded by component name and sequence in the
                        // separate LeaveGroup object, so the grouping can still be read after
                        // iGroupId is cleared in the next loop.
                        foreach (var itemE in objLEDetailsDS.LeaveGroup_DetailsDs)
                        {
                            LeaveGroup_DetailsDs toCreateGroup = new LeaveGroup_DetailsDs();


                            // iGroupId holds a component id here; a group id with no matching
                            // component makes the sName read throw.
                            toCreateGroup.sComponentName = lstComponents2.ToList().Where(x => x.iComponentID == itemE.iGroupId).ToList().FirstOrDefault().sName;
                            toCreateGroup.iSequenceId = itemE.iSequenceId;

                            leaveGroup_Details.Add(toCreateGroup);
                           
                        }


                        leaveGroup.LeaveGroupDetailsList = leaveGroup_Details;

                        // clean components with ids.
                        foreach (var itemE in objLEDetailsDS.LeaveGroup_DetailsDs)
                        {

                            itemE.iGroupId = 0;
                            itemE.iComponentId = 0;
                            itemE.iTemplateId = 0;
                            itemE.iLeavesDetailsId = 0;
                        }
                    }

                    // Employee status rows and salary slabs below are kept, losing only their own
                    // keys and the reference to the leave details.
                    if (objLEDetailsDS.leaves_EmpSatus_DetailsDS != null && objLEDetailsDS.leaves_EmpSatus_DetailsDS.Count > 0)
                    {
                        foreach (var itemE in objLEDetailsDS.leaves_EmpSatus_DetailsDS)
                        {
                            itemE.iLeaveDetailsId = 0;
                        }
                    }

                    if (objLEDetailsDS.SalarySlabs != null && objLEDetailsDS.SalarySlabs.Count > 0)
                    {
                        foreach (var itemE in objLEDetailsDS.SalarySlabs)
                        {
                            itemE.iLeavesSalarySlabID = 0;
                            itemE.iLeaveDetailsId = 0;
                        }
                    }

                    item.iComponentID = 0;

                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.Leave_DetailsDS = objLEDetailsDS;
                    apiPreferencesDS.ComponentsDS = item;
                    // LeaveGroup travels beside the cleared details so the group members can be
                    // identified by name.
                    apiPreferencesDS.LeaveGroup = leaveGroup;

                    componentsCreateLst.Add(apiPreferencesDS);

                    if (iComponentSeq == lstComponents_Leaves.Count)
                    {
                        Logger.Info(lstComponents_Leaves.Count.ToString() + " LEAVE Components Created.");
                    }
                }
                else
                {
                    Logger.Info("NO DEFAULT LEAVE TEMPLATE FOUND.");
                }
            }

            // Cloning - Monthly Input components.
            iComponentSeq = 0;

            // Default monthly input template.
            MonthlyInputDS defaultMonthlyInputTemp = GetDefaultMonthlyInput().FirstOrDefault();
            // Monthly input details are not loaded per component; they come from the default
            // template read once above and are matched by component id. Components missing from it
            // are logged and skipped.
            foreach (var item in lstComponents_MonthlyInput)
            {
                iComponentSeq += 1;

                if (defaultMonthlyInputTemp == null || defaultMonthlyInputTemp.monthlyInput_DetailsDSList.Where(x => x.iComponentId == item.iComponentID).ToList().Count() == 0)
                {
                    Logger.Info(item.sName + " (Monthly Input) Component not found in the default template.");
                    continue;
                }

                // Only the first detail row for a component is exported; it is the same instance
                // held in defaultMonthlyInputTemp, so clearing its keys also changes that
                // template's list.
                var defaultMonthlyInput = defaultMonthlyInputTemp.monthlyInput_DetailsDSList.Where(x => x.iComponentId == item.iComponentID).ToList()[0];

                if (defaultMonthlyInput != null)
                {

                    defaultMonthlyInput.iTemplateId = 0;
                    defaultMonthlyInput.iMonthlyInputDetailsId = 0;
                    defaultMonthlyInput.dDateOfApplicable = 0;
                    defaultMonthlyInput.dDateOfRevision = 0;
                    defaultMonthlyInput.iComponentId = 0;
                    item.iComponentID = 0;

                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.MonthlyInput_DetailsDS = defaultMonthlyInput;
                    apiPreferencesDS.ComponentsDS = item;

                    componentsCreateLst.Add(apiPreferencesDS);

                    if (iComponentSeq == lstComponents_MonthlyInput.Count)
                    {
                        Logger.Info(lstComponents_MonthlyInput.Count.ToString() + " Monthly Input Components Created.");
                    }

                }
                else
                {
                    Logger.Info("NO DEFAULT Monthly Input TEMPLATE FOUND.");
                }
            }

            // Cloning - Daily Input components.
            iComponentSeq = 0;
    
            // Daily input works like monthly input: details come from the default daily template
            // read once, matched on iComponentID, and components missing from it are logged and
            // skipped.
            DailyInputDS defaultDailyInputTemp = GetDefaultDailyInput().FirstOrDefault();
            foreach (var item in lstComponents_DailyInput)
            {
                iComponentSeq += 1;

                if (defaultDailyInputTemp == null || defaultDailyInputTemp.list_dailyInput_DetailsDS.Where(x => x.iComponentID == item.iComponentID).ToList().Count() == 0) {
                    Logger.Info(item.sName + " (Daily Input) Component not found in the default template.");
                    continue;
                }

                // Only the first matching row is exported, and it is the instance held in
                // defaultDailyInputTemp, so its keys are cleared there too.
                var defaultDailyInput = defaultDailyInputTemp.list_dailyInput_DetailsDS.Where(x => x.iComponentID == item.iComponentID).ToList()[0];

                if (defaultDailyInput != null)
                {
                   
                    defaultDailyInput.iTemplateID = 0;
                    defaultDailyInput.iDailyInputDetailsID = 0;
                    defaultDailyInput.dDateOfApplicable = 0;
                    defaultDailyInput.dDateOfRevision = 0;
                    defaultDailyInput.iComponentID = 0;
                    item.iComponentID = 0;

                    APIPreferencesDS apiPreferencesDS = new APIPreferencesDS();
                    apiPreferencesDS.DailyInput_DetailsDS = defaultDailyInput;
                    apiPreferencesDS.ComponentsDS = item;

                    componentsCreateLst.Add(apiPreferencesDS);

                    if (iComponentSeq == lstComponents_DailyInput.Count)
                    {
                        Logger.Info(lstComponents_DailyInput.Count.ToString() + " Daily Input Components Created." );
                    }

                }
                else
                {
                    Logger.Info("NO DEFAULT Daily Input TEMPLATE FOUND.");
                }
            }

            // The list holds the components grouped in type order; it is empty when there are no
            // components or none of them had details.
            return componentsCreateLst;
        }
    }
}

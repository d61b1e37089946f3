/*
 * Returns an employee's profile and, when Helper.IsVue is set, adds a flat list of caption/value
 * pairs. These pairs are gathered tab by tab from the employee fields that the login employee's
 * role may view. The base profile is loaded first because its revision id is needed to read the
 * field values.
 */
using System;
using System.Collections.Generic;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;


namespace HrmsApi.Controllers
{
    public class EmployeeProfileController : BaseController
    {
        public ResponseDS Get(int iEmployeeId)
        {
            ResponseDS apiDS = new ResponseDS();

            App_EmployeeProfile result = new App_EmployeeProfile();
            
            try
            {
                EmployeeModel objEmployeeModel = new EmployeeModel();
                result = objEmployeeModel.LoadEmpProfile(iEmployeeId);
                if (Helper.IsVue)
                {
                    result.FieldValuePair = GetProfileFromVue(iEmployeeId, result.iRevisionId);
                }
                apiDS.status = 1;
                apiDS.count = 1;
            }
            catch(Exception ex)
            {
                // On failure the response still carries result. That is the empty profile if
                // loading failed, or the loaded profile without field pairs if the Vue step
                // failed.
                apiDS.status = 0;
                apiDS.count = 0;
                apiDS.errors.Add(new ErrorDS { message = ex.Message});
                Logger.Error(ex);
            }

            apiDS.records = result;
            return apiDS;
        }

        private List<CommonDS> GetProfileFromVue(int iEmployeeId,int iRevisionId)
        {
            var lstData = new List<CommonDS>();
            int pageLayId = Helper.getPageLayoutId_LoginEmp((int)CustomModules.Employee);
            var objCommon = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            string oError = string.Empty;

            // Selects the distinct tabs of the employee module ({0}) that have non-hidden groups
            // on the login employee's page layout ({1}), ordered by tab sequence. A tab is kept
            // when the role ({2}) has no rights row for it, since a missing iActions counts as 3,
            // or when its iActions is above 1.
            string strQ = string.Format(@"select distinct fld.iTabId Id,sGroupCaption Name,iTabSequence 
            from vPay_Fields fld
            inner join cPay_PageViewField pf on pf.iFieldId=fld.iFieldId
            inner join cPay_PageViewGroups pg on pg.iGroupId=pf.iGroupId
            left join(
				select mtr.iActions,mtr.iTabId 
				from tuPay_MasterTabRights mtr 
				inner join tuPay_Role_Profile rp on rp.iProfileId=mtr.iTransId
				where mtr.iModuleId={0} and rp.iTransId={2}
			) mr on mr.iTabId=fld.iTabId 
            where iTypeId={0} and iLanguageId=0 and pg.iLayoutId={1}
            and isnull(pg.bIsHideGroup,0)=0
            and isnull(mr.iActions,3)>1
            order by iTabSequence
            ", (int)CustomModules.Employee, pageLayId, Helper.GetEmployeeRole());
            var grps = objCommon.GetSQLQueryRowsValueList(strQ, ref oError);

            if(grps.Count>0)
            {
                var objEmpAPI = new Focus.HRMS.UI.Controllers.EmployeeApiController();
                foreach(var row in grps)
                {
                    // Each tab id is passed to getMasterFieldsByGroupId, and only the "Fields"
                    // entry of the returned dictionary is read.
                    foreach (var grp in (Dictionary<string, object>)objEmpAPI.getMasterFieldsByGroupId(iEmployeeId, iRevisionId, Helper.GetIntValue(row["Id"])))
                    {
                        if (grp.Key == "Fields")
                        {
                            foreach (var rec in (List<FMasterFieldInfoDS>)grp.Value)
                            {
                                // Data grids, buttons, table-type fields and hidden fields are
                                // left out. Each kept field becomes ID = caption, Value = its
                                // value as text, and Value1 = its data type id as text.
                                if (rec.iDataTypeId != (int)FieldControlType.DataGrid && !rec.bTableType && !rec.bHidden && rec.iDataTypeId != (int)FieldControlType.Button)
                                {
                                    lstData.Add(new CommonDS { ID = rec.sCaption, Value = Helper.GetStringValue(rec.sValue), Value1 = Helper.GetStringValue(rec.iDataTypeId) });
                                }
                            }
                        }
                    }
                }
            }
            
            return lstData;
        }
    }
}

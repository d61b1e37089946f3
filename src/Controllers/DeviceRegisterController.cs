/*
 * Binds mobile devices to employees and runs a named rule procedure with posted values. Get looks
 * up the device id in the registration table and then does one of two things: it rejects the id,
 * naming the employee who holds it, or it writes the id onto the logged-in employee's existing
 * registration rows. GetEmpbyMachinId runs the same lookup and returns only the name. Set reads
 * the raw request body as a JSON object and passes every entry to the layout service.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using HrmsApi.Models;
using Focus.HRMS.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using global::System.Web.Mvc;
using System.Net.Http;



namespace HrmsApi.Controllers
{
    [System.Web.Mvc.Route("api/[controller]/[action]")]
    public class DeviceRegisterController : BaseController
    {
        public ResponseDS Get(string sDeviceId)
        {
            ResponseDS response = new ResponseDS();
            string errors = string.Empty;
            try
            {
               
                // The device id is matched case-insensitively by lowering both sides. A null id
                // becomes empty, and single quotes are doubled before the id is placed inside the
                // SQL literal.
                string strquery = string.Format(@"select TOP 1 iTransId,ve.sName from tPay_DeviceRegistration de left join vPay_Employee ve ON de.iEmpId=ve.iMasterId where LOWER(de.sMachineId)=LOWER('{0}')", (sDeviceId ?? string.Empty).Replace("'", "''"));
                ICommonMethodsRepository DL = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
                List<RowValue> lstValue = DL.GetSQLQueryRowsValueList(strquery, ref errors);
                // Any matching row means the device is taken, even if it belongs to the caller, so
                // the request is refused with status 0.
                if (lstValue != null && lstValue.Count() > 0)
                {
                    response.status = 0;
                    response.Message = string.Format("Device already register for employee : {0} ,Please contact with HR", Helper.GetStringValue(lstValue[0]["sName"]));
                }
                else
                {
                    response.count = 1;
                    DeviceRegistrationModel _model = new DeviceRegistrationModel();
                    // Only rows that already exist for the logged-in employee are updated. If
                    // there are none, nothing is saved, but status is still set to 1.
                    _model.lstDeviceRegistrationDS = _model.FindBy(Helper.LoginEmpId);
                    if (_model.lstDeviceRegistrationDS!=null && _model.lstDeviceRegistrationDS.Count()>0)
                    {
                        foreach(DeviceRegistrationDS device in _model.lstDeviceRegistrationDS)
                        {
                            device.sMachineId = sDeviceId;
                            device.iEmpId = Helper.LoginEmpId;
                            _model.Save(device);
                        }
                    }
                    response.status = 1;
                }


            }
            catch (Exception exc)
            {
                response.errors.Add(new ErrorDS() { message = errors });
                Logger.Error(exc);
            }
            return response;
        }

        [System.Web.Http.HttpGet]
        [System.Web.Http.ActionName("GetEmpbyMachinId")]
        public ResponseDS GetEmpbyMachinId(string iEmpId, string sDeviceId)
        {
            ResponseDS response = new ResponseDS();
            string errors = string.Empty;
            string strquery = string.Format(@"select TOP 1 sName from tPay_DeviceRegistration de left join vPay_Employee ve ON de.iEmpId=ve.iMasterId where LOWER(de.sMachineId)=LOWER('{0}')", (sDeviceId ?? string.Empty).Replace("'", "''"));
            ICommonMethodsRepository commonMethodsRepository = Focus.HRMS.Infrastructure.Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            response.records = Helper.GetStringValue(commonMethodsRepository.GetSqlSingleValueResult(strquery, ref errors));
            return response;
        }

        /// <summary>
        /// ActionName makes this method reachable as GetSPRulesValue rather than Set.
        /// </summary>
        [System.Web.Http.HttpPost]
        [System.Web.Http.ActionName("GetSPRulesValue")]
        public ResponseDS Set()
        {
            ResponseDS response = new ResponseDS();
            string errors = string.Empty;
            string SPNames = string.Empty;
            // The body is read synchronously and parsed into a key/value map. For example,
            // {"SPName":"p","iId":"5"} yields SPNames "p" and two in-params, because the SPName
            // entry is passed along too.
            Dictionary<string, object> _values = Helper.JSONToObject<Dictionary<string, object>>(Request.Content.ReadAsStringAsync().Result);
            List<CompnayCodes> _compcodes = new List<CompnayCodes>();
            List<KeyValuePair> dicInParam = new List<KeyValuePair>();
            List<KeyValuePair> RetVal = new List<KeyValuePair>();
            try
            {
                if(_values!=null && _values.Count > 0)
                {
                    foreach (var value in _values)                    
                    {
                        if (value.Key == "SPName")
                            SPNames = Helper.GetStringValue(value.Value);

                        dicInParam.Add(new KeyValuePair() { Key = value.Key, Value = Helper.GetStringValue(value.Value) });
                    }
                }

                ILayoutService _ls = Factory.GetObject<ILayoutService>("LayoutService");
                RetVal = _ls.GetRuleSPValues(dicInParam, SPNames, 0);
                if(_values != null && _values.Count > 0)
                {
                    // Each returned pair is flipped into a company code: the pair's Value becomes
                    // Code and its Key becomes Name. With an empty or missing body the service is
                    // still called, but its results are dropped and records is an empty list.
                    RetVal.ForEach(p => { _compcodes.Add(new CompnayCodes() { Code = p.Value, Name = p.Key }); });   
                }
                response.count = 1;
                response.records = _compcodes;
                response.status = 1;


            }
            catch (Exception exc)
            {
                response.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }
            return response;
        }

    }
}

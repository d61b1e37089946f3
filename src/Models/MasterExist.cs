/*
 * Checks whether a master with a given code exists in a named view, and fetches a master's API
 * data by type and id. The existence check first asks SQL Server for the object_id of the view
 * name. It returns an empty dictionary when that lookup yields no row or 0, so only an existing
 * object is queried for sCode. A found master comes back as the key true mapped to its iMasterId;
 * a missing one gives an empty dictionary.
 */
using Focus.Company.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.Masters.BL;
using Focus.Masters.DataStructs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    public class MasterExist
    {
        public int iMasterId { get; set; }
        public string sCode { get; set; }
        public string Viewname { get; set; }
        public int iMasterTypeId { get; set; }

        public static Dictionary<bool, int> GetCheckMasterExists(string sCode, int iMasterId, string Viewname)
        {
            string query = string.Empty;
            string sMessage = string.Empty;

            Dictionary<bool, int> ismaster_exist = new Dictionary<bool, int>();
            ICommonMethodsRepository com = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            // Single quotes in the name are doubled so it stays one string literal, and a null
            // name becomes empty.
            string objectQuery = "select object_id('" + (Viewname ?? string.Empty).Replace("'", "''") + "') as iObjectId";
            List<RowValue> lstObject = com.GetSQLQueryRowsValueList(objectQuery, ref sMessage);
            if (lstObject == null || lstObject.Count == 0 || Helper.GetIntValue(lstObject[0]["iObjectId"]) == 0)
            {
                return ismaster_exist;
            }
            // sCode is quoted the same way, while Viewname is inserted as given once the object
            // check above has passed.
            query = "select iMasterId from " + Viewname + " where sCode ='" + (sCode ?? string.Empty).Replace("'", "''") + "'";
            List<RowValue> lstDetails = com.GetSQLQueryRowsValueList(query, ref sMessage);
            if (lstDetails.Count > 0)
            {
                lstDetails.ForEach(p =>
                {

                    ismaster_exist.Add(true,
                                 Helper.GetIntValue(p["iMasterId"]));
                                 

                });
            }
            return ismaster_exist;


        }

        public static MasterAPI GetMastersData(MasterExist masterdata)
        {
            // Both the generator and the data call use the current company id from Helper.
            MasterGeneration generator = new MasterGeneration(Helper.GetCompanyID);

            MasterAPI masterAPI = new MasterAPI();

            // Code to get Header Data based on passed Language ID
            masterAPI.HeaderData = new HeaderTables();
               string message = "";
            // The language id is set to 0 before the call, and masterAPI is then replaced by the
            // call's result.
            masterAPI.LanguageId = 0;
            masterAPI = generator.GetMasterAPIData(masterdata.iMasterTypeId, masterdata.iMasterId, masterAPI.LanguageId, -1, 0, false, ref message,  Helper.GetCompanyID);
            return masterAPI;
        }
    }
}

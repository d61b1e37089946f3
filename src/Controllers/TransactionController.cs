/*
 * Exposes web API actions that read, save and delete records of screens described at runtime,
 * return payslip, timesheet and report files as byte arrays, and forward a few lookups. Read,
 * report and delete actions each build a fresh model, service or repository, delegate to it and
 * wrap the outcome in a ResponseDS, logging exceptions instead of letting them escape. Saving goes
 * from Set, which reads the raw request body, to SetDynamicData. SetDynamicData parses the JSON
 * into a dictionary and maps it by reflection onto the screen's model type, using GetGenericData
 * for generic properties. For high-numbered screens it also collects header fields and grid rows.
 * It calls the screen's save only when no conversion errors were gathered and model validation
 * passes.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.UI.Models;
using HrmsApi.Common;
using HrmsApi.Models;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text;


namespace HrmsApi.Controllers
{
    /// <summary>
    /// Relies on the base controller for Request, ModelState and TryValidateModel, which Set,
    /// SetDynamicData and ModelStateMessages use.
    /// </summary>
    public class TransactionController : BaseController
    {

        /// <summary>
        /// Picks one of three DynamicScreenModel lookups. The employee and attendance posting
        /// screens always take the static-screen path, even with RecordId 0. Any other screen with
        /// a positive RecordId fetches one record, and otherwise all records are fetched.
        /// csvFields, where and orderBy are passed through unchanged.
        /// </summary>
        public ResponseDS Get(int ModuleType, string csvFields = null, int RecordId = 0, string where = null, string orderBy = null)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {
                Object objReturnResult = null;
                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                if (ModuleType == (int)PayScreens.Employee || ModuleType == (int)PayScreens.AttendancePosting)
                {

                    objReturnResult = dynamicScreenModel.GetStaticScreenData(ModuleType, RecordId, csvFields, where, orderBy);
                }
                else if (RecordId > 0)
                {
                    objReturnResult = dynamicScreenModel.GetRecord(ModuleType, RecordId, csvFields, where, orderBy);
                }
                else
                {
                    objReturnResult = dynamicScreenModel.GetAllRecords(ModuleType, csvFields, where, orderBy);
                }

                // count is 1 however many records came back; on exception status keeps its default
                // and only the error message is added.
                rptResponse.count = 1;
                rptResponse.records = objReturnResult;
                rptResponse.status = 1;


            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }


            return rptResponse;
        }
        /// <summary>
        /// Returns payroll data for one employee and pay date, restricted to csvFields, with the
        /// same success and error shape as Get.
        /// </summary>
        public ResponseDS GetPaysheet(int iEmpId, long PayDate, string csvFields)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {
                Object objReturnResult = null;
                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();

                objReturnResult = dynamicScreenModel.GetPayrollData(iEmpId, PayDate, csvFields);

                rptResponse.count = 1;
                rptResponse.records = objReturnResult;
                rptResponse.status = 1;


            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }


            return rptResponse;
        }

        /// <summary>
        /// Returns the payslip file bytes, or null when the model throws; the exception is only
        /// logged, so callers must handle a null array.
        /// </summary>
        public byte[] GetPayslipByteArray(int iEmpId, long PayDate)
        {
            byte[] PayrollArray = null;
            try
            {
                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                PayrollArray = dynamicScreenModel.GetPayslipByteArray(iEmpId, PayDate);                


            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


            return PayrollArray;
        }

        /// <summary>
        /// Returns pay dates for payslips or, when IsTimesheet is true, timesheet dates. If that
        /// lookup yields null or no entries, falls back to GetCurruntMonthName so the caller
        /// normally gets at least one entry. On exception the last assigned list is returned, which
        /// may be the empty list created here or null.
        /// </summary>
        public List<ValueNamePair> GetPayslipDates(long iDate, int iEmpId, bool IsTimesheet = false)
        {
            List<ValueNamePair> dateList = new List<ValueNamePair>();
            try
            {
                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                if (!IsTimesheet)
                {
                    dateList = dynamicScreenModel.GetPayslipDates(iDate, iEmpId);
                }
                else
                {
                    dateList = dynamicScreenModel.GetTimesheetDates(iDate, iEmpId);
                }


                if (dateList == null || dateList.Count == 0)
                {
                    dateList = dynamicScreenModel.GetCurruntMonthName(iDate, iEmpId);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


            return dateList;
        }

        /// <summary>
        /// Produces a year-to-date statement by asking the model for a fixed report id, using
        /// today's date from FPayDate as the pay date together with the requested year and company
        /// name; null is returned if anything throws.
        /// </summary>
        public byte[] GetYTDStatement(int iEmpId, int iYear, int iFileType = 4, string CompanyName = null)
        {
            byte[] PayrollArray = null;
            try
            {
                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                long sysdate = FPayDate.GetCurrentDate(false,0);
                int iReportId = 33;
                PayrollArray = dynamicScreenModel.GetReportByteArray(iEmpId, sysdate, iReportId, CompanyName,iYear);

            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
            return PayrollArray;
        }

        /// <summary>
        /// The model builds the whole response from the header key/value string; on exception the
        /// empty response created here is returned with a log entry but no error message.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        public ResponseDS GetInnerLoad(string HeaderKeyValuePair)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {

                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                rptResponse = dynamicScreenModel.GetInnerLoad(HeaderKeyValuePair);



            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


            return rptResponse;
        }

        /// <summary>
        /// Reads the request body synchronously through .Result and hands the raw JSON text to
        /// SetDynamicData; parse or save exceptions become an error entry.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        public ResponseDS Set()
        {
            ResponseDS rptResponse = new ResponseDS();
            try
            {


                rptResponse = SetDynamicData(Request.Content.ReadAsStringAsync().Result);
           
            }
            catch(Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }
            return rptResponse;
        }
        /// <summary>
        /// Generic approach to save any dynamic data from mobile/appstudio to server.
        /// ScreenId & Other values  is a must.
        /// Data Structure should be same as claass definition in classes to map support all types.  
        /// </summary>
        private ResponseDS SetDynamicData(string DataSource)
        {
            ResponseDS rptResponse = new ResponseDS();


            // Conversion failures from top-level fields, generic lists and grids all accumulate
            // here; any entry blocks the save and is returned in Validations.
            List<ApiValidation> lstApiValidation = new List<ApiValidation>();
            List<BodyExtraFieldsDS> lstBodyExtraFieldsDS =
                new List<BodyExtraFieldsDS>();

            // Replaced for each grid key; holds one grid's rows, each row a list of name/value
            // pairs.
            List<List<ValueNamePair>> lstvaluelistvaluenamepair = new List<List<ValueNamePair>>();
            // Deletes of existing grid rows are queued as closures and run only after validation
            // passes, so a rejected request leaves stored rows in place.
            List<Action> lstDeleteRows = new List<Action>();

            // The casts further down expect nested JSON arrays to arrive as ArrayList and nested
            // objects as Dictionary<string, object>.
            Dictionary<string, object> obj = Helper.JSONToObject<Dictionary<string, object>>(DataSource);

            int iScreenId = Helper.GetIntValue(Helper.GetDictionaryValue(obj, "ScreenId"));

            // A positive iTransId makes the grid code below stamp every row with this id and
            // replace the stored rows of that table.
            int iIDValue = Helper.GetIntValue(Helper.GetDictionaryValue(obj, "iTransId"));

            // fileUploadDS is optional; each entry is turned into a FileUploadDS by serialising
            // the dictionary back to JSON and parsing it, and the list is attached to the model
            // before saving.
            ArrayList FileArrayList = (ArrayList)Helper.GetDictionaryValue(obj, "fileUploadDS");
            List<FileUploadDS> listfileUploadDS = new List<FileUploadDS>();

            if (FileArrayList != null)
            {
                foreach (Dictionary<string, object> FileDictionary in FileArrayList)
                {
                    FileUploadDS item = new FileUploadDS();

                    item = Helper.JSONToObject<FileUploadDS>(Helper.ObjectToJSON(FileDictionary));


                    Byte[] bytes = new Byte[16 * 1024];
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes);
                    ms.Write(bytes, 0, bytes.Length);
                    listfileUploadDS.Add(item);
                    ms.Close();
                }
            }

            // Checked before any reflection work; a missing or non-positive ScreenId returns
            // status 0 with a message.
            if (Helper.GetIntValue(iScreenId) <= 0)
            {
                rptResponse.status = 0;
                rptResponse.Message = "ScreenId not supplied";

                return rptResponse;
            }


            RenderBase objRenderBase = null;
            // The screen id selects a RenderBase whose modelType is created empty and then filled
            // property by property from the request.
            objRenderBase = (RenderBase)LayoutExtensions.GetScreenSpringObject(((PayScreens)iScreenId));
            Object objmodel = Activator.CreateInstance(objRenderBase.modelType);




            // For each public property the JSON name is chosen by searching the lowercased body
            // text, first for the property name and then for its JsonProperty name. This is a
            // substring test over the whole body, not a key lookup; the dictionary read below
            // supplies the actual value.
            foreach (PropertyInfo objProperty in objRenderBase.modelType.GetProperties())
            {
                string sFieldName = string.Empty;
                string sAttrFieldName = string.Empty;
                // Group together all the JsonProperty attribute instances now                
                foreach (var attr in objProperty.GetCustomAttributes(true))
                {
                    // Stops at the first JsonProperty attribute with a non-empty name; with none,
                    // sAttrFieldName stays empty.
                    if (attr is JsonPropertyAttribute)
                    {
                        sAttrFieldName = (attr as
                        JsonPropertyAttribute).PropertyName;
                        if (sAttrFieldName.Length > 0) break;
                    }
                }
                // The property name wins when both names occur. An empty attribute name makes
                // IndexOf return 0, so sFieldName can become an empty string; the IsNullOrEmpty
                // check below skips that case.
                if (DataSource.ToLower().IndexOf(objProperty.Name.ToLower())
                    != -1)
                {
                    sFieldName = objProperty.Name;

                }
                else if
                    (DataSource.ToLower().IndexOf(sAttrFieldName.ToLower())
                    != -1)
                {
                    sFieldName = sAttrFieldName;

                }

                if (!string.IsNullOrEmpty(sFieldName) &&
                    DataSource.ToLower().IndexOf(sFieldName.ToLower()) != -1)
                {
                    object plainObject = Helper.GetDictionaryValue(obj, sFieldName);
                    // Generic properties are built by GetGenericData and assigned only when it
                    // returns a non-null object; its conversion errors land in the same validation
                    // list.
                    if (objProperty.PropertyType.IsGenericType)
                    {
                        object objgenericdata =
                            GetGenericData(objProperty, plainObject, ref
                             lstApiValidation);

                        if (objgenericdata != null)
                            objProperty.SetValue(objmodel,
                            objgenericdata);
                    }


                    else


                    if (!string.IsNullOrEmpty(Helper.GetStringValue(plainObject))
                        && Helper.GetStringValue(plainObject).ToLower() !=
                        "system.web.helpers.dynamicjsonobject".ToLower())
                    {
                        // Empty values are skipped, and so are nested JSON objects, whose string
                        // form is the dynamic JSON object type name; both leave the model default.
                        // Enums go through Enum.Parse, which accepts names or numeric text, and
                        // other types through Convert.ChangeType. For example "12" for an int
                        // property becomes 12, while "abc" throws and is recorded.
                        try
                        {
                            if (objProperty.PropertyType.IsEnum)
                            {
                                objProperty.SetValue(objmodel,
                                Enum.Parse(objProperty.PropertyType,
                            Helper.GetStringValue(plainObject)));
                            }
                            else
                            {
                                objProperty.SetValue(objmodel,
                                    Convert.ChangeType(plainObject, objProperty.PropertyType));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Keeps field name, target type, exception text and raw value so the
                            // client sees every bad field in one response rather than only the
                            // first.
                            ApiValidation apiValidation = new ApiValidation();
                            apiValidation.Field = sFieldName;
                            apiValidation.DataType =
                            objProperty.PropertyType.Name;
                            apiValidation.Error = ex.Message;
                            apiValidation.Value =
                            Helper.GetStringValue(plainObject);
                            lstApiValidation.Add(apiValidation);
                        }
                    }


                }
            }

            // Grid data keyed by the request key it came from; attached to the model only when
            // non-empty.
            Dictionary<string, object> keyValuePairs = new Dictionary<string, object>();
            // Only screen ids of 50000 and above get this handling. Header fields and grid rows
            // are read according to the page render from the layout service, and the model must
            // derive from FormBase.
            if (iScreenId >= 50000)
            {
                Dictionary<string, object> temppara = new Dictionary<string, object>();


                AppPageRender appPageRender = Focus.HRMS.Infrastructure.Factory.
                    GetObject<ILayoutService>("LayoutService").
                    Api_TransactionPageRender(Helper.GetIntValue(iScreenId), 0,
                    temppara);

                {
                    // Replaces any header extra fields on the render object with one entry per
                    // header field whose sFieldName is an exact request key, carrying its field id
                    // and string value.
                    objRenderBase.lstHeaderExtraFieldsDS =
                        new List<HeaderExtraFieldsDS>();
                    foreach (Api_PageViewGroupsDS item in
                        appPageRender.lstApi_PageViewGroupsDS)
                    {
                        foreach (PageViewFieldDS header in
                            item.headerPageViewFieldDS)
                        {
                            HeaderExtraFieldsDS hds = new
                                HeaderExtraFieldsDS();
                            // An exact key comparison, unlike the substring test used for model
                            // properties.
                            var kvp = obj.Where(p => p.Key == header.sFieldName).ToList();
                            if (kvp != null && kvp.Count() > 0)
                            {
                                hds.FieldId = header.iFieldId;
                                hds.FieldValue =
                                Helper.GetStringValue(kvp[0].Value);

                                objRenderBase.lstHeaderExtraFieldsDS.Add(
                                      hds);
                            }
                        }

                        try
                        {



                            // A group yields grid data only if it has body fields and some request
                            // key contains the table name of its first body field. Every such key
                            // is treated as a grid, so keys "tblX" and "tblX_2" would both be read
                            // for table "tblX".
                            if (item.bodyPageViewFieldDS != null && item.bodyPageViewFieldDS.Count() > 0 && obj.Where(p => p.Key.Contains(item.bodyPageViewFieldDS[0].sTableName)).Count() > 0)
                            {
                                foreach (KeyValuePair<string, object> grid in obj.Where(p => p.Key.Contains(item.bodyPageViewFieldDS[0].sTableName)).ToList())
                                {
                                    lstvaluelistvaluenamepair = new List<List<ValueNamePair>>();
                                    // Each grid is an array of rows, each row an array of {Name,
                                    // Value} objects. A value that is not an array makes gridRows
                                    // null, and the resulting exception is recorded against the
                                    // table.
                                    ArrayList gridRows = grid.Value as ArrayList;
                                    if (gridRows.ToArray().Count() > 0)
                                    {
                                        for (int i = 0; i < gridRows.ToArray().Count(); i++)
                                        {
                                            List<ValueNamePair> lstvaluenamepair1 = new List<ValueNamePair>();

                                            ArrayList rowFields = gridRows.ToArray()[i] as ArrayList;
                                            // Rows with no fields are not added to the grid;
                                            // non-empty rows are added by reference, so the
                                            // iTransId pair appended below still shows up in the
                                            // grid.
                                            if (rowFields.ToArray().Count() > 0)
                                            {
                                                for (int j = 0; j < rowFields.ToArray().Count(); j++)
                                                {
                                                    Dictionary<string, object> nameValue = rowFields.ToArray()[j] as Dictionary<string, object>;
                                                    string cName = Helper.GetStringValue(Helper.GetDictionaryValue(nameValue, "Name"));
                                                    string cValue = Helper.GetStringValue(Helper.GetDictionaryValue(nameValue, "Value"));

                                                    lstvaluenamepair1.Add(new ValueNamePair() { Name = cName, Value = cValue });
                                                }
                                                lstvaluelistvaluenamepair.Add(lstvaluenamepair1);
                                            }
                                            // Every kept row ends with an iTransId pair. For an
                                            // existing record it is set to the record id,
                                            // overwriting any client value. For a new record a
                                            // missing pair is added with the string form of zero,
                                            // and a client-supplied one is kept.
                                            if (iIDValue > 0)
                                            {
                                                if (lstvaluenamepair1.Where(p => p.Name == "iTransId").Count() > 0)
                                                    lstvaluenamepair1.Where(p => p.Name == "iTransId").First().Value = Helper.GetStringValue(iIDValue);
                                                else
                                                    lstvaluenamepair1.Add(new ValueNamePair() { Name = "iTransId", Value = Helper.GetStringValue(iIDValue) });
                                            }
                                            else
                                            {
                                                if (lstvaluenamepair1.Where(p => p.Name == "iTransId").Count() <= 0)
                                                    lstvaluenamepair1.Add(new ValueNamePair() { Name = "iTransId", Value = Helper.GetStringValue(iIDValue) });
                                            }
                                        }
                                        // When editing, one delete of all rows in the grid's table
                                        // for this iTransId is queued per grid key, so the saved
                                        // rows replace the stored ones instead of adding to them;
                                        // each closure captures its own query text.
                                        if (iIDValue > 0)
                                        {
                                            string sTableNameNew = item.bodyPageViewFieldDS[0].sTableName;
                                            if (!string.IsNullOrEmpty(sTableNameNew))
                                            {
                                                string sErrorMsg = string.Empty;

                                                ICommonMethodsRepository ManagecommonMethods = Focus.HRMS.Infrastructure.Factory.GetObject<
                                                    ICommonMethodsRepository>("CommonMethodsRepository");

                                                string sDeleteQuery = string.Format("Delete from {0} where iTransId={1}", sTableNameNew, iIDValue);
                                                lstDeleteRows.Add(() => ManagecommonMethods.GetQueryExecute(sDeleteQuery, ref sErrorMsg));

                                            }
                                        }
                                    }
                                    // A key matched by two groups' table names would be added
                                    // twice; Add then throws, and the catch records it as a
                                    // validation error.
                                    keyValuePairs.Add(grid.Key, lstvaluelistvaluenamepair);
                                }
                            }
                        }

                        catch (Exception ex)
                        {
                            // Records the first body field's table name as the field. The try
                            // spans the whole group, so an error in one grid stops the remaining
                            // keys of that group.
                            lstApiValidation.Add(new ApiValidation() { Field = item.bodyPageViewFieldDS[0].sTableName, Error = ex.Message });
                        }

                    }

                    // The collected header fields, the body field list, any grid data and the
                    // screen and record ids are copied onto the model before validation.
                    FormBase formBase = (FormBase)objmodel;
                    formBase.lstHeaderExtraFieldsDS =
                            objRenderBase.lstHeaderExtraFieldsDS;
                    formBase.lstBodyExtraFieldsDS = lstBodyExtraFieldsDS;

                    if (keyValuePairs.Count > 0)
                        formBase.lstGridData = keyValuePairs;

                    formBase.ScreenId = iScreenId;
                    formBase.RecordId = iIDValue;
                    objmodel = formBase;
                }
            }

            // Receives the save result from getSave and is returned as status; stays 0 when
            // nothing is saved.
            int flag = 0;
            // Saving needs no conversion errors and a passing TryValidateModel. Only then do the
            // queued deletes run, right before getSave.
            if (lstApiValidation.Count <= 0)
            {
                FormBase objFrmBaseModel = (FormBase)objmodel;
                objFrmBaseModel.fileUploadDS = listfileUploadDS;

                objFrmBaseModel.IsValidate = true;
                objFrmBaseModel.iTransId = iIDValue;

                if (TryValidateModel(objFrmBaseModel))
                {
                    lstDeleteRows.ForEach(deleteRows => deleteRows());

                    flag = objRenderBase.getSave(objmodel);
                    rptResponse.count = 1;
                    // errors becomes null on success, so clients must treat a missing errors list
                    // as no errors.
                    rptResponse.errors = null;
                    rptResponse.status = flag;
                    rptResponse.records = 1;
                }
                else
                {

                    // Model validation failures come back as one newline-joined message, with
                    // status left at its default.
                    rptResponse.Message = this.ModelStateMessages();
                }
            }
            // Conversion errors set the message and list each bad field; when this holds, no
            // delete or save has run.
            if (lstApiValidation.Count > 0)
            {
                rptResponse.Message = " Record can not be processed";
                rptResponse.Validations = lstApiValidation;
            }


            return rptResponse;
        }

        /// <summary>
        /// Joins every ModelState error message across all keys with Environment.NewLine; returns
        /// an empty string when there are none.
        /// </summary>
        private string ModelStateMessages()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in this.ModelState.Values.SelectMany(p =>
            p.Errors).ToList())
            {
                if (sb.Length > 0)
                    sb.Append(Environment.NewLine);
                sb.Append(item.ErrorMessage);
            }
            return sb.ToString();
        }



        /// <summary>
        /// Builds the value for a generic model property from its JSON form. For List&lt;T&gt; it
        /// creates an empty list of the element type and adds one object per dictionary found. For
        /// other generic types it creates the property type and then replaces it with each object
        /// built, keeping the last. Input is walked as entries whose Value holds a collection of
        /// dictionaries, one per object. Field mapping repeats the scalar rules of SetDynamicData,
        /// with conversion errors appended to the caller's list; other exceptions are logged and
        /// the current objList is returned.
        /// </summary>
        private object GetGenericData(PropertyInfo objPropertyInfo, object
            genericData, ref List<ApiValidation> lstApiValidation)
        {
            Object objList = null;

            Type t = null;


            try
            {
                bool flag = false;
                dynamic objmodel = new ExpandoObject();

                PropertyInfo[] pi = objPropertyInfo.PropertyType.GetProperties();

                // Recognised by type name, so only List<T> takes the list path; other generic
                // types go to the else branch with flag false.
                if (objPropertyInfo.PropertyType.FullName.Contains("System.Collections.Generic.List"))
                {
                    if (pi != null && pi.Count() > 0)
                    {
                        Type type = typeof(List<>);

                        // The element type comes from the type of the third reflected public
                        // property of the list type, and the field loop then uses that element
                        // type's properties instead of the list's.
                        t = pi[2].PropertyType;
                        // Sealed element types are not instantiated; for them each object is built
                        // as an ExpandoObject instead.
                        if (!t.IsSealed)
                        {
                            objmodel = Activator.CreateInstance(t);
                        }
                        objList = Activator.CreateInstance(type.MakeGenericType(t));
                        pi = pi[2].PropertyType.GetProperties();


                        flag = true;

                    }
                }
                else
                {

                    objList = Activator.CreateInstance(objPropertyInfo.PropertyType);

                }


                // A null input leaves the empty list or fresh instance as the result.
                if ((dynamic)genericData != null)

                {
                    foreach (var item in (dynamic)genericData)
                    {
                        foreach (var pair in ((dynamic)item).Value)
                        {
                            // A new instance per dictionary keeps list entries distinct from one
                            // another.
                            if (!t.IsSealed & flag)
                            {
                                objmodel = Activator.CreateInstance(t);
                            }
                            else
                                objmodel = new ExpandoObject();

                            foreach (PropertyInfo objProperty in pi)
                            {


                                string sFieldName = string.Empty;
                                string sAttrFieldName = string.Empty;

                                // Group together all the JsonProperty attribute instances now                
                                foreach (var attr in
                                    objProperty.GetCustomAttributes(true))
                                {
                                    if (attr is JsonPropertyAttribute)
                                    {
                                        sAttrFieldName = (attr as
                                        JsonPropertyAttribute).PropertyName;
                                        if (sAttrFieldName.Length > 0) break;
                                    }
                                }



                                #region ValueNamePair Check Start

                                // The value is read under both the property name and the
                                // JsonProperty name. A non-empty value under the attribute name
                                // wins; otherwise the property name's value is used, which may be
                                // empty.
                                string strKey = Helper.GetStringValue(Helper.GetDictionaryValue((Dictionary<string, dynamic>)pair, objProperty.Name));
                                string strKey2 = Helper.GetStringValue(Helper.GetDictionaryValue((Dictionary<string, dynamic>)pair, sAttrFieldName));
                                string strvalue = string.Empty;
                                if (!string.IsNullOrEmpty(strKey2))
                                {
                                    sFieldName = sAttrFieldName;

                                    strvalue = strKey2;
                                }
                                else
                                {
                                    sFieldName = objProperty.Name;
                                    strvalue = strKey;
                                }




                                // A nested JSON array stringifies to its type name, which marks it
                                // for element-wise conversion; it is re-read under the property
                                // name only. Elements are unboxed as decimal and converted for
                                // double lists, as int for Int32 lists and as string for all other
                                // element types.
                                if (strvalue == "System.Collections.ArrayList")
                                {
                                    object result = null;
                                    ((Dictionary<string, dynamic>)pair).TryGetValue(objProperty.Name, out result);


                                    ArrayList list1 = new ArrayList();

                                    list1 = (ArrayList)result;


                                    if (objProperty.PropertyType.GenericTypeArguments[0].Name == "Double")
                                    {
                                        List<decimal> i = list1.Cast<decimal>().ToList();

                                        List<double> v1 = new List<double>();

                                        i.ForEach(a => v1.Add((double)a));


                                        objProperty.SetValue(objmodel, v1);
                                    }
                                    else if (objProperty.PropertyType.GenericTypeArguments[0].Name == "Int32")
                                    {
                                        List<int> i = list1.Cast<int>().ToList();


                                        objProperty.SetValue(objmodel,
                                                    Convert.ChangeType(i, objProperty.PropertyType));
                                    }

                                    else
                                    {
                                        List<String> i = list1.Cast<String>().ToList();


                                        objProperty.SetValue(objmodel,
                                                    Convert.ChangeType(i, objProperty.PropertyType));
                                    }

                                }


                                // Nested generic properties go to a recursive call that reports
                                // conversion errors into the same list.
                                if (objProperty.PropertyType.IsGenericType)
                                {
                                    GetGenericData(objProperty, strvalue, ref lstApiValidation);
                                }
                                else



                                if (!string.IsNullOrEmpty(Helper.GetStringValue(strvalue))
                                            && Helper.GetStringValue(strvalue).ToLower() !=
                                            "system.web.helpers.dynamicjsonobject".ToLower())
                                {
                                    // Same rules as top-level scalars: enums through Enum.Parse,
                                    // others through Convert.ChangeType from the string, with
                                    // failures recorded, not thrown.
                                    try
                                    {




                                        if (objProperty.PropertyType.IsEnum)
                                        {
                                            objProperty.SetValue(objmodel,
                                            Enum.Parse(objProperty.PropertyType,
                                        Helper.GetStringValue(strvalue)));
                                        }
                                        else
                                        {

                                            objProperty.SetValue(objmodel,
                                                Convert.ChangeType(strvalue, objProperty.PropertyType));
                                        }
                                    }

                                    catch (Exception ex)
                                    {
                                        ApiValidation apiValidation = new ApiValidation();
                                        apiValidation.Field = sFieldName;
                                        apiValidation.DataType =
                                        objProperty.PropertyType.Name;
                                        apiValidation.Error = ex.Message;
                                        apiValidation.Value =
                                        Helper.GetStringValue(strvalue);
                                        lstApiValidation.Add(apiValidation);
                                    }
                                }




                                #endregion
                            }

                            // List properties collect one object per dictionary; otherwise each
                            // new object replaces objList, so the last dictionary wins.
                            if (flag)
                                ((IList)objList).Add(objmodel);

                            else
                                objList = objmodel;

                        }
                    }
                }





            }
            catch (Exception ex)
            {
                // Structural errors are only logged; the caller receives the partial objList and
                // assigns it if non-null.
                Logger.Error(ex);
            }



            return objList;
        }


        /// <summary>
        /// Deletes one record through FormDesignModel. A positive return means success, giving
        /// status 1 and null records; otherwise the repository's error text becomes Message.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        public ResponseDS Delete(int ModuleType, int RecordId)
        {
            String sErrorMsg = string.Empty;
            Object objReturnResult = null;

            ResponseDS rptResponse = new ResponseDS();

            try
            {
                FormDesignModel formDesignModel = new FormDesignModel();
                if (formDesignModel.GetDeleteTransaction(ModuleType, RecordId, ref sErrorMsg) > 0)
                {
                    rptResponse.count = 1;
                    rptResponse.records = objReturnResult;
                    rptResponse.status = 1;
                }
                else
                {
                    rptResponse.Message = sErrorMsg;
                }
            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });

                Logger.Error(ex);
            }

            return rptResponse;
        }

        /// <summary>
        /// Works like Delete for a comma-separated list of ids; the repository's error text is
        /// copied into Message on success as well as on failure.
        /// </summary>
        [System.Web.Http.HttpPostAttribute]
        public ResponseDS DeleteAll(int ModuleType, string csvRecordIds)
        {
            String sErrorMsg = string.Empty;
            Object objReturnResult = null;

            ResponseDS rptResponse = new ResponseDS();

            try
            {
                FormDesignModel formDesignModel = new FormDesignModel();
                if (formDesignModel.GetDeleteTransactions(ModuleType, csvRecordIds, ref sErrorMsg) > 0)
                {
                    rptResponse.count = 1;
                    rptResponse.records = objReturnResult;
                    rptResponse.status = 1;
                    rptResponse.Message = sErrorMsg;
                }
                else
                {
                    rptResponse.Message = sErrorMsg;
                }
            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });

                Logger.Error(ex);
            }

            return rptResponse;
        }

        /// <summary>
        /// Invokes a method named by namespace, assembly, class and method through
        /// ApiCommon.GetMethodInvoke, passing csvParams as given, and returns its result.
        /// Exceptions are returned to the client without logging, and count is left unset.
        /// </summary>
        public ResponseDS GetMethodCall(string sNamespace, string sAssemblyName, string sClassName, string sMethodName, string csvParams = null)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {
                Object objReturnResult = ApiCommon.GetMethodInvoke(sNamespace, sAssemblyName, sClassName, sMethodName, csvParams);

                rptResponse.records = objReturnResult;
                rptResponse.status = 1;
            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });
            }

            return rptResponse;
        }


        /// <summary>
        /// Records an attendance punch with coordinates and address parts through the transaction
        /// service. The string employee id is converted with Helper.GetIntValue, and the service's
        /// return value becomes records. On failure records and status are 0 and only the exception
        /// message is logged.
        /// </summary>
        public ResponseDS GetAttendacnePosting(string sEmpId, long iDateTime, decimal Latitude = 0, decimal Longitude = 0, int iFlag = 0, int iGeofencId = 0,
                       string AdminArea = null, string SubAdminArea = null, string SubLocality = null, string Thoroughfare = null,
                string CountryName = null, string PostalCode = null, int iPunchType = 0, string sRemarks = null)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {
                IApi_TransactionService service = Focus.HRMS.Infrastructure.Factory.GetObject<Focus.HRMS.DS.Service.IApi_TransactionService>("Api_TransactionService");

                long lReturnValue = service.SetEmployeeMapPosition(Helper.GetIntValue(sEmpId), iDateTime, Latitude, Longitude, iFlag, iGeofencId, AdminArea, SubAdminArea, SubLocality, Thoroughfare, CountryName, PostalCode, iPunchType, sRemarks);


                rptResponse.records = lReturnValue;
                rptResponse.status = 1;
                rptResponse.Message = string.Empty;
            }
            catch (Exception ex)
            {
                rptResponse.records = 0;
                rptResponse.status = 0;
                rptResponse.Message = ex.Message;
                Logger.Error("Exception : " + ex.Message);
            }

            return rptResponse;
        }


        /// <summary>
        /// Returns one preference value for a category and field; failures give status 0 with the
        /// message and are not logged.
        /// </summary>
        public ResponseDS GetPreferenceValue(int iCategoryId, int iFieldId)
        {
            ResponseDS rptResponse = new ResponseDS();

            try
            {
                object iReturnValue = Helper.GetPreferenceValue(iCategoryId, iFieldId);
                rptResponse.records = iReturnValue;
                rptResponse.status = 1;
                rptResponse.Message = string.Empty;
            }
            catch (Exception ex)
            {
                rptResponse.records = 0;
                rptResponse.status = 0;
                rptResponse.Message = ex.Message;
            }

            return rptResponse;
        }

        /// <summary>
        /// Looks up the screen type for a menu or module through MenuModel; both ids default to 0.
        /// </summary>
        public ResponseDS GetScreenType(int iMenuId = 0, int iModuleId = 0)
        {
            var rptResponse = new ResponseDS();

            try
            {
                MenuModel menuModel = new MenuModel();
                rptResponse.count = 1;
                rptResponse.records = menuModel.GetScreenType(iMenuId, iModuleId);
                rptResponse.status = 1;
            }
            catch (Exception ex)
            {
                rptResponse.errors.Add(new ErrorDS() { message = ex.Message });
                Logger.Error(ex);
            }

            return rptResponse;
        }

        /// <summary>
        /// When no report id is given but a menu id is, the menu's iModuleId from cPay_Menus is
        /// used as the report id. The report is then rendered with year 0; null is returned if
        /// anything throws.
        /// </summary>
        public byte[] GetReportByteArray(int iEmpId, long PayDate, int iReportId, string CompanyName, int iMenuId)
        {
            byte[] PayrollArray = null;


            try
            {
                if (iReportId <= 0 && iMenuId > 0)
                {
                    string sSQL = string.Format("select iModuleId from cPay_Menus where iMenuId={0}", iMenuId);
                    string sErr = string.Empty;
                    iReportId = Helper.GetIntValue(Focus.HRMS.Infrastructure.Factory.GetObject<ICommonMethodsRepository>(
                            "CommonMethodsRepository").GetSqlSingleValueResult(sSQL, ref sErr));
                }





                DynamicScreenModel dynamicScreenModel = new DynamicScreenModel();
                PayrollArray = dynamicScreenModel.GetReportByteArray(iEmpId, PayDate, iReportId, CompanyName, 0);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }


            return PayrollArray;
        }

        /// <summary>
        /// NonAction keeps Web API from routing requests to it. Runs the given SQL and returns the
        /// rows as a list of dictionaries.
        /// </summary>
        [System.Web.Http.NonAction]
        public ResponseDS GetSQLQueryRowsValueList(string sSQL)
        {
            ResponseDS rptResponse = new ResponseDS();
            string sErr = string.Empty;
            // Resolved outside the try, so a factory failure reaches the caller instead of
            // becoming an error entry.
            ICommonMethodsRepository commonMethodsRepository =
                Focus.HRMS.Infrastructure.Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");

            try
            {

                rptResponse.count = 1;
                rptResponse.records = (List<Dictionary<string, object>>)commonMethodsRepository.
                    ExecuteToDictionary(sSQL, ref sErr);
                rptResponse.status = 1;
            }
            catch (Exception ex)
            {
                // The error entry carries the repository's error text from sErr, not the exception
                // message.
                rptResponse.errors.Add(new ErrorDS() { message = sErr });

                Logger.Error(ex);
            }

            return rptResponse;
        }
    }
}

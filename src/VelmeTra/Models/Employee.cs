/*
 * Answers a Dialogflow webhook question about employees or organisation masters by turning the
 * intent's entities into a Cube.js query and forwarding it to the HCM server. EmployeeDetails
 * reads the entity values and chooses count measures when the phrase is "are there" and name
 * dimensions when the command is "display". ApplyFilterMethod then appends filters, dimensions and
 * time dimensions for each requested refinement, after which date ranges are added and unset query
 * arrays are replaced with empty ones. The encoded query goes into the first data row of an
 * AIResult posted through ExecuteMethod. The query is not run here, and the reply text to
 * Dialogflow is fixed.
 */
using Focus.HRMS.DS;
using Google.Apis.Dialogflow.v2.Data;
using HrmsApi.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelmeTra.Models
{
    public class Employee
    {
        /// <summary>
        /// obj.QueryResult, its Intent and Parameters, and obj.Session must all be set, because a
        /// missing one throws before any query is built.
        /// </summary>
        public GoogleCloudDialogflowV2WebhookResponse EmployeeDetails(GoogleCloudDialogflowV2WebhookRequest obj)
        {
            string coID = WebConfig.CoID;
            // Indexing the second character throws when WebConfig.CoID is null or shorter than two
            // characters, so such a configuration fails the request at once.
            _ = coID[1];
            String sError = string.Empty;
            string strResponse = String.Empty;
            string strNoResult = string.Empty;
            string intentDisplayName = obj.QueryResult.Intent.DisplayName;

            AIResult result = new AIResult();// convert into HCM return datatype
            // Fifty empty row slots are allocated, but only the first is filled below and the rest
            // stay null.
            int row = 50;
            result.DataRows = new object[row][];
            result.Question = obj.QueryResult.QueryText;
            result.SessionId = obj.Session.ToString();
            result.Followup = false;
            
            // Copying into a case-insensitive dictionary lets entity names match whatever case the
            // agent used. Two parameters whose names differ only by case make this constructor
            // throw ArgumentException.
            var parameter = new Dictionary<string, object>(obj.QueryResult.Parameters, StringComparer.InvariantCultureIgnoreCase);
            string displayValue = FCommon.ExtractEntity(parameter, "DisplayValue");
            string departmentValue = FCommon.ExtractEntity(parameter, "Department");
            string designationValue = FCommon.ExtractEntity(parameter, "Designation");
            string positionValue = FCommon.ExtractEntity(parameter, "Position");
            string reportingToValue = FCommon.ExtractEntity(parameter, "Employee");
            string fieldValue = FCommon.ExtractEntity(parameter, "tagnames");
            string groupByValue = FCommon.ExtractEntity(parameter, "groupby");
            string thresholdValue = FCommon.ExtractEntity(parameter, "threshold");
            List<string> filterByValue = FCommon.ExtractEntityList(parameter, "filterby");
            string docAction = FCommon.ExtractEntity(parameter, "command");
            string dateRange = FCommon.ExtractEntity(parameter, "dateRange");
            Dictionary<string, string> dateKeyValue = FCommon.ExtractEntityKeyValue(parameter, "date-period");
            Dictionary<string, string> duration = FCommon.ExtractEntityKeyValue(parameter, "duration");

            Cubejs QueryJSON = new Cubejs();
            List<TimeDimension> timeDimensionList = new List<TimeDimension>();
            List<filter> filterList = new List<filter>();
            List<string> dimensionList = new List<string>();
            string value = string.Empty;

            // For count questions, each fieldValue selects one master's count measure, and only
            // employee counts take the status filter and the user's refinements. An unmatched
            // fieldValue leaves measures unset.
            if (displayValue == "are there")
            {
                if (fieldValue == "employee")
                {
                    QueryJSON.measures = new string[] { "MuPay_Employee.count" };
                    filterList.Add(new filter { dimension = string.Format("MPay_Employee.iStatus"), Operator = "lt", values = new string[] { "5" } });
                    value = ApplyFilterMethod(departmentValue, designationValue, positionValue, reportingToValue,
                                thresholdValue, duration, filterByValue, dateKeyValue, ref filterList, ref dimensionList, ref timeDimensionList, value);
                    QueryJSON.filters = filterList.ToArray();
                }
                else if (fieldValue == "department")
                {
                    QueryJSON.measures = new string[] { "MCore_Department.count" };
                }
                else if (fieldValue == "designation")
                {
                    QueryJSON.measures = new string[] { "MPay_Designation.count" };
                }
                else if (fieldValue == "position")
                {
                    QueryJSON.measures = new string[] { "MPay_Position.count" };
                }
                else if (fieldValue == "country")
                {
                    QueryJSON.measures = new string[] { "MCore_Country.count" };
                }
                else if (fieldValue == "nationality")
                {
                    QueryJSON.measures = new string[] { "MPay_Nationality.count" };
                }
            }

            // For listing questions, employees are listed by name with the status filter, and
            // ApplyFilterMethod is told to add each refined column as a dimension too. For the
            // other masters, the name is listed with its count. This block and the one above write
            // to the same lists, so when both conditions hold their entries accumulate.
            if (docAction == "display")
            {
                if (fieldValue == "employee")
                {
                    dimensionList.Add("MPay_Employee.sName");
                    filterList.Add(new filter { dimension = string.Format("MPay_Employee.iStatus"), Operator = "lt", values = new string[] { "5" } });
                    value = ApplyFilterMethod(departmentValue, designationValue, positionValue, reportingToValue,
                                thresholdValue, duration, filterByValue, dateKeyValue, ref filterList, ref dimensionList, ref timeDimensionList, value, true);
                    QueryJSON.filters = filterList.ToArray();
                }
                else if (fieldValue == "department")
                {
                    QueryJSON.measures = new string[] { "MCore_Department.count" };
                    dimensionList.Add("MCore_Department.sName");
                }
                else if (fieldValue == "designation")
                {
                    QueryJSON.measures = new string[] { "MPay_Designation.count" };
                    dimensionList.Add("MPay_Designation.sName");
                }
                else if (fieldValue == "position")
                {
                    QueryJSON.measures = new string[] { "MPay_Position.count" };
                    dimensionList.Add("MPay_Position.sName");
                }
                else if (fieldValue == "country")
                {
                    QueryJSON.measures = new string[] { "MCore_Country.count" };
                    dimensionList.Add("MCore_Country.sName");
                }
                else if (fieldValue == "nationality")
                {
                    QueryJSON.measures = new string[] { "MPay_Nationality.count" };
                    dimensionList.Add("MPay_Nationality.sName");
                }
                // Set even when no fieldValue matched, in which case it is an empty array.
                QueryJSON.dimensions = dimensionList.ToArray();
            }

            // A free-text dateRange entity is added as a time dimension without a column.
            if (!string.IsNullOrEmpty(dateRange))
            {
                timeDimensionList.Add(new TimeDimension { dateRange = dateRange });
                QueryJSON.timeDimensions = timeDimensionList.ToArray();
            }

            if (dateKeyValue.Count() > 0)
            {
                string fromDate = string.Empty;
                string toDate = string.Empty;
                if (dateKeyValue.ContainsKey("startDate"))
                {
                    // Keeps the part before 'T', so yyyy-MM-ddThh:mm:ss becomes yyyy-MM-dd. A
                    // value without 'T' makes Substring(0, -1) throw ArgumentOutOfRangeException,
                    // and a missing key leaves that end of the range empty.
                    fromDate = dateKeyValue["startDate"].Substring(0, dateKeyValue["startDate"].IndexOf('T'));
                }
                if (dateKeyValue.ContainsKey("endDate"))
                {
                    toDate = dateKeyValue["endDate"].Substring(0, dateKeyValue["endDate"].IndexOf('T'));
                }
                // The period applies to the first date column that a filter added (joining, passport or visa
                // expiry), else to the joining date.
                timeDimensionList.Add(new TimeDimension { dateRange = new[] { fromDate, toDate }, dimension = dimensionList.FirstOrDefault(d => d.Contains(".d")) ?? "MuPay_Employee.dDateofJoining" });
                QueryJSON.timeDimensions = timeDimensionList.ToArray();
            }
          
            // Reassigns from the full list so that time dimensions ApplyFilterMethod added for
            // experience reach the query even when neither date branch ran. The list is never
            // null, so this always yields an array.
            QueryJSON.timeDimensions = timeDimensionList == null ? null : timeDimensionList.ToArray();
            // Unset members are replaced with empty arrays so the serialized query carries []
            // rather than null for measures, dimensions, filters and time dimensions.
            if(QueryJSON.measures == null)
            {
                QueryJSON.measures = new string[] { };
            }
            if (QueryJSON.dimensions == null)
            {
                QueryJSON.dimensions = new string[] { };
            }
            if (QueryJSON.filters == null)
            {
                QueryJSON.filters = new filter[] { };
            }
            if (QueryJSON.timeDimensions == null)
            {
                QueryJSON.timeDimensions = new TimeDimension[] { };
            }
            strResponse = "CubeJs Query";

            // Only the first of three columns is filled, and it holds the URL-encoded query text.
            result.DataRows[0] = new object[3];
            result.DataRows[0][0] = AIResult.GetCubeJsQuery(QueryJSON);

            strNoResult = strNoResult + strResponse + "  \n";
            // The server's reply and sError are discarded, so the webhook answer does not reflect
            // whether the post succeeded.
            AIResult.ExecuteMethod(WebConfig.FocusServer, result, ref sError);
            // strNoResult always holds "CubeJs Query" plus a line break at this point, so the "No
            // result" text is never chosen.
            return new GoogleCloudDialogflowV2WebhookResponse() { FulfillmentText = strNoResult == "" ? "No result" : strNoResult, Source = "Focus" };

        }

        /// <summary>
        /// Walks the filterby entries in order and, for each recognised keyword, appends to the
        /// shared lists. Unknown keywords are ignored, and a repeated keyword is applied again.
        /// Department, designation and position add an equals filter on the value Helper returns
        /// for their entity, and reporting to adds an equals filter on iReportingTo. Experience
        /// adds a joining-date filter and range, while DOJ, passport expire and visa expire add
        /// only date dimensions. Returns the last value assigned, or the incoming value when no
        /// branch set one.
        /// </summary>
        private static string ApplyFilterMethod(string Department, string Designation, string Position, string Employee,
                                                string threshold, Dictionary<string, string> duration, List<string> filterby,
                                                Dictionary<string, string> datePeriod, ref List<filter> filterList, ref List<string> dimensionList,
                                                ref List<TimeDimension> timeDimensionList, string value, bool bAddFilterDimention = false)
        {
            foreach (var refineSearchType in filterby)
            {
                switch (refineSearchType)
                {
                    case "department":
                        value = Focus.HRMS.DS.Helper.GetDecodedItemValuefromAlphabets(Department, WebConfig.CoID);
                        Focus.HRMS.Infrastructure.Factory.GetObject<Focus.HRMS.DS.Repository.ICommonMethodsRepository>("CommonMethodsRepository");
                        filterList.Add(new filter { dimension = string.Format("VmCore_Department.sName"), Operator = "equals", values = new string[] { value } });
                        if (bAddFilterDimention)
                        {
                            dimensionList.Add("VmCore_Department.sName");
                        }
                        break;
                    case "designation":
                        value = Focus.HRMS.DS.Helper.GetDecodedItemValuefromAlphabets(Designation, WebConfig.CoID);
                        filterList.Add(new filter { dimension = string.Format("VmPay_Designation.sName"), Operator = "equals", values = new string[] { value } });
                        if (bAddFilterDimention)
                        {
                            dimensionList.Add("VmPay_Designation.sName");
                        }
                        break;
                    case "position":
                        value = Focus.HRMS.DS.Helper.GetDecodedItemValuefromAlphabets(Position, WebConfig.CoID);
                        filterList.Add(new filter { dimension = string.Format("VmPay_Position.sName"), Operator = "equals", values = new string[] { value } });
                        if (bAddFilterDimention)
                        {
                            dimensionList.Add("VmPay_Position.sName");
                        }
                        break;
                    case "reporting to":
                        if (!string.IsNullOrEmpty(Employee))
                        {
                            // Drops the company code and its underscore from the front of the employee
                            // entity; a value without them is the id itself. Without an employee there is
                            // no reporting-to filter.
                            value = Employee.Substring(Employee.IndexOf('_') + 1);
                            // For example, "C1_42" gives "42", and "42" also gives "42" because
                            // IndexOf returns -1 and the substring starts at 0.
                            filterList.Add(new filter { dimension = string.Format("MuPay_Employee.iReportingTo"), Operator = "equals", values = new string[] { value } });
                        }
                        // In listings the reporting-to name dimension is added even when no
                        // employee entity was given.
                        if (bAddFilterDimention)
                        {
                            dimensionList.Add("VmPay_Employee.iReportingToName");
                        }
                        break;
                    case "experience":
                        // Without a duration entity, this refinement adds nothing.
                        if (duration.Count() > 0)
                        {
                            string sValue = string.Empty;
                            string sUnit = string.Empty;
                            string stringOperator = string.Empty;

                            if (duration.Count() > 0)
                            {
                                if (duration.ContainsKey("amount"))
                                {
                                    sValue = duration["amount"];
                                }
                                if (duration.ContainsKey("unit"))
                                {
                                    sUnit = duration["unit"];
                                }
                                switch (threshold)
                                {
                                    case "less than":
                                        stringOperator = "lte";
                                        break;
                                    case "greater than":
                                        stringOperator = "gte";
                                        break;
                                    default:
                                        stringOperator = "set";
                                        break;
                                }
                                // For example, amount 3, unit year and threshold "greater than"
                                // give a gte filter with value 3 on dDateofJoining and the range
                                // "from 3 year ago to now". Any threshold other than the two
                                // phrases maps to "set".
                                filterList.Add(new filter { dimension = string.Format("MuPay_Employee.dDateofJoining"), Operator = stringOperator, values = new string[] { sValue } });

                                timeDimensionList.Add(new TimeDimension { dateRange = string.Format("from {0} {1} ago to now", sValue, sUnit), dimension = "MuPay_Employee.dDateofJoining" });
                            }

                        }
                        break;
                    // These date columns are added as dimensions whether or not
                    // bAddFilterDimention is set, so they appear in count queries too.
                    case "DOJ":
                        dimensionList.Add("MuPay_Employee.dDateofJoining");
                        break;
                    case "passport expire":
                        dimensionList.Add("MuPay_Employee_PersonalInformation.dPassportExpiryDt");
                        break;
                    case "visa expire":
                        dimensionList.Add("MuPay_Employee_PersonalInformation.dVisaEndDate");
                        break;
                }
            }
            return value;
        }
    }
}

/*
 * Builds the column layout for an employee information report as two lists, display columns (id,
 * caption, data type) and field bindings, where every step adds one entry to each list under the
 * same id. GetEmpMasterData asks GetEmployeeReportsInfo for report 30 and then copies each
 * column's Tag into ExtraInfo. GetEmployeeReportsInfo loads information columns, filter columns
 * and components through Factory. It then appends columns in fixed id ranges: 201 upward for
 * information columns, 4001 to 11000 for component-derived columns, 7001 to 7008 for fixed fields
 * and -5 for TagName. An optional id list trims both lists the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using Focus.AccountMgmt.BL;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using Focus.Security.BL;
using Focus.Web.Mvc.Session;
using Focus.Security.DataStructs;
using Focus.Common.DataStructs;


namespace HrmsApi.Controllers
{
    public class EmpMasterDataController : BaseController
    {
        [HttpGet]
        public ReportInfoDS GetEmpMasterData()
        {
            // Report id 30 is the only id the builder fills, and with no layout fields nothing is
            // removed, so this returns every column.
            ReportInfoDS ds = GetEmployeeReportsInfo(30);
            // ToString is called on every column's Tag, so each column must reach this line with a
            // non-null Tag.
            ds.lstColumns.ForEach(p => p.ExtraInfo = p.Tag.ToString());
            return ds;
        }

        /// <summary>
        /// For any report id other than 30 nothing is added, and the result is a fresh
        /// ReportInfoDS. lstLayoutFields is bound from the query string under that same name, and
        /// when given it limits which ids survive.
        /// </summary>
        public ReportInfoDS GetEmployeeReportsInfo(int iPayReportId, [FromUri(Name = "lstLayoutFields")] List<int> lstLayoutFields = null, bool bIsSummary = false)
        {
            ReportInfoDS returnDS = new ReportInfoDS();
            ICommonMethodsRepository payRepository = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository");
            IEmployeeRepository _repEmployeeProfile = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            string sPath = string.Empty;
            string sClientFolder = string.Empty;
            string sMsg = string.Empty;
            if (iPayReportId == 30)
            {
                returnDS.sHeader = "EmployeeInformation";
                List<IdNamePair> lstInfoCols = _repEmployeeProfile.LoadEmployeeInformationColumns(0, true);
                // All components are fetched once and then split by iType below, so each group
                // keeps the order that FindAll returned.
                List<ComponentsDS> lstUDF = Factory.GetObject<IComponentsRepository>("ComponentsRepository").FindAll(ref sMsg).ToList();
                List<ComponentsDS> lstDDFans = lstUDF.FindAll(p => p.iType == 2);
                List<ComponentsDS> lstPrdPlan = lstUDF.FindAll(p => p.iType == 3);
                List<ComponentsDS> lstEventmenu = lstUDF.FindAll(p => p.iType == 4);
                List<ComponentsDS> lstLeaveType = lstUDF.FindAll(p => p.iType == 5);
                List<ComponentsDS> lstCustomerOrders = lstUDF.FindAll(p => p.iType == 1);
                // This list is read with the same index j as lstInfoCols, so it must have at least
                // as many entries, in matching order, or the loop throws.
                List<IdNamePair> lstInfoFilterCols = Factory.GetObject<EmployeeRepository>("EmployeeRepository").EmployeeInformationFilterCols();
                // Ids run from 201 and go up by one per information column, so three columns get
                // 201, 202 and 203.
                int i = 201;
                for (int j = 0; j < lstInfoCols.Count; j++)
                {
                    // The column's ID picks the data type: 0 Text, 1 Combo, 2 MultiSelect, 4 Date,
                    // 6 DateCalendar, 8 Currency, 9 Decimal, 12 Numeric, 14 Time, and anything
                    // else falls back to Text.
                    if (lstInfoCols[j].ID == 0)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Text));
                        // Every branch builds the same binding: the info column's Tag as the field
                        // name, the filter column's ExtraInfo, and the filter column's Name
                        // converted by Helper.GetIntValue.
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (1 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Combo));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (4 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Date));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (6 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.DateCalendar));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (9 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Decimal));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (12 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Numeric));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (14 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Time));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (8 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Currency));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else if (2 == lstInfoCols[j].ID)
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.MultiSelect));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    else
                    {
                        returnDS.lstColumns.Add(new IdNamePair(i, lstInfoCols[j].Name, MasterDataType.Text));
                        returnDS.lstColumnsNames.Add(new IdNamePair(i, lstInfoCols[j].Tag.ToString(), lstInfoFilterCols[j].ExtraInfo, Helper.GetIntValue(lstInfoFilterCols[j].Name)));
                    }
                    // The id advances on every pass whatever branch ran, so ids stay aligned with
                    // positions in lstInfoCols.
                    i++;
                }

                // One column per type-2 component from 4001. The field name uses j, the position
                // in the filtered list, so the second such component gets id 4002 and field
                // fE1_Act.
                int m = 4001;
                for (int j = 0; j < lstDDFans.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(m, lstDDFans[j].sName, MasterDataType.DateCalendar));    //Active
                    returnDS.lstColumnsNames.Add(new IdNamePair(m, string.Format("fE{0}_Act", j), string.Empty, MasterDataType.DateCalendar));
                    m++;
                }

                // Same pattern for type-3 components from 5001, bound to fD{j}_Act.
                int n = 5001;
                for (int j = 0; j < lstPrdPlan.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(n, lstPrdPlan[j].sName, MasterDataType.DateCalendar));  //Active
                    returnDS.lstColumnsNames.Add(new IdNamePair(n, string.Format("fD{0}_Act", j), string.Empty, MasterDataType.DateCalendar));
                    n++;
                }

                int o = 6001;
                // Type-5 components get ids from 6001 and fields fLV{j}. Ids stay clear of the
                // 7001 block only while this group has fewer than 1000 members.
                for (int j = 0; j < lstLeaveType.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(o, lstLeaveType[j].sName, MasterDataType.DateCalendar));
                    returnDS.lstColumnsNames.Add(new IdNamePair(o, string.Format("fLV{0}", j), string.Empty, MasterDataType.DateCalendar));
                    o++;
                }
                // Fixed columns take ids 7001 to 7008. Unlike the loops, their captions are
                // constant keys rather than component names.
                returnDS.lstColumns.Add(new IdNamePair(7001, "PersonalTickets", MasterDataType.DateCalendar));
                returnDS.lstColumnsNames.Add(new IdNamePair(7001, "fPersonalTickets", 0));
                returnDS.lstColumns.Add(new IdNamePair(7002, "DependentMembers", MasterDataType.DateCalendar));
                returnDS.lstColumnsNames.Add(new IdNamePair(7002, "fFamilyTicketsAmount", 0));
                returnDS.lstColumns.Add(new IdNamePair(7003, "DependentTickets", MasterDataType.DateCalendar));
                returnDS.lstColumnsNames.Add(new IdNamePair(7003, "fFamilyTickets", 0));
                returnDS.lstColumns.Add(new IdNamePair(7004, "SelectionType", MasterDataType.Combo));
                returnDS.lstColumnsNames.Add(new IdNamePair(7004, "SelectionType", 0));
                // Ids 7005 and 7006 both bind the PayGroupId field, one as a combo and one as a
                // text column.
                returnDS.lstColumns.Add(new IdNamePair(7005, "PayGroupId", MasterDataType.Combo));
                returnDS.lstColumnsNames.Add(new IdNamePair(7005, "PayGroupId", 301863));
                returnDS.lstColumns.Add(new IdNamePair(7006, "PayGroupName", MasterDataType.Text));
                returnDS.lstColumnsNames.Add(new IdNamePair(7006, "PayGroupId", 301863));
                returnDS.lstColumns.Add(new IdNamePair(7007, "ModifiedDate", MasterDataType.Date));
                returnDS.lstColumnsNames.Add(new IdNamePair(7007, "ModifiedDate", MasterDataType.Date));
                returnDS.lstColumns.Add(new IdNamePair(7008, "UserName", MasterDataType.Text));
                returnDS.lstColumnsNames.Add(new IdNamePair(7008, "UserName", MasterDataType.Text));

                // Leave types appear a second time from 8001 with a " BF" suffix. Because j
                // matches the 6001 loop, fLV0 and fLVBf0 belong to the same leave type.
                int p1 = 8001;
                for (int j = 0; j < lstLeaveType.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(p1, lstLeaveType[j].sName + " BF", MasterDataType.DateCalendar));
                    returnDS.lstColumnsNames.Add(new IdNamePair(p1, string.Format("fLVBf{0}", j), string.Empty, MasterDataType.DateCalendar));
                    p1++;
                }
                // Type-4 components get one text column each from 9001, bound to fLN{j}_Account.
                int q = 9001;
                for (int j = 0; j < lstEventmenu.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(q, lstEventmenu[j].sName + "_Account", MasterDataType.Text));
                    returnDS.lstColumnsNames.Add(new IdNamePair(q, string.Format("fLN{0}_Account", j), string.Empty, MasterDataType.Text));
                    q++;
                }
                // Each type-2 component takes two ids, currency at cq and account at cq+1, so j=0
                // gives 10000 and 10001 and j=1 gives 10002 and 10003.
                int cq = 10000;
                for (int j = 0; j < lstDDFans.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(cq, lstDDFans[j].sName + "_Currency", MasterDataType.Text));
                    returnDS.lstColumnsNames.Add(new IdNamePair(cq, string.Format("fE{0}_Currency", j), string.Empty, MasterDataType.Text));
                    returnDS.lstColumns.Add(new IdNamePair(cq + 1, lstDDFans[j].sName + "_Account", MasterDataType.Text));
                    returnDS.lstColumnsNames.Add(new IdNamePair(cq + 1, string.Format("fE{0}_Account", j), string.Empty, MasterDataType.Text));
                    cq = cq + 2;
                }
                // Type-3 components follow the same two-id step from 11000, bound to
                // fD{j}_Currency and fD{j}_Account.
                int dq = 11000;
                for (int j = 0; j < lstPrdPlan.Count; j++)
                {
                    returnDS.lstColumns.Add(new IdNamePair(dq, lstPrdPlan[j].sName + "_Currency", MasterDataType.Text));
                    returnDS.lstColumnsNames.Add(new IdNamePair(dq, string.Format("fD{0}_Currency", j), string.Empty, MasterDataType.Text));
                    returnDS.lstColumns.Add(new IdNamePair(dq + 1, lstPrdPlan[j].sName + "_Account", MasterDataType.Text));
                    returnDS.lstColumnsNames.Add(new IdNamePair(dq + 1, string.Format("fD{0}_Account", j), string.Empty, MasterDataType.Text));
                    dq += 2;
                }
                // TagName uses id -5, which the trim below always keeps.
                returnDS.lstColumns.Add(new IdNamePair(-5, "TagName", MasterDataType.Text));
                returnDS.lstColumnsNames.Add(new IdNamePair(-5, "TagName", string.Empty, 0));
            }

            // A null list keeps every column. An empty list removes all but ids 0 and -5, so only
            // TagName survives from what is built above.
            if (lstLayoutFields != null)
            {
                // Both lists use the same predicate, so columns and bindings remain paired by id
                // after removal.
                returnDS.lstColumns.RemoveAll(a => (!lstLayoutFields.Any(b => b == a.ID) && a.ID != 0 && a.ID != -5));
                returnDS.lstColumnsNames.RemoveAll(a => (!lstLayoutFields.Any(b => b == a.ID) && a.ID != 0 && a.ID != -5));
            }
            // For report 30 the two lists come back in matching order, with the order of appends
            // setting the order the caller sees.
            return returnDS;
        }
    }
}

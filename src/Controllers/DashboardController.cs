/*
 * Builds the mobile dashboard for the logged-in user. It resolves the user id, picks that user's
 * default dashboard, loads each configured dashlet's data through DashBoardEngine, and flattens
 * every dashlet into an MDashBoard of x/y pairs. These steps run in that order inside one try
 * block. A failure at any step leaves the response without records and with the exception message
 * in its errors.
 */
using Focus.DashBoard.BL;
using Focus.DashBoard.DataStructs;
using System;
using System.Collections.Generic;
using System.Linq;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class DashboardController : BaseController
    {
        public ResponseDS Get()
        {
            int iCompanyID = Helper.GetCompanyID;

            IEmployeeRepository objRep = Factory.GetObject<IEmployeeRepository>("EmployeeRepository");
            // The user id is looked up from the login employee's role. A result of 0 means no user
            // was found for that role, and the id is then taken from the login employee directly.
            int iLoginRoleId = objRep.GetEmployeeRole(Helper.LoginEmpId);
            int iLoginUserId = objRep.GetUserIdFromRoleId(iLoginRoleId, 0);

            if (iLoginUserId == 0)
            {
                iLoginUserId = Helper.GetLoginUserId(Helper.LoginEmpId);
            }

            MobileDashboard records = new MobileDashboard();
            records.DashletInfolist = new List<MDashBoard>();
            ResponseDS objApiDS = new ResponseDS();
            List<DashletInfo> lstDashLetInfo = new List<DashletInfo>();
            string oError = string.Empty;

            DashboardInfo[] objDashboard = null;
            DashBoard dashBoard = new DashBoard(iCompanyID);
            try
            {
                objDashboard = dashBoard.GetAllDashBoard(iLoginUserId, true);
                int DashboardId = 0;
                if (objDashboard != null)
                {
                    var defaultDashboard = objDashboard.Where(a => a.bSetAsDefault == true);
                    if (defaultDashboard != null)
                    {
                        // If no dashboard is flagged as default, the first one is flagged in
                        // memory so the loop below selects it. With a null or empty list,
                        // DashboardId stays 0.
                        if (defaultDashboard.Count() == 0)
                        {
                            if (objDashboard.Length > 0)
                            {
                                objDashboard[0].bSetAsDefault = true;
                            }
                        }
                    }
                    if (objDashboard != null && objDashboard.Count() > 0)
                    {
                        // The first dashboard flagged as default wins, and any later flagged ones
                        // are ignored.
                        foreach (DashboardInfo objDash in objDashboard)
                        {
                            if (objDash.bSetAsDefault == true)
                            {
                                DashboardId = objDash.DashBoardId;
                                break;
                            }
                        }
                    }
                }
                DashBoardCustomization[] arrObj = dashBoard.GetDashBoardCustomization(DashboardId, ref oError, iLoginUserId);
                if (arrObj != null)
                {
                    // With no customizations, a single placeholder entry is built with DashBoardId
                    // -1 and the dashboard's name, so the dashlet loop still runs once. Its
                    // DashletId is left unset.
                    if (arrObj.Length == 0)
                    {
                        DashBoardDef ddDef = new DashBoardDef();
                        ddDef = dashBoard.GetDashBoard(DashboardId, iLoginUserId, false);
                        arrObj = new DashBoardCustomization[1];
                        arrObj[0] = new DashBoardCustomization {DashBoardId = -1, DashBoardName = ddDef.Name};
                    }
                }
                else
                {
                    // This builds the same placeholder as for an empty result and is used when the
                    // lookup returns null.
                    DashBoardDef ddDef = new DashBoardDef();
                    ddDef = dashBoard.GetDashBoard(DashboardId, iLoginUserId, false);
                    arrObj = new DashBoardCustomization[1];
                    arrObj[0] = new DashBoardCustomization {DashBoardId = -1, DashBoardName = ddDef.Name};
                }

                DashBoardEngine dashBoardEngine = new DashBoardEngine(iCompanyID);
                if (arrObj != null && arrObj.Count() > 0)
                {
                    foreach (DashBoardCustomization objDash in arrObj)
                    {
                        Dashlets objDashlet = dashBoard.GetDashletDetail(objDash.DashletId, 0);

                        // Dashlets whose detail cannot be found are skipped, so the list may hold
                        // fewer entries than there are customizations.
                        if (objDashlet != null)
                        {
                            // GetDashletData receives the dashlet detail by ref, and its result is
                            // cast to DashletInfo.
                            DashletInfo objdash = (DashletInfo)dashBoardEngine.GetDashletData(objDashlet.ModuleId, objDash.DashletId, ref objDashlet, iLoginUserId);
                            lstDashLetInfo.Add(objdash);
                        }
                    }
                }

                if (lstDashLetInfo != null && lstDashLetInfo.Count() > 0)
                {
                    foreach (DashletInfo dashlet in lstDashLetInfo)
                    {
                        MDashBoard record = new MDashBoard();
                        record.iDashBoardType = (int)dashlet.DashletType;

                        // The record's name is the first y-axis series name, or an empty string
                        // when there is none.
                        if (dashlet.yAxisSeriesName != null && dashlet.yAxisSeriesName.Count > 0)
                        {
                            record.sDashBoardName = dashlet.yAxisSeriesName[0].ToString();
                        }
                        else
                        {
                            record.sDashBoardName = "";
                        }

                        record.xyAxisDictionary = new List<xyAxisDictionary>();

                        if (dashlet.lstDashletData != null && dashlet.lstDashletData.Count > 0)
                        {
                            // Each data point keeps its x value and only its first y value, and a
                            // point with no y values gets "0". For example, x "Jan" with y values
                            // ["12","5"] becomes (Jan, 12), and x "Feb" with none becomes (Feb,
                            // 0).
                            foreach (DashletData item in dashlet.lstDashletData)
                            {
                                if (item.yAxis != null && item.yAxis.Count > 0)
                                {
                                    record.xyAxisDictionary.Add(new xyAxisDictionary {XAxisValue = item.xAxis, YAxisValue = item.yAxis[0]});
                                }
                                else
                                {
                                    record.xyAxisDictionary.Add(new xyAxisDictionary {XAxisValue = item.xAxis, YAxisValue = "0"});
                                }
                            }
                        }
                        records.DashletInfolist.Add(record);
                    }
                    // Success is reported only when at least one dashlet was loaded. Otherwise the
                    // method falls through and returns the response without records or a status
                    // set here.
                    objApiDS.count = 1;
                    objApiDS.records = records;
                    objApiDS.status = 1;
                    return objApiDS;
                }
            }
            catch (Exception ex)
            {
                objApiDS.errors.Add(new ErrorDS {message = ex.Message});
            }

            return objApiDS;
        }
    }
}

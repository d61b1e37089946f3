/*
 * Writes attendance data sent from outside and reads screen and time-sheet data back, each method
 * running its own queries on the company database through CommonMethodsRepository. A swipe is
 * stored only after its card code is matched to an employee. A map position is stored with all its
 * place details and returns the id of the new row. Time sheets gather, for each requested
 * employee, the swipes in the range together with weekly offs and public holidays from
 * SwipeCardModel and leaves from LeaveApplicationService.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Service;
using Focus.HRMS.UI.Models;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    public class Api_TransactionService : IApi_TransactionService
    {
        /// <summary>
        /// Returns 0 and stores nothing when no employee has sCardCode as its code; otherwise it
        /// stores the swipe's date (without its time) and its time, and returns 1.
        /// </summary>
        public int SetAttendanceUpload(string sCardCode, long dDateTime, long tTime)
        {
            string sCompanyCode = Helper.LoginCompanyCode;
            if (CommonMethodsRepository.Query(sCompanyCode, "select iMasterId from mPay_Employee where sCode = @p0", sCardCode).Count == 0)
                return 0;
            CommonMethodsRepository.Query(sCompanyCode, "insert into tPay_TempSwipedata (sEmpId, dDate, sTime) values (@p0, @p1, @p2)",
                sCardCode, FPayDateTime.IntToDateTime(dDateTime).Date, FPayDateTime.IntToDateTime(tTime));
            return 1;
        }

        public long SetEmployeeMapPosition(int iEmpId, long iDateTime, decimal Latitude, decimal Longitude, int iFlag, int iGeofencId,
            string AdminArea, string SubAdminArea, string SubLocality, string Thoroughfare, string CountryName, string PostalCode,
            int iPunchType, string sRemarks)
        {
            // The insert and "select scope_identity()" run as one batch, so the id returned is
            // that of the row just inserted.
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_EmployeeMapPosition (iEmpId, iDateTime, fLatitude, fLongitude, iFlag, iGeofenceId, sAdminArea, sSubAdminArea,
                    sSubLocality, sThoroughfare, sCountryName, sPostalCode, iPunchType, sRemarks)
                  values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13);
                  select scope_identity() as iPositionId",
                iEmpId, iDateTime, Latitude, Longitude, iFlag, iGeofencId, AdminArea, SubAdminArea, SubLocality, Thoroughfare,
                CountryName, PostalCode, iPunchType, sRemarks);
            // The id is read as an int and widened to the long return type.
            return Helper.GetIntValue(rows[0]["iPositionId"]);
        }

        public List<TransactionScreens> GetScreens()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iModuleId, sModuleName from cPay_Modules order by iModuleId")
                .Select(r => new TransactionScreens { Id = Helper.GetIntValue(r["iModuleId"]), Name = Helper.GetStringValue(r["sModuleName"]) })
                .ToList();
        }

        public List<api_TimeSheetDS> GetEmployeeTimeSheet(string csvEmployeeIds, long iFromDate, long iToDate)
        {
            SwipeCardModel calendar = new SwipeCardModel();
            LeaveApplicationService leaves = new LeaveApplicationService();
            List<TimeSheetAvrgDS> rows = new List<TimeSheetAvrgDS>();
            // Ids are taken from the comma list and trimmed; those that do not read as a positive
            // number are dropped, and repeats are kept once, so each employee appears once in the
            // order first listed.
            foreach (int iEmpId in Helper.GetStringValue(csvEmployeeIds).Split(',').Select(id => Helper.GetIntValue(id.Trim())).Where(id => id > 0).Distinct())
            {
                RowValue employee = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select sCode, sName from mPay_Employee where iMasterId = @p0", iEmpId).FirstOrDefault();
                // Ids with no employee row are skipped without an error.
                if (employee == null)
                    continue;
                // "between" includes both iFromDate and iToDate.
                List<SwipeCard_DetailsDS> swipes = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    "select * from tPay_SwipeCard_Details where iEmpId = @p0 and dDateIn between @p1 and @p2 order by dDateIn, dTimeIn", iEmpId, iFromDate, iToDate)
                    .Select(r => new SwipeCard_DetailsDS
                    {
                        iBodyId = Helper.GetIntValue(r["iBodyId"]),
                        iSwipeCardId = Helper.GetIntValue(r["iSwipeCardId"]),
                        iEmpId = iEmpId,
                        iShiftId = Helper.GetIntValue(r["iShiftId"]),
                        dDateIn = Helper.GetIntValue(r["dDateIn"]),
                        dTimeIn = Helper.GetIntValue(r["dTimeIn"]),
                        dDateOut = Helper.GetIntValue(r["dDateOut"]),
                        dTimeOut = Helper.GetIntValue(r["dTimeOut"])
                    }).ToList();
                // The shift name is that of the first swipe's shift; with no swipes, the shift id
                // looked up is 0.
                rows.Add(new TimeSheetAvrgDS
                {
                    iEmpId = iEmpId,
                    sCode = Helper.GetStringValue(employee["sCode"]),
                    sName = Helper.GetStringValue(employee["sName"]),
                    sShiftName = Helper.GetStringValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select sName from cPay_Shifts where iShiftId = @p0",
                        swipes.Select(s => s.iShiftId).FirstOrDefault()).Select(r => r["sName"]).FirstOrDefault()),
                    dFromDate = iFromDate,
                    dToDate = iToDate,
                    lstSwipes = swipes,
                    lstWeeklyOffs = calendar.WeeklyOffList(iEmpId, iFromDate, iToDate, 0, 0),
                    lstPublicHolidays = calendar.PublicHolidaysList(iEmpId, iFromDate, iToDate, 0, 0),
                    lstLeaves = leaves.LeaveApplicationDetailsForDailyMultipleDays(iEmpId, iFromDate, iToDate)
                });
            }
            // All employees go into one api_TimeSheetDS, whose list of actual punches is always
            // empty.
            return new List<api_TimeSheetDS> { new api_TimeSheetDS { lstTimeSheetAvrgs = rows, lstActualPunches = new List<api_ActualPunches>() } };
        }
    }
}

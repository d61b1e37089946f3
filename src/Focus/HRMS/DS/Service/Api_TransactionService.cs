using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.DS.Service
{
    public class Api_TransactionService : IApi_TransactionService
    {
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
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"insert into tPay_EmployeeMapPosition (iEmpId, iDateTime, fLatitude, fLongitude, iFlag, iGeofenceId, sAdminArea, sSubAdminArea,
                    sSubLocality, sThoroughfare, sCountryName, sPostalCode, iPunchType, sRemarks)
                  values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13);
                  select scope_identity() as iPositionId",
                iEmpId, iDateTime, Latitude, Longitude, iFlag, iGeofencId, AdminArea, SubAdminArea, SubLocality, Thoroughfare,
                CountryName, PostalCode, iPunchType, sRemarks);
            return (long)Helper.GetIntValue(rows[0]["iPositionId"]);
        }

        public List<TransactionScreens> GetScreens()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iModuleId, sModuleName from cPay_Modules order by iModuleId")
                .Select(r => new TransactionScreens { Id = Helper.GetIntValue(r["iModuleId"]), Name = Helper.GetStringValue(r["sModuleName"]) })
                .ToList();
        }
    }
}

using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;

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
    }
}

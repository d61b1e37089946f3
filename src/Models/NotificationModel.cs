using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    /// <summary>
    /// The message board of the employees.
    /// </summary>
    public class NotificationModel
    {
        public List<Api_AlertDLDS> lstApi_AlertDLDS { get; private set; }

        /// <summary>
        /// Loads the items of the message board shown today to the employee: those addressed to the employee and
        /// those to everyone (iEmpId 0), newest first.
        /// </summary>
        public void GetMessageBoard(int iEmpId)
        {
            List<RowValue> rows = CommonMethodsRepository.Query(Helper.GetCompanyCode,
                @"select iMessageId, sSubject, sMessage, iFromDate from tPay_MessageBoard
                where (iEmpId = @p0 or isnull(iEmpId, 0) = 0) and iFromDate <= dbo.DateToInt(getdate())
                and (isnull(iToDate, 0) = 0 or iToDate >= dbo.DateToInt(getdate()))
                order by iFromDate desc, iMessageId desc", iEmpId);
            lstApi_AlertDLDS = rows.Select(row => new Api_AlertDLDS
            {
                iMessageId = Helper.GetIntValue(row["iMessageId"]),
                sSubject = Helper.GetStringValue(row["sSubject"]),
                sMessage = Helper.GetStringValue(row["sMessage"]),
                iFromDate = Helper.GetIntValue(row["iFromDate"])
            }).ToList();
        }
    }
}

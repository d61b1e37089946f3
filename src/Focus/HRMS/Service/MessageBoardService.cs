/*
 * Reads the whole message board into MessageBoardDS items in one query, with no filtering by
 * employee or by the iFromDate to iToDate range; the request is not read.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The message board (tPay_MessageBoard).
    /// </summary>
    public class MessageBoardService
    {
        /// <summary>
        /// Every item of the message board, the newest first.
        /// </summary>
        public IResponseMessage FindAll(MessageBoardRequestMessage request)
        {
            // Ordering by iMessageId after iFromDate fixes the order of messages that share a
            // start date, putting the higher id first.
            return new MessageBoardResponseMessage
            {
                lstMessageBoard = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select * from tPay_MessageBoard order by iFromDate desc, iMessageId desc")
                    .Select(r => new MessageBoardDS
                    {
                        iMessageId = Helper.GetIntValue(r["iMessageId"]),
                        sSubject = Helper.GetStringValue(r["sSubject"]),
                        sMessage = Helper.GetStringValue(r["sMessage"]),
                        iEmpId = Helper.GetIntValue(r["iEmpId"]),
                        iFromDate = Helper.GetIntValue(r["iFromDate"]),
                        iToDate = Helper.GetIntValue(r["iToDate"])
                    }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}

/*
 * Looks up list-master entries (tPay_ListMaster) by type or, when no type is given, by transaction
 * id, and returns them along with the first as the current entry.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class ListMasterService : IListMasterService
    {
        public IResponseMessage FindBy(ListMasterRequestMessage request)
        {
            // An iTypeId above 0 selects its whole type, e.g. iTypeId 3 gives every type-3 entry;
            // an iTypeId of 0 switches to matching iTransId; a negative iTypeId matches nothing.
            List<ListMasterDS> entries = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "select * from tPay_ListMaster where (@p0 > 0 and iTypeId = @p0) or (@p0 = 0 and iTransId = @p1) order by iTransId",
                request.lstmaster.iTypeId, request.lstmaster.iTransId)
                .Select(r => new ListMasterDS
                {
                    iTransId = Helper.GetIntValue(r["iTransId"]),
                    iTypeId = Helper.GetIntValue(r["iTypeId"]),
                    sCode = Helper.GetStringValue(r["sCode"]),
                    sName = Helper.GetStringValue(r["sName"]),
                    sDescription = Helper.GetStringValue(r["sDescription"])
                }).ToList();
            // lstmaster is the entry with the lowest iTransId, or an empty ListMasterDS when none
            // match, so it is never null.
            return new ListMasterResponseMessage
            {
                ListMasterDSList = entries,
                lstmaster = entries.FirstOrDefault() ?? new ListMasterDS(),
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}

using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The pay-tag sets (cPay_PayTags_Details).
    /// </summary>
    public class PayTagsService
    {
        /// <summary>
        /// Every tag of every set, in one TagsDS of Id 0.
        /// </summary>
        public IResponseMessage FindAll(PayTagsRequestMessage request)
        {
            return Tags(0);
        }

        /// <summary>
        /// The tags of the set request.tagds.Id, in their order.
        /// </summary>
        public IResponseMessage FindBy(PayTagsRequestMessage request)
        {
            return Tags(request.tagds.Id);
        }

        private static IResponseMessage Tags(int iPayTagId)
        {
            return new PayTagsResponseMessage
            {
                tagds = new TagsDS
                {
                    Id = iPayTagId,
                    tagdetailds = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                        "select iModuleId, iERPModuleId from cPay_PayTags_Details where (@p0 = 0 or iPayTagId = @p0) order by iPayTagId, iSequence", iPayTagId)
                        .Select(r => new TagDetailsDS { iModuleId = Helper.GetIntValue(r["iModuleId"]), iERPModuleId = Helper.GetIntValue(r["iERPModuleId"]) }).ToList()
                },
                Acknowledge = AcknowledgeType.Success
            };
        }
    }
}

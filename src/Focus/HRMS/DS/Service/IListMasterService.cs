using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The list master (tPay_ListMaster).
    /// </summary>
    public interface IListMasterService
    {
        /// <summary>
        /// The entries of the type request.lstmaster.iTypeId in ListMasterDSList; with type 0, the entry
        /// request.lstmaster.iTransId in lstmaster (an empty entry when there is none). Answers a
        /// ListMasterResponseMessage.
        /// </summary>
        IResponseMessage FindBy(ListMasterRequestMessage request);
    }
}

using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    public interface IEmployeeTranPromoIncreamentService
    {
        /// <summary>
        /// Applies the increment, transfer or promotion of the request to the employee as a new revision; answers an
        /// EmployeeTranPromoIncreamentResponseMessage.
        /// </summary>
        object Save(EmployeeTranPromoIncreamentRequestMessage request);
    }
}

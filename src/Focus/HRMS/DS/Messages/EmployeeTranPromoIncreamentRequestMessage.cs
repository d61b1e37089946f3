/*
 * Wraps the increment, transfer or promotion sent to its service as a request.
 */
namespace Focus.HRMS.DS.Messages
{
    public class EmployeeTranPromoIncreamentRequestMessage
    {
        public EmployeeTranPromoIncreamentDS employeeTranPromoIncreamentDS { get; set; }
    }
}

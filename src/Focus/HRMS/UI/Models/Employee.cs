namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An employee named by id in a request body.
    /// </summary>
    public class Employee
    {
        public int iEmpId { get; set; }
    }
}

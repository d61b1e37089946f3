namespace Focus.HRMS.UI.Models
{
    /// <summary>
    /// An income-tax (ETDS) revision as its screen shows it.
    /// </summary>
    public class EtdsDetailsView
    {
    }
}

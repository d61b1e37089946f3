namespace Focus.HRMS.DS
{
    /// <summary>
    /// A payroll component (cPay_Components); iType 2 earning, 3 deduction, 4 loan, 5 leave.
    /// </summary>
    public class ComponentsDS
    {
        public int iType { get; set; }

        public string sName { get; set; }

        public int iComponentID { get; set; }
    }
}

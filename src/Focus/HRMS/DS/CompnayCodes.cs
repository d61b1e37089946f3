namespace Focus.HRMS.DS
{
    /// <summary>
    /// A code and its name, as the rule procedures answer them.
    /// </summary>
    public class CompnayCodes
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// What the slabs of a professional tax apply to: Basic, the earnings and deductions listed with it.
    /// </summary>
    public enum PTBasicType
    {
        Basic = 1,
    }
}

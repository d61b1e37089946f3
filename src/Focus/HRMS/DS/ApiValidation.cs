namespace Focus.HRMS.DS
{
    /// <summary>
    /// A failed validation of a field, returned in ResponseDS.Validations.
    /// </summary>
    public class ApiValidation
    {
    }
}

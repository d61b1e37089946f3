namespace Focus.HRMS.DS
{
    /// <summary>
    /// A failed validation of a field, returned in ResponseDS.Validations.
    /// </summary>
    public class ApiValidation
    {
        public string Field { get; set; }

        public string DataType { get; set; }

        public string Error { get; set; }

        public string Value { get; set; }
    }
}

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The import of swipes and timesheets from outside applications.
    /// </summary>
    public interface IImportService
    {
    }
}

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// Told how far a long payroll job has gone.
    /// </summary>
    public interface IProgressManager
    {
        void ReportProgress(int iDone, int iTotal);
    }
}

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The leave preferences: the leave templates and their revisions.
    /// </summary>
    public interface ILeavesPreferenceService
    {
    }
}

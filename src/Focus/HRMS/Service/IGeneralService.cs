using Focus.Web.Mvc.Session;

namespace Focus.HRMS.Service
{
    public interface IGeneralService
    {
        /// <summary>
        /// Loads the payroll preferences of the session's company into the session.
        /// </summary>
        void LoadPayPref(ref SessionDTO sessionDTO);
    }
}

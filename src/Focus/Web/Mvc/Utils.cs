using Focus.HRMS.DS;

namespace Focus.Web.Mvc
{
    public static class Utils
    {
        /// <summary>
        /// The id of the company with the given code (the code read in base 36).
        /// </summary>
        public static int GetCompanyId(string sCompanyCode)
        {
            return VideoCaptureDS.GetCompanyId(sCompanyCode);
        }
    }
}

namespace Focus.HRMS.DS.Common
{
    public class HelperMethods
    {
        /// <summary>
        /// Values of ResponseDS.status.
        /// </summary>
        public enum StatusCodes
        {
            SUCCESS = 1,
            UNAUTHORIZED = 401,
        }
    }
}

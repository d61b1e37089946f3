namespace Focus.HRMS.DS.Service
{
    public interface IApi_TransactionService
    {
        /// <summary>
        /// Stores a punch of the employee whose code the card holds, at the integer date-time dDateTime with the time
        /// tTime (an integer date-time on 1899-12-30), in the swipe data that the timesheets read; 0 when no employee
        /// has that code.
        /// </summary>
        int SetAttendanceUpload(string sCardCode, long dDateTime, long tTime);
    }
}

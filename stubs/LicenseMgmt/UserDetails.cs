// Stand-in for the data of the account and licence management component (Focus.AccountMgmt.DataStructs.UserDetails):
// the user details that LicenseMgmt sends to the licence server.
namespace Focus.AccountMgmt.DataStructs
{
    public class UserDetails
    {
        public bool bNewUser { get; set; }
        public int iCompanyId { get; set; }
        public int iStatus { get; set; }
        public int iUserId { get; set; }
        public string sEmail { get; set; }
        public string sFBEmail { get; set; }
        public string sGmail { get; set; }
        public string sMobileNo { get; set; }
        public string sPassword { get; set; }
        public string sTwitterLoginName { get; set; }
        public string sUserName { get; set; }
    }
}

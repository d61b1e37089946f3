// Stand-in for the account and licence management component (Focus.AccountMgmt.BL.LicenseMgmt), which talks to the
// licence server and cannot be had here. It reaches no licence server, so it always refuses: no user details are
// taken and no licence is assigned.
using Focus.AccountMgmt.DataStructs;

namespace Focus.AccountMgmt.BL
{
    public class LicenseMgmt
    {
        /// <summary>
        /// Sends the user's details to the licence server; always refused here: false, with the reason in sMessage.
        /// </summary>
        public bool updateUserdtls(int iServerId, UserDetails userDetails, bool bDelete, out string sMessage)
        {
            sMessage = "The licence server cannot be reached.";
            return false;
        }

        /// <summary>
        /// Assigns a licence to a new user; always refused here: -1, no valid licence, with the reason in sMessage.
        /// </summary>
        public int AssignLictoUseronUserCreation(int iCompanyId, int iUserId, out string sMessage)
        {
            sMessage = "The licence server cannot be reached.";
            return -1;
        }
    }
}

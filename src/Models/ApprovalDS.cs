/*
 * Plain data holders: ApprovalDS groups integer record, module, status and level values with
 * free-text remarks, and AuthorizeDS groups sign-in credentials, a company code, an IsEssLogin
 * flag and a language id.
 */
using System.Web;

namespace HrmsApi.Models
{
    public class ApprovalDS
    {
        /// <summary>
        /// RecordId
        /// </summary>
        public int RecordId { get; set; }

        /// <summary>
        /// ModuleId
        /// </summary>
        public int ModuleId { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// Current Level
        /// </summary>
        public int CurrentLevel { get; set; }

        /// <summary>
        /// Remarks
        /// </summary>
        public string Remarks { get; set; }
    }
    public class AuthorizeDS
    {
        public string username { get; set; }
        public string password { get; set; }
        public string companycode { get; set; }
        public bool IsEssLogin { get; set; }
        /// <summary>
        /// The language id is a string here, unlike the integer language fields in LoginViewModel.
        /// </summary>
        public string iLanguageId { get; set; }
    }
}

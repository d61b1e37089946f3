/*
 * Holds the lists the user-management screen picks from, which the caller fills in. It also loads
 * the session company's security questions from the database on request.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.Security.DataStructs;
using System.Collections.Generic;
using System.Linq;

namespace Focus8W.Areas.Security.Models
{
    /// <summary>
    /// The lists the user-management screen picks from.
    /// </summary>
    public class CreateUserData
    {
        public PasswordPolicyData[] PasswordPolicyData { get; set; }

        public IEnumerable<IdNamePair> languagedata { get; set; }

        public IEnumerable<IdNamePair> ERPRoles { get; set; }

        public IEnumerable<IdNamePair> CRMRoles { get; set; }

        public IEnumerable<IdNamePair> TimeZoneData { get; set; }

        public IEnumerable<IdNamePair> SecQuesdata { get; set; }

        /// <summary>
        /// The security questions of the session's company.
        /// </summary>
        public IEnumerable<IdNamePair> GetSecurityQuestions()
        {
            // Reads the questions ordered by id and materialises them with ToList, so the query
            // runs once per call rather than on each enumeration.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iQuestionId, sQuestion from mSec_SecurityQuestions order by iQuestionId")
                .Select(p => new IdNamePair { ID = Helper.GetIntValue(p["iQuestionId"]), Name = Helper.GetStringValue(p["sQuestion"]) }).ToList();
        }
    }
}

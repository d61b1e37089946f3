using HrmsApi.Models;
using System.Collections.Generic;

namespace HrmsApi.Controllers
{
    public class PayTagsDisplayandValueMembersController : BaseController
    {
        /// <summary>
        /// The choices of the pay tag of the field obj.iFieldid: value → text shown.
        /// </summary>
        public Dictionary<string, string> PayTagsDisplayandValueMembers(ExternalMembers obj)
        {
            return ExternalMembers.getPayTagsDisplayandValueMembers(obj.iFieldid);
        }
    }
}

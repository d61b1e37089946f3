using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    /// <summary>
    /// Base of the site's API controllers.
    /// </summary>
    public class BaseController : ApiController
    {
        /// <summary>
        /// Validates the model by its DataAnnotations (and IValidatableObject), adds each failure to ModelState and
        /// tells whether it is valid.
        /// </summary>
        protected bool TryValidateModel(object model)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            bool isValid = Validator.TryValidateObject(model, new ValidationContext(model), results, true);
            foreach (ValidationResult result in results)
                foreach (string member in result.MemberNames.DefaultIfEmpty(string.Empty))
                    ModelState.AddModelError(member, result.ErrorMessage);
            return isValid;
        }

        /// <summary>
        /// The fields that the masters of each master type of the company have in common, by master type.
        /// </summary>
        [NonAction]
        public System.Collections.Generic.List<Focus.HRMS.DS.CommonMasterFieldDS> GetCommonMasterFields(string sCompCode)
        {
            return Focus.HRMS.DS.CommonMasterFieldDS.GetCommonMasterFields(sCompCode);
        }
    }
}

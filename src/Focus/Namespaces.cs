// Namespaces that the site's files import and that hold nothing the build uses yet.
namespace Focus.Security.Web { }
namespace Focus.Web.Mvc.Focus8.Areas.Common.Controllers { }
namespace Focus.Web.Focus8.Areas.Recruit.Models { }
namespace Focus.HRMS.UI.Filters { }
namespace Focus.AccountMgmt.BL { }

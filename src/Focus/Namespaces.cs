// Namespaces that the site's files import and that hold nothing the build uses yet.
namespace Focus.Security.Web { }
namespace Focus.Web.Mvc.Focus8.Areas.Common.Controllers { }
namespace Focus.Web.Focus8.Areas.ESS.Controllers { }
namespace Focus.Web.Focus8.Areas.Recruit.Models { }
namespace Focus.AccountMgmt.BL { }

// Imported by the user, profile, authorisation and master models.
namespace Focus.Export { }
namespace Focus.RD.DataStructs { }
namespace Focus.Templates.DataStructs { }
namespace Focus.Company.DataStructs { }
namespace Focus8W.Areas.Messages.Models.Templates { }
namespace HrmsApi.Custom { }

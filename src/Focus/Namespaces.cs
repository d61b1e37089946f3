// Namespaces that the site's files import and that hold nothing the build uses yet.
namespace Focus.Security.Web { }
namespace Focus.Web.Mvc.Focus8.Areas.Common.Controllers { }
namespace Focus.Web.Focus8.Areas.Recruit.Models { }
namespace Focus.HRMS.UI.Filters { }
namespace Focus.AccountMgmt.BL { }

// The chatbot (MobileDialogflowController and VelmeTra) imports these.
namespace FWebControls { }
namespace Focus.Masters.BusinessLogic { }
namespace Focus.HRMS.Repository.ModelRepository { }
namespace Focus.HRMS.DataAccess { }
namespace Focus.HRMS.Service.ViewModels { }
namespace Focus.AccountMgmt.BusinessLogic { }
namespace Focus.AccountMgmt.DataStructures { }
namespace Focus.Security.BusinessLogic { }
namespace Focus.Company.DataStructures { }
namespace Focus.Company.BusinessLogic { }
namespace Focus.Printing { }
namespace Focus.Transactions.BL { }
// Imported by the user, profile, authorisation and master models.
namespace Focus.Export { }
namespace Focus.RD.DataStructs { }
namespace Focus.Templates.DataStructs { }
namespace Focus.Company.DataStructs { }
namespace Focus8W.Areas.Messages.Models.Templates { }
namespace HrmsApi.Custom { }
namespace Focus.Transactions.DataStructs { }
namespace Focus.HRMS.DS.Request { }

// Namespaces that the site's files import and that hold nothing the build uses yet.
namespace Focus.Security.Web { }
namespace Focus.Web.Mvc.Focus8.Areas.Common.Controllers { }
namespace Focus.Web.Focus8.Areas.ESS.Controllers { }
namespace Focus.Web.Focus8.Areas.Recruit.Models { }

// The chatbot (MobileDialogflowController and VelmeTra) imports these.
namespace Focus.HRMS.UI.Controllers { }
namespace FWebControls { }
namespace Focus.DashBoard.BL { }
namespace Focus.DashBoard.DataStructs { }
namespace Focus.Masters.DataStructs { }
namespace Focus.Masters.BusinessLogic { }
namespace Focus.HRMS.Repository.ModelRepository { }
namespace Focus.HRMS.DataAccess { }
namespace Focus.HRMS.Service.ViewModels { }
namespace Focus.AccountMgmt.BusinessLogic { }
namespace Focus.AccountMgmt.DataStructures { }
namespace Focus.AccountMgmt.BL { }
namespace Focus.Security.BusinessLogic { }
namespace Focus.Company.DataStructures { }
namespace Focus.Company.BusinessLogic { }
namespace Focus.Printing { }
namespace Focus.Transactions.BL { }

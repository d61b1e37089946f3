/*
 * Builds the employee organisation chart as HTML. It calls the ESS EmployeeController's
 * EssEmpOrgChart action directly and takes the model from its ViewResult. It then renders the
 * Employee/EssEmpOrgChart Razor view to a string outside the normal MVC pipeline and returns that
 * string as records.
 */
using Focus.HRMS.DS.Common;
using Focus.Web.Focus8.Areas.ESS.Controllers;
using Focus.Web.Focus8.Areas.ESS.Models;
using HrmsApi.Models;
using System.IO;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;

namespace HrmsApi.Controllers
{
    public class OrgnisationChartController : BaseController
    {
        public ResponseDS Get()
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                EmployeeController employeeController = new EmployeeController();
                responseDS.count = 1;
                var response= employeeController.EssEmpOrgChart();
                // If the action returns anything other than a ViewResult, the cast throws and the
                // catch below reports it.
                responseDS.records = RenderViewToString("Employee", "EssEmpOrgChart", ((ViewResult)response).Model);
                responseDS.status = 1;

            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }
            return responseDS;
        }

        /// <summary>
        /// Needs HttpContext.Current, so it can only be called while a request is being handled.
        /// </summary>
        public static string RenderViewToString(string controllerName, string viewName, object viewData)
        {
            var currentContext = HttpContext.Current;
            var httpContext = new HttpContextWrapper(currentContext);
            var routeData = new RouteData();
            // The controller route value tells Razor which controller's view folder to search for
            // viewName.
            routeData.Values.Add("controller", controllerName);
        
            var controllerContext = new ControllerContext(httpContext, routeData, new EmptyController());
            var razorViewEngine = new RazorViewEngine();
            // The empty master name and false useCache make the engine search for the view without
            // a master page or cached lookup. If the view is not found, View is null and rendering
            // below throws.
            var razorViewResult = razorViewEngine.FindView(controllerContext, viewName, "", false);

            var writer = new StringWriter();
            var viewContext = new ViewContext(controllerContext, razorViewResult.View,
                                        new ViewDataDictionary(viewData),
                                        new TempDataDictionary(),
                                        writer);
            // The view writes its output into the StringWriter, which is then read back as the
            // HTML string.
            razorViewResult.View.Render(viewContext, writer);

            var html = writer.ToString();
            return html;
        }
    }
}

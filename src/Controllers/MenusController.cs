/*
 * Serves the menu list and a paged list of subordinates through MenuModel, each wrapped in a
 * ResponseDS. Thrown exceptions are logged and returned as error messages.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using HrmsApi.Models;
using System.Threading.Tasks;
using System.Web.Http;

namespace HrmsApi.Controllers
{
    public class MenusController : BaseController
    {
        public async Task<ResponseDS> Get()
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                MenuModel menuModel = new MenuModel();
                responseDS.count = 1;
                // Awaiting lets the request give up its thread while the menus load.
                responseDS.records = await menuModel.GetMenus();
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
        /// This POST action defaults to iEmpId 0 and page 1. SubordinatController.Get makes the
        /// same model call over GET with the same defaults.
        /// </summary>
        [HttpPost]
        public ResponseDS GetSubordinateslst(int iEmpId = 0, int iPageNumber=1)
        {
            ResponseDS responseDS = new ResponseDS();
            try
            {
                MenuModel menuModel = new MenuModel();
                responseDS.count = 1;
                responseDS.records = menuModel.GetSubordinateslst(iEmpId, iPageNumber);
                responseDS.status = 1;
            }
            catch (System.Exception exc)
            {
                responseDS.errors.Add(new ErrorDS() { message = exc.Message });
                Logger.Error(exc);
            }
            return responseDS;
        }
    }
}

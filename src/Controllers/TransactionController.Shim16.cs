namespace HrmsApi.Controllers
{
    public class TransactionController : BaseController { }
}

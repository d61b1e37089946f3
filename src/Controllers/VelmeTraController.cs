using Google.Apis.Dialogflow.v2.Data;
using System.Web.Http;
using VelmeTra.Models;

namespace HrmsApi.Controllers
{
    /// <summary>
    /// The Dialogflow agent's fulfilment webhook: the address the agent posts to picks the handler.
    /// </summary>
    public class VelmeTraController : BaseController
    {
        /// <summary>
        /// Answers a question about employees: the Cube.js query made of its parameters goes to the ERP server.
        /// </summary>
        public GoogleCloudDialogflowV2WebhookResponse Post([FromBody] GoogleCloudDialogflowV2WebhookRequest request)
        {
            return new Employee().EmployeeDetails(request);
        }

        /// <summary>
        /// Answers a question on totals (amounts, quantities, counts) of receivables or payables, sales, stock and cash.
        /// </summary>
        /// <param name="request">The webhook request.</param>
        /// <param name="bReceivable">True for receivables, false for payables.</param>
        /// <param name="iStockBalances">1: stock balances; 2: sales when the question names no other dataset.</param>
        public GoogleCloudDialogflowV2WebhookResponse PostReceivablesSummary([FromBody] GoogleCloudDialogflowV2WebhookRequest request, bool bReceivable, int iStockBalances)
        {
            return new ReceivablesSummary().PostReceivablesSummary(request, bReceivable, iStockBalances);
        }

        /// <summary>
        /// Answers a question on the documents themselves: their numbers, dates and amounts, the top or latest ones.
        /// </summary>
        /// <param name="request">The webhook request.</param>
        /// <param name="bReceivable">True for receivables, false for payables.</param>
        /// <param name="iFlag">1: sales when the question names no dataset or bills; receipts and payments from both sides of their lines.</param>
        public GoogleCloudDialogflowV2WebhookResponse PostReceivablesDetailed([FromBody] GoogleCloudDialogflowV2WebhookRequest request, bool bReceivable, int iFlag)
        {
            return new ReceivablesDetailed().PostReceivablesDetailed(request, bReceivable, iFlag);
        }
    }
}

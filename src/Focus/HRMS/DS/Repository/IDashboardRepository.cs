using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// The chatbot's data in the logged-in session's company.
    /// </summary>
    public interface IDashboardRepository
    {
        /// <summary>
        /// The employee's chatbot history, oldest first; of one module, or of all when sModuleName is empty.
        /// </summary>
        List<ChatbotHistoryDS> GetChatbotHistory(int iEmpId, string sModuleName);

        /// <summary>
        /// The Dialogflow CX (or ES) settings, in the order they were made.
        /// </summary>
        List<DialogFlowDS> LoadDialogFlowDetails(bool IsDialogflowCX, string errors);

        /// <summary>
        /// Runs a Cube.js query (members named Cube.member) on the company's dynamic schema and answers the
        /// query with its rows as JSON: {intent, chartType, query, data}, or {intent, chartType, query, error}.
        /// Time dimensions filter by their date range [from, to]; a granularity is answered as an error.
        /// </summary>
        string GetQueryResultSet(List<string> lstMeasures, List<string> lstDimensions, List<string> lstSegments, string sChartType,
            List<object> lstTimeDimensions, List<object> lstFilters, string sIntentName);
    }
}

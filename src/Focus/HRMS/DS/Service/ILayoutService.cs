using System.Collections.Generic;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The layouts of the screens.
    /// </summary>
    public interface ILayoutService
    {
        /// <summary>
        /// The render description of the module's default layout: its groups with their header and grid fields;
        /// with a record, its header values and grid rows. The parameters set header values of their own.
        /// </summary>
        AppPageRender Api_TransactionPageRender(int iModuleId, int iRecordId, Dictionary<string, object> parameters = null);

        /// <summary>
        /// The module's default layout with its header and grid fields, null when it has none.
        /// </summary>
        LayoutDS GetDefaultLayout(int iModuleId);
    }
}

using Focus.HRMS.DS.Messages;

namespace Focus.HRMS.DS.Service
{
    /// <summary>
    /// The layouts of the modules' screens.
    /// </summary>
    public interface ILayoutService
    {
        /// <summary>
        /// Saves the layout (a new one when iLayoutId is 0) and, in each group its field lists hold fields of,
        /// puts those fields in place of the group's fields. Answers a LayoutResponseMessage.
        /// </summary>
        IResponseMessage Save(LayoutRequestMessage request);
    }
}

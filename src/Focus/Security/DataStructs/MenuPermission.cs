using Focus.Common.DataStructs;

namespace Focus.Security.DataStructs
{
    /// <summary>
    /// The actions granted on one menu (ActionData: ID the action's id, Name its name).
    /// </summary>
    public class MenuPermission
    {
        public int MenuId { get; set; }

        public IdNamePair[] ActionData { get; set; }
    }
}

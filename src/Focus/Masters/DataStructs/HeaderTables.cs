using System.Collections.Generic;

namespace Focus.Masters.DataStructs
{
    /// <summary>
    /// The header of a master record at a revision: its field values by field name.
    /// </summary>
    public class HeaderTables
    {
        public HeaderTables()
        {
            Fields = new Dictionary<string, string>();
        }

        public int iMasterTypeId { get; set; }

        public int iMasterId { get; set; }

        public int iRevisionId { get; set; }

        public Dictionary<string, string> Fields { get; set; }
    }
}

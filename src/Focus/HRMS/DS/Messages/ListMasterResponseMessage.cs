/*
 * Carries the list-master entries a request found, as one entry or as a list.
 */
using System.Collections.Generic;

namespace Focus.HRMS.DS.Messages
{
    /// <summary>
    /// The list-master entries found.
    /// </summary>
    public class ListMasterResponseMessage : ResponseMessage
    {
        public ListMasterDS lstmaster { get; set; }

        public List<ListMasterDS> ListMasterDSList { get; set; }
    }
}

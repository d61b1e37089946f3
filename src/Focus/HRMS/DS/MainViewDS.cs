using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A page of the list (main) view of a screen: its columns and the records of the page.
    /// </summary>
    public class MainViewDS
    {
        public int iMenuId { get; set; }

        public int iModuleId { get; set; }

        public int iPageNumber { get; set; }

        public int iTotalRecords { get; set; }

        /// <summary>
        /// The columns in their order: the field name (ID) and its caption (Value).
        /// </summary>
        public List<CommonDS> lstColumns { get; set; }

        /// <summary>
        /// The records of the page: iTransId and the value of each column.
        /// </summary>
        public List<RowValue> lstRows { get; set; }
    }
}

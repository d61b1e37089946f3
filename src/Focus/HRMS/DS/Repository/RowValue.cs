using System;
using System.Collections.Generic;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// One row of a query's result: its cells by column name, ignoring case; a NULL cell holds null.
    /// </summary>
    public class RowValue : Dictionary<string, object>
    {
        public RowValue() : base(StringComparer.OrdinalIgnoreCase) { }
    }
}

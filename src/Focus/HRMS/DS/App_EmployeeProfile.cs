using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// An employee's profile: the master's header, the current revision with the manager the employee reports to, and
    /// the profile's captions and values.
    /// </summary>
    public class App_EmployeeProfile
    {
        public int iEmployeeId { get; set; }

        public string sName { get; set; }

        public string sCode { get; set; }

        public int iRevisionId { get; set; }

        public int iReportingTo { get; set; }

        public string sReportingTo { get; set; }

        /// <summary>
        /// The caption (ID), the value (Value) and the data type (Value1) of each field shown.
        /// </summary>
        public List<CommonDS> FieldValuePair { get; set; }
    }
}

/*
 * Report request: a report number, an untyped parameter list and the layout fields as id-name
 * pairs.
 */
using Focus.Common.DataStructs;
using System;
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class EmployeReport
    {
        public int payReports { get; set; }
        public List<Object> Params { get; set; }
        public List<IdNamePair> lstLayoutFields { get; set; }

    }
}

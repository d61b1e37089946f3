/*
 * Holds one employee's shift and time-in/time-out values as text, under the same names that
 * TimeSheetModel.GetOTValues takes as parameters. It also carries a tag id list and a leave
 * status, and has no logic of its own.
 */
using System.Collections.Generic;
using System.Web;

namespace HrmsApi.Models
{
    public class OTHOT
    {
        public int iEmpId
        {
            get;
            set;
        }
        public int iShiftId
        {
            get;
            set;
        }        
        public string sFromDate
        {
            get;
            set;
        }
        /// <summary>
        /// TimeIn
        /// </summary>
        public string sTimeIn
        {
            get;
            set;
        }
        /// <summary>
        /// Date Out
        /// </summary>
        public string sToDate
        {
            get;
            set;
        }
        /// <summary>
        /// TimeOut
        /// </summary>
        public string sTimeOut
        {
            get;
            set;
        }
        public int iCTCMatrixShiftId
        {
            get;
            set;
        }     
        /// <summary>
        /// Starts as null, because nothing here creates the list.
        /// </summary>
        public List<int> iTagList
        {
            get;
            set;
        }       
        public int iLeaveStatus
        {
            get;
            set;
        }
    }
}

/*
 * Forwards pay group, leave, time card, candidate and attendance requests to repositories and
 * services, resolved by name through Factory on each call. Results are returned mostly unchanged.
 * The methods take their inputs as arguments and keep no state between calls, so they can be used
 * in any order. Two calls add logic of their own: leave eligibility is combined with an
 * annual-leave flag from a second service call, and a candidate save turns the response message
 * into 1 or 0.
 */
using Focus.Common.DataStructs;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Request;
using Focus.HRMS.DS.Service;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;

namespace HrmsApi.Models
{
    public class payFrequencyEmp
    {
        public int iFieldid { get; set; }
        public int iPayFrequencyid { get; set; }
        /// <summary>
        /// Static, unlike the other methods; returns the repository's string-to-string map for a
        /// field id and pay frequency id.
        /// </summary>
        public static Dictionary<string,string> getPaygroup_empList(int iFieldid,int iPayfrequencyid)
        {
            Dictionary<string, string> PayfrequencyEmpList = new Dictionary<string, string>();
            LayoutRepository payrepo = Factory.GetObject<LayoutRepository>("LayoutRepository");
            PayfrequencyEmpList = payrepo.getPaygroup_emplist(iFieldid, iPayfrequencyid);

            return PayfrequencyEmpList;
        }
        public List<Tuple<string, string, string, string>> GetPayFreqlist_PayGroupId(int iFieldid, int iPayfrequencyid)
        {
            List<Tuple<string, string, string, string>> payfrequencyfieldlist = new List<Tuple<string, string, string, string>>();
            payfrequencyfieldlist = Factory.GetObject<ILayoutRepository>("LayoutRepository").PayFreqlist_PayGroupId(iFieldid, iPayfrequencyid);
            return payfrequencyfieldlist;

        }

        /// <summary>
        /// Returns the leave groups available to the employee on the given date, as id-name pairs
        /// for a time card.
        /// </summary>
        public List<IdNamePair> GetleaveGroups(string empId, long iDate)
        {
            return Factory.GetObject<ILayoutRepository>("LayoutRepository").GetLeaveGroupsInTimeCard(empId, iDate);
        }

        public LeaveApplicationDS GetEligibilityLeaves(ValueNamePair obj)
        {
            ILeaveApplicationService iLeaveApplicationService = Factory.GetObject<ILeaveApplicationService>("LeaveApplicationService");
            LeaveApplicationDS LeaveApplicationDS = iLeaveApplicationService.GetEligibilityLeavesInTimeCard(obj);
            // The result is copied onto the eligibility data, so callers get both
            // in one object.
            int isAnnualLeave = iLeaveApplicationService.GetLOPGroupLeaves(Helper.GetIntValue(obj.Value1));
            LeaveApplicationDS.iIsAnnualLeave = isAnnualLeave;
            return LeaveApplicationDS;
        }
        public int SaveLeave(LeaveApplicationDS leaveApplicationDS)
        {
            return Factory.GetObject<ILeaveApplicationService>("LeaveApplicationService").saveLeavesESS(leaveApplicationDS);
        }

        public int SaveRecord_TimeCardDetails(SwipeCard_DetailsDS swipeCard_DetailsDS)
        {
            return Factory.GetObject<ISwipeCardService>("SwipeCardService").SaveSwipeCardDetailsRow(swipeCard_DetailsDS);
        }

        public int SaveRecord_CandidateDetails(CandidateDS candidateDS)
        {
            // The candidate data is wrapped in a request message because the service's Save takes
            // a message, and its response is cast to the candidate response type.
            Focus.HRMS.DS.Messages.CandidateRequestMessage candidateRequestMessage = new Focus.HRMS.DS.Messages.CandidateRequestMessage();
            Focus.HRMS.DS.Messages.CandidateResponseMessage candidateResponse = new Focus.HRMS.DS.Messages.CandidateResponseMessage();
            var _service = Factory.GetObject<ICandidateService>("CandidateService");
            candidateRequestMessage.candidateDS = candidateDS;

            candidateResponse = (Focus.HRMS.DS.Messages.CandidateResponseMessage)_service.Save(candidateRequestMessage);


            Int32 iResult = 0;
            // Success is read from the message: a null or empty Message gives 1 and any text gives
            // 0, so the message text itself is not passed back.
            if (String.IsNullOrEmpty(candidateResponse.Message))
            {
                iResult = 1;
            }
            else
            {
                iResult = 0;
            }
            return iResult;
        }
    

        public int DeleteRecord_TimeCardDetails(SwipeCard_DetailsDS swipeCard_DetailsDS)
        {
            return Factory.GetObject<ISwipeCardService>("SwipeCardService").DeleteSwipeCardDetailsRow(swipeCard_DetailsDS);
        }

        /// <summary>
        /// Returns the pending status of the leave request described by the value-name pair, as the
        /// repository's integer.
        /// </summary>
        public int GetPendingStatus(ValueNamePair obj)
        {
            return Factory.GetObject<ILayoutRepository>("LayoutRepository").GetLeavePendingStatus(obj);
        }

        public List<SwipeCardDS> GetTimeCardList()
        {
            return Factory.GetObject<ILayoutRepository>("LayoutRepository").GetTimeCardListDetails();
        }

        /// <summary>
        /// Dates are ints and employee codes come from the request.
        /// </summary>
        public List<AttendanceCount> GetAttendanceCount(AttendanceParams attendanceParams)
        {
            List<AttendanceCount> attendanceCounts = new List<AttendanceCount>();
            // The date range and code list go to the daily payroll repository in that order, and
            // its result replaces the list created above.
            attendanceCounts = Factory.GetObject<IDailyPayrollRepository>("DailyPayrollRepository").GetAttendanceCount(attendanceParams.iFromDate, attendanceParams.iToDate, attendanceParams.arrEmpCodes);
            return attendanceCounts;


        }
    }
}

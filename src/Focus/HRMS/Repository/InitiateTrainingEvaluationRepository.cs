/*
 * Reads recruitment data for the session's company through CommonMethodsRepository.Query and
 * shapes it into id-to-name lists, interview rows and job-opening rows. The id lists share
 * IdNames, which expects each query to alias its id column as iId. The two data methods first read
 * a field catalogue (GetCandidateFieldData or GetJobOpeningReportFieldsList) and keep only the
 * requested fields found there. They then copy those columns from each row into a Fields
 * dictionary, with null for any column the row lacks.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Repository
{
    /// <summary>
    /// Recruitment in the session's company: job openings, positions, interview rounds, recruiters, the candidates'
    /// interviews and the job-opening report.
    /// </summary>
    public class InitiateTrainingEvaluationRepository
    {
        public Dictionary<int, string> GetJobOpeningList()
        {
            return IdNames("select iJobOpeningId iId, sName from mPay_JobOpening order by iJobOpeningId");
        }

        public Dictionary<int, string> GetPositionList()
        {
            return IdNames("select iPositionId iId, sName from mPay_Position order by iPositionId");
        }

        public Dictionary<int, string> GetRoundList()
        {
            return IdNames("select iRoundId iId, sName from mPay_InterviewRound order by iRoundId");
        }

        /// <summary>
        /// The recruiters: id to name.
        /// </summary>
        public Dictionary<int, string> GetRecruitmentList()
        {
            return IdNames("select iRecruiterId iId, sName from mPay_Recruiter order by iRecruiterId");
        }

        private static Dictionary<int, string> IdNames(string sQuery)
        {
            // ToDictionary throws if the query returns the same id twice; an empty table gives an
            // empty dictionary.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, sQuery).ToDictionary(p => Helper.GetIntValue(p["iId"]), p => Helper.GetStringValue(p["sName"]));
        }

        /// <summary>
        /// The interviews of the job opening, position, round, recruiter and day given (0 for any), in order of day and
        /// time, each with the values of the candidate fields whose ids selectedfields holds.
        /// </summary>
        public List<Recruitment> getJopopeningData(int iJobOpeningId, int iPositionId, int iRoundId, int iRecruiterId, int dDate, Dictionary<int, string> selectedfields)
        {
            // The keys of selectedfields are field ids. Only ids found in the catalogue survive,
            // and each is swapped for its field name (Item2), which is the column name looked up
            // in the row. Two ids with the same field name would make the ToDictionary below
            // throw.
            Dictionary<int, Tuple<int, string, string>> fields = GetCandidateFieldData();
            List<string> lstFieldNames = (selectedfields ?? new Dictionary<int, string>()).Keys.Where(fields.ContainsKey).Select(p => fields[p].Item2).ToList();
            // Each nonzero argument narrows the result, and zero skips that test. Job opening and
            // position come from the candidate's opening through left joins. A candidate without
            // an opening therefore still appears when both filters are 0, but drops out when
            // either is set. c.* puts every candidate column in the row, which is what lets Fields
            // find them by name.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select s.iTransId, s.iRoundId, r.sName sRound, s.iRecruiterId, rc.sName sRecruitment, s.dDate, s.dRoundTime,
                    o.iJobOpeningId, o.sName sJobopening, o.iPositionId, p.sName sPosition, c.*
                    from tPay_InterviewSchedule s
                    inner join mPay_Candidate c on c.iCandidateId = s.iCandidateId
                    left join mPay_JobOpening o on o.iJobOpeningId = c.iJobOpeningId
                    left join mPay_Position p on p.iPositionId = o.iPositionId
                    left join mPay_InterviewRound r on r.iRoundId = s.iRoundId
                    left join mPay_Recruiter rc on rc.iRecruiterId = s.iRecruiterId
                    where (@p0 = 0 or o.iJobOpeningId = @p0) and (@p1 = 0 or o.iPositionId = @p1) and (@p2 = 0 or s.iRoundId = @p2)
                    and (@p3 = 0 or s.iRecruiterId = @p3) and (@p4 = 0 or s.dDate = @p4)
                    order by s.dDate, s.dRoundTime, s.iTransId", iJobOpeningId, iPositionId, iRoundId, iRecruiterId, dDate)
                .Select(p => new Recruitment
                {
                    iTransId = Helper.GetIntValue(p["iTransId"]),
                    iCandidateId = Helper.GetIntValue(p["iCandidateId"]),
                    sCandidatename = Helper.GetStringValue(p["sName"]),
                    iJobOpeningId = Helper.GetIntValue(p["iJobOpeningId"]),
                    sJobopening = Helper.GetStringValue(p["sJobopening"]),
                    iPositionId = Helper.GetIntValue(p["iPositionId"]),
                    sPosition = Helper.GetStringValue(p["sPosition"]),
                    iRoundId = Helper.GetIntValue(p["iRoundId"]),
                    sRound = Helper.GetStringValue(p["sRound"]),
                    iRecruiterId = Helper.GetIntValue(p["iRecruiterId"]),
                    sRecruitment = Helper.GetStringValue(p["sRecruitment"]),
                    dDate = Helper.GetIntValue(p["dDate"]),
                    dRoundTime = Helper.GetIntValue(p["dRoundTime"]),
                    Fields = lstFieldNames.ToDictionary(f => f, f => { object value; return p.TryGetValue(f, out value) ? value : null; }),
                }).ToList();
        }

        /// <summary>
        /// Moves the interview of iTransId to its dDate and dRoundTime; false when there is no such interview.
        /// </summary>
        public bool UpdateScheduledatetime(Recruitment recruitment)
        {
            // The select after the update decides the result. It returns true whenever the
            // interview exists, even if its date and time already held these values.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "update tPay_InterviewSchedule set dDate = @p1, dRoundTime = @p2 where iTransId = @p0; select iTransId from tPay_InterviewSchedule where iTransId = @p0",
                recruitment.iTransId, recruitment.dDate, recruitment.dRoundTime).Count > 0;
        }

        /// <summary>
        /// The candidate fields the interview list may show: id to data type, field name and caption.
        /// </summary>
        public Dictionary<int, Tuple<int, string, string>> GetCandidateFieldData()
        {
            // Keyed by iFieldId. Item1 is the data type id, Item2 the field name that
            // getJopopeningData uses as a column name, and Item3 the caption.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iFieldId, iDataTypeId, sFieldName, sCaption from cPay_CandidateFields order by iFieldId")
                .ToDictionary(p => Helper.GetIntValue(p["iFieldId"]),
                    p => Tuple.Create(Helper.GetIntValue(p["iDataTypeId"]), Helper.GetStringValue(p["sFieldName"]), Helper.GetStringValue(p["sCaption"])));
        }

        /// <summary>
        /// The fields of the job-opening report: id to field name and caption.
        /// </summary>
        public Dictionary<int, Tuple<string, string>> GetJobOpeningReportFieldsList()
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode, "select iFieldId, sFieldName, sCaption from cPay_JobOpeningReportFields order by iFieldId")
                .ToDictionary(p => Helper.GetIntValue(p["iFieldId"]), p => Tuple.Create(Helper.GetStringValue(p["sFieldName"]), Helper.GetStringValue(p["sCaption"])));
        }

        /// <summary>
        /// The job openings (of iJobOpeningId, or all for 0) with their candidates counted, those whose report fields
        /// hold the values of selectedfield_values, each with the values of the report fields named in selectedfields.
        /// </summary>
        public List<JobPosition> getJoppositionData(List<string> selectedfields, Dictionary<string, string> selectedfield_values, int iJobOpeningId)
        {
            // Report field names are compared ignoring case, so "slocation" in selectedfields or
            // as a filter key counts as the field sLocation.
            HashSet<string> reportFields = new HashSet<string>(GetJobOpeningReportFieldsList().Values.Select(p => p.Item1), StringComparer.OrdinalIgnoreCase);
            List<string> lstFields = (selectedfields ?? new List<string>()).Where(reportFields.Contains).ToList();
            // Filter keys that are not report field names are dropped without error.
            List<KeyValuePair<string, string>> filters = (selectedfield_values ?? new Dictionary<string, string>()).Where(p => reportFields.Contains(p.Key)).ToList();
            // Candidates are counted by iStatus thresholds, so a status-3 candidate counts as
            // shortlisted, approved and hired. Rows are kept only if every filter's column is in
            // the row and matches its value ignoring case. With no filters all rows pass, and a
            // filter on a report field that is not one of this query's columns removes every row.
            // iBalance is required minus hired: 5 required and 2 hired give 3, and it goes
            // negative when more are hired than required.
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                    @"select o.iJobOpeningId, o.sName sJobopening, o.iPositionId, p.sName sPosition, o.sLocation, isnull(o.iRequired, 0) iRequired,
                    (select count(*) from mPay_Candidate c where c.iJobOpeningId = o.iJobOpeningId and c.iStatus >= 1) iShortlist,
                    (select count(*) from mPay_Candidate c where c.iJobOpeningId = o.iJobOpeningId and c.iStatus >= 2) iApproved,
                    (select count(*) from mPay_Candidate c where c.iJobOpeningId = o.iJobOpeningId and c.iStatus = 3) iHired
                    from mPay_JobOpening o left join mPay_Position p on p.iPositionId = o.iPositionId
                    where @p0 = 0 or o.iJobOpeningId = @p0 order by o.iJobOpeningId", iJobOpeningId)
                .Where(p => filters.All(f => p.ContainsKey(f.Key) && string.Equals(Helper.GetStringValue(p[f.Key]), f.Value, StringComparison.OrdinalIgnoreCase)))
                .Select(p => new JobPosition
                {
                    iJobOpeningId = Helper.GetIntValue(p["iJobOpeningId"]),
                    sJobopening = Helper.GetStringValue(p["sJobopening"]),
                    iPositionId = Helper.GetIntValue(p["iPositionId"]),
                    sPosition = Helper.GetStringValue(p["sPosition"]),
                    sLocation = Helper.GetStringValue(p["sLocation"]),
                    iRequired = Helper.GetIntValue(p["iRequired"]),
                    iShortlist = Helper.GetIntValue(p["iShortlist"]),
                    iApproved = Helper.GetIntValue(p["iApproved"]),
                    iHired = Helper.GetIntValue(p["iHired"]),
                    iBalance = Helper.GetIntValue(p["iRequired"]) - Helper.GetIntValue(p["iHired"]),
                    Fields = lstFields.ToDictionary(f => f, f => { object value; return p.TryGetValue(f, out value) ? value : null; }),
                }).ToList();
        }
    }
}

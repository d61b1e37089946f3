using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A candidate's interview: the job opening and position, the round, the recruiter, the day (an integer date) and
    /// the time; Fields the values of the candidate fields asked for, by field name.
    /// </summary>
    public class Recruitment
    {
        public int iTransId { get; set; }

        public int iCandidateId { get; set; }

        public string sCandidatename { get; set; }

        public int iJobOpeningId { get; set; }

        public string sJobopening { get; set; }

        public int iPositionId { get; set; }

        public string sPosition { get; set; }

        public int iRoundId { get; set; }

        public string sRound { get; set; }

        public int iRecruiterId { get; set; }

        public string sRecruitment { get; set; }

        public int dDate { get; set; }

        public int dRoundTime { get; set; }

        public Dictionary<string, object> Fields { get; set; }
    }
}

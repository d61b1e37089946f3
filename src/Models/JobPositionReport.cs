/*
 * Holds job position report filters and counts, and fetches report rows. The lookup passes the
 * selected field list, their value map and the job opening id to the training evaluation
 * repository, resolved by name through Factory. Only those three members of the passed object are
 * read; the lookup does not use the other properties.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System.Collections.Generic;

namespace HrmsApi.Models
{
    public class JobPositionReport
    {

        public int iJobOpeningId { get; set; }
        public int iPositionId { get; set; }
        public int iRoundId { get; set; }
        public int iRequiredId { get; set; }
        public string sCandidatename { get; set; }
        public string sPosition { get; set; }
        public string sJobopening { get; set; }
        public string sLocation { get; set; }
        public string sRecruitment { get; set; }
        public int iShortlist { get; set; }
        public int iApproved { get; set; }
        public int iHired { get; set; }
        public int iBalance { get; set; }
        public List<string> selectedfields { get; set; }
        public Dictionary<string, string> selectedfield_values { get; set; }
        public static List<JobPosition> GetJobPositionData(JobPositionReport jobPosition)
        {
            // The empty list is replaced by the repository's result, so the returned contents come
            // only from that call.
            List<JobPosition> JobPositionReportList = new List<JobPosition>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            JobPositionReportList = initiationRepository.getJoppositionData(jobPosition.selectedfields, jobPosition.selectedfield_values, jobPosition.iJobOpeningId);
            return JobPositionReportList;
        }


    }
}

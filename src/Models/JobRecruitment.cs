/*
 * Exposes recruitment lookups and updates as static methods. Each one resolves the training
 * evaluation repository by name through Factory on every call and returns its result. Lookup lists
 * for job openings, positions, rounds and recruiters come back as id-to-name dictionaries.
 * GetJobopeningData passes the filter properties of a JobRecruitment instance, and
 * UpdateScheduledatetime writes rows one at a time. GetLanguagesList queries the language table
 * directly for a given company code. The methods share no state, so they can be called in any
 * order.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.Repository;
using Focus.HRMS.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace HrmsApi.Models
{
    public class JobRecruitment
    {

        public int iTransId { get; set; }
        public int iCandidateId { get; set; }
        public int iJobOpeningId { get; set; }
        public int iPositionId { get; set; }
        public int iRoundId { get; set; }
        public int iRecruiterId { get; set; }
        public string sCandidatename { get; set; }
        public string sPosition { get; set; }
        public string sJobopening { get; set; }
        public string sRecruitment { get; set; }
        public int dDate { get; set; }
        public int dRoundTime { get; set; }
        public Dictionary<int, string> selectedfields { get; set; }

        public  static  Dictionary<int, string> GetJobOpeningList()
        {
            // Each lookup starts with an empty dictionary that the repository's result then
            // replaces.
            Dictionary<int, string> JobOpind = new Dictionary<int, string>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            JobOpind = initiationRepository.GetJobOpeningList();
            return JobOpind;
        }

        public static Dictionary<int, string> GetPositionList()
        {
            Dictionary<int, string> PositionList = new Dictionary<int, string>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            PositionList = initiationRepository.GetPositionList();
            return PositionList;
        }
        public static Dictionary<int, string> GetRoundList()
        {
            Dictionary<int, string> RoundList = new Dictionary<int, string>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            RoundList = initiationRepository.GetRoundList();
            return RoundList;
        }

        public static Dictionary<int, string> GetRecuritmentList()
        {
            Dictionary<int, string> RecuritmentList = new Dictionary<int, string>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            RecuritmentList = initiationRepository.GetRecruitmentList();
            return RecuritmentList;
        }

        public static List<Recruitment> GetJobopeningData(JobRecruitment jobrect)
        {
            List<Recruitment> RecuritmentList = new List<Recruitment>();

            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            // Only the filter ids, dDate and the selectedfields map are passed; the name
            // properties on jobrect are not read.
            RecuritmentList = initiationRepository.getJopopeningData(jobrect.iJobOpeningId,jobrect.iPositionId,jobrect.iRoundId,jobrect.iRecruiterId,jobrect.dDate,jobrect.selectedfields);
            return RecuritmentList;
        }


        /// <summary>
        /// Counts successful updates instead of stopping at a failure. For three rows where the
        /// second update returns false, the loop still tries the third and returns 2. An empty list
        /// returns 0.
        /// </summary>
        public static int UpdateScheduledatetime(List<Recruitment> rect)
        {
            int success = 0;
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            // Count() here is the LINQ extension, so a null list throws before any update is
            // tried.
            for (int i = 0; i < rect.Count(); i++)
                if (initiationRepository.UpdateScheduledatetime(rect[i]))
                {
                    success += 1;
                }
            return success;
        }


        /// <summary>
        /// Returns candidate field data keyed by int, each value a tuple of an int and two strings.
        /// </summary>
        public static Dictionary<int, Tuple<int, string, string>> GetFieldsData()
        {
            Dictionary<int, Tuple<int, string, string>> candidatefeildsdata = new Dictionary<int, Tuple<int, string, string>>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            candidatefeildsdata = initiationRepository.GetCandidateFieldData();
            return candidatefeildsdata;
        }

        public static Dictionary<int, Tuple<int, string, string>> GetJobOpeningData()
        {
            Dictionary<int, Tuple<int, string, string>> jobopeningdata = new Dictionary<int, Tuple<int, string, string>>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            jobopeningdata = initiationRepository.GetCandidateFieldData(); 
            return jobopeningdata;
        }

        /// <summary>
        /// Report field list keyed by int, each value a pair of strings, as the repository returns
        /// it.
        /// </summary>
        public static Dictionary<int, Tuple<string, string>> GetJobOpeningReportFieldsList()
        {
            Dictionary<int, Tuple<string, string>> JobOpeningdata = new Dictionary<int, Tuple<string, string>>();
            InitiateTrainingEvaluationRepository initiationRepository = Factory.GetObject<InitiateTrainingEvaluationRepository>("InitiateTrainingEvaluationRepository");
            JobOpeningdata = initiationRepository.GetJobOpeningReportFieldsList();
            return JobOpeningdata;
        }

        /// <summary>
        /// Reads every row of the supported-language table for the company given by Code, keyed by
        /// iLanguageId with sDescription as the name.
        /// </summary>
        public static Dictionary<int, string> GetLanguagesList(string Code)
        {
            Dictionary<int, string> LanguagesList = new Dictionary<int, string>();
            // Filled by the repository call through ref and not read afterwards.
            string message = "";

            // The SQL is fixed text with no parameters; Code goes to the repository alongside it.
            List<RowValue> rows = Factory.GetObject<ICommonMethodsRepository>("CommonMethodsRepository").GetRowValuesDirect("select iLanguageId, sDescription from cCore_LanguageSupported",Code, ref message);

            for (int i = 0; i < rows.Count(); i++)
            {
                // Helper converts the column values; Dictionary.Add throws if two rows share an
                // iLanguageId.
                LanguagesList.Add(Helper.GetIntValue(rows[i]["iLanguageId"]), Helper.GetStringValue(rows[i]["sDescription"]));
            }
            return LanguagesList;
        }
      
    }
}

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A recruitment candidate (iCandidateId 0 for a new one), or with bytes one of a candidate's files on its way to
    /// the file store.
    /// </summary>
    public class CandidateDS
    {
        public int iCandidateId { get; set; }

        public string sName { get; set; }

        public string sEmail { get; set; }

        public string sMobileNo { get; set; }

        public int iJobOpeningId { get; set; }

        /// <summary>
        /// 0 applied, 1 shortlisted, 2 approved, 3 hired.
        /// </summary>
        public int iStatus { get; set; }

        /// <summary>
        /// The file-store id of the candidate's résumé.
        /// </summary>
        public string sResumeId { get; set; }

        /// <summary>
        /// A file's content.
        /// </summary>
        public byte[] bytes { get; set; }

        /// <summary>
        /// The file's name.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// The field of the candidate's form the file belongs to.
        /// </summary>
        public string sVariableName { get; set; }

        /// <summary>
        /// The file's content type.
        /// </summary>
        public string sModuleName { get; set; }
    }
}

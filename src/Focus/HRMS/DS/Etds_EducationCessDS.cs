namespace Focus.HRMS.DS
{
    /// <summary>
    /// The education cess of an ETDS revision.
    /// </summary>
    public class Etds_EducationCessDS
    {
        public int iEduCessId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

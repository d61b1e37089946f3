namespace Focus.HRMS.DS
{
    /// <summary>
    /// A standard deduction of an ETDS revision.
    /// </summary>
    public class Etds_StandardDeductionDS
    {
        public int iStandardDeductionId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

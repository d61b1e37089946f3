namespace Focus.HRMS.DS
{
    /// <summary>
    /// The medical reimbursement exemption of an ETDS revision.
    /// </summary>
    public class Etds_MedicalReimbursementDS
    {
        public int iMedReimbId { get; set; }

        public int iEtdsDetailsId { get; set; }
    }
}

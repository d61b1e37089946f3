using System.Collections.Generic;

namespace Focus.HRMS.DS
{
    /// <summary>
    /// A revision of the income-tax (ETDS) system parameter: slabs, deductions, exemptions, perquisites and the
    /// components mapped to its fields.
    /// </summary>
    public class EtdsDS
    {
        public EtdsDS()
        {
            etds_DetailsDS = new Etds_DetailsDS();
            etds_DeductionDSList = new List<Etds_DeductionDS>();
        }

        /// <summary>
        /// The system parameter.
        /// </summary>
        public int iTemplateId { get; set; }

        public Etds_DetailsDS etds_DetailsDS { get; set; }

        public List<Etds_SlabRatesDS> etds_SlabRatesDSList1 { get; set; }

        public List<Etds_SlabRatesDS> etds_SlabRatesIndiWomenDSList { get; set; }

        public List<Etds_SlabRatesDS> etds_SlabRatesSrCitizenDSList { get; set; }

        public List<Etds_SlabRatesDS> etds_SlabRatesSrCitizenGreater80DSList { get; set; }

        public List<Etds_SlabRatesDS> etds_SlabRatesSurchargesDSList { get; set; }

        public List<Etds_StandardDeductionDS> etds_StandardDeductionDSList { get; set; }

        public List<IncomeTaxRebateValuesDS> cuPay_IncomeTaxRebateValuesDSList { get; set; }

        public List<Etds_ExemptionGroupDS> etds_ExemptionGroupDSList { get; set; }

        public List<Etds_DeductionDS> etds_DeductionDSList { get; set; }

        public Etds_EducationCessDS educationCessDS { get; set; }

        public Etds_HRADS hRADS { get; set; }

        public Etds_ConveyanceDS conveyanceDS { get; set; }

        public Etds_ChildrenEducationAllowanceDS childrenEducationAllowanceDS { get; set; }

        public Etds_ChildrenHostelAllowanceDS childrenHostelAllowanceDS { get; set; }

        public Etds_LTADS lTADS { get; set; }

        public Etds_LeaveEncashmentDS leaveEncashmentDS { get; set; }

        public Etds_EntertainmentAllowanceDS entertainmentAllowanceDS { get; set; }

        public Etds_ProvidentFundDS providentFundDS { get; set; }

        public Etds_CanteenExpensesDS canteenExpensesDS { get; set; }

        public Etds_GratuityDS gratuityDS { get; set; }

        public Etds_MedicalReimbursementDS medicalReimbursementDS { get; set; }

        public Etds_ProfessionalTaxDS professionalTaxDS { get; set; }

        public List<Etds_SpecialPaysDS> etds_SpecialPaysDSList { get; set; }

        public List<Etds_IncomeFromOtherSourcesDS> etds_IncomeFromOtherSourcesDSList { get; set; }

        public List<PerquisitesDS> etds_PerquisitesDSList { get; set; }

        public List<EtdsMappingFieldsDS> etdsMappingFieldsMappedDSList { get; set; }
    }
}

/*
 * Builds the leave-encashment eligibility data for one employee on a given date. It resolves the
 * employee's pay frequency and the pay period containing that date, then loads the encashable
 * leave details for that period. It returns the leave types with their names, a newly generated
 * document number and the first pay-date value. SaveLeaveEncashment can then send these back as
 * sDocNo, PaymentMonth and the detail dictionary. Any exception is logged, and the caller gets an
 * empty LeaveEncashment instead of an error.
 */
using HrmsApi.Models;
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.UI.Controllers;
using Focus.HRMS.Infrastructure;
using Focus.HRMS.UI.Models;
using Focus.HRMS.Service;
using Focus.HRMS.DS.Service;
using System.Web.Http;
using System.Collections.Generic;
using System.Linq;
using System;

namespace HrmsApi.Controllers
{
    public class LeaveEncashController : BaseController
    {

        [HttpPost]
        public LeaveEncashment GetLeaveEligibility(LeaveEncashment lvEncash)
        {
            LeaveEncashment json = new LeaveEncashment();
            try
            {
                AirticketEncashController company = new AirticketEncashController();
                LeaveEncashmentModel leaveEncashmentModel = new LeaveEncashmentModel();
                LeaveEncashView leaveEncashView = new LeaveEncashView();
                var payFrequencyPeriodRepository = Factory.GetObject<IPayFrequency_PeriodRepository>("PayFrequency_PeriodRepository");
                IGeneralService _generalService = Factory.GetObject<IGeneralService>("GeneralService");
                ILeavesPreferenceService _LeavesPreferenceService = Focus.HRMS.Infrastructure.Factory.GetObject<ILeavesPreferenceService>(
                    "LeavesPreferenceService");

                int intpage = 0;
                int EmpId = Convert.ToInt32(lvEncash.EmpId);
                DateTime dt = Convert.ToDateTime(lvEncash.Date);
                string sql = string.Empty;
                // The document number is drawn before the details are loaded because it is passed
                // into GetLeaveEncahDetails and is also returned so the later save can reuse the
                // same number.
                string sDocNO = _generalService.GetDocumentNo(0, LeaveEncashmentModel.DocumentNoFieldId);
                int paymentMonth = Convert.ToInt32(lvEncash.PaymentType);
                // Every pay-date call here works on the integer date form produced by
                // FPayDate.DateToInt, so the request date is converted once per call into that
                // representation.
                string FreqId = company.GetPayFRequencyId(EmpId, FPayDate.DateToInt(dt, false), intpage);
                List<int> paydates = payFrequencyPeriodRepository.GetPayFrequencyID(Convert.ToInt32(FreqId), FPayDate.DateToInt(dt, false));
                if (paydates.Count() > 0)
                {
                    // The pay-date list is used positionally: entries 1 and 2 are passed as the
                    // period bounds, and entry 0 is passed separately and later returned as
                    // PaymentMonth.
                    leaveEncashView = leaveEncashmentModel.GetLeaveEncahDetails(EmpId, FPayDate.DateToInt(dt, false), intpage, 15,
                      paydates[1], paydates[2], sql, sDocNO, paydates[0], PayrollType.None, PayrollRefType.CalculationPayroll, paymentMonth, 0);

                }

                Dictionary<int, string> dict = new Dictionary<int, string>();
                // When the pay-date list came back empty, leaveEncashView stays the fresh instance
                // created above, so this loop depends on that default list.
                foreach (LeaveEncash_DetailsView details in leaveEncashView.LeaveEncash_DetailsViewList)
                {
                    // Dictionary.Add throws on a repeated leave type, which would send control to
                    // the catch block and discard the whole result.
                    dict.Add(details.iLeaveType,details.sLeaveName);
                }
                json.dictLeaveEncash_DetailsView = dict;
                json.sDocNo = sDocNO;
                json.PaymentMonth = paydates[0] ;
            }
            catch (Exception ex)
            {
                Focus.HRMS.DS.Common.Logger.Error(ex);
                // Replacing json drops any fields set before the failure, so the caller never
                // receives a partly filled response.
                json = new LeaveEncashment();
            }
            return json;
        }
    }
}

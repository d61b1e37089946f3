/*
 * Exposes a Web API action that passes the posted candidate record to
 * payFrequencyEmp.SaveRecord_CandidateDetails and returns its integer result unchanged.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Focus.HRMS.DS;
using HrmsApi.Models;

namespace HrmsApi.Controllers
{
    public class CandidateController : BaseController
    {

        public Int32 Set(CandidateDS candidateDS)
        {
            HrmsApi.Models.payFrequencyEmp obj = new HrmsApi.Models.payFrequencyEmp();
            return obj.SaveRecord_CandidateDetails(candidateDS);
         
        }
    }
}

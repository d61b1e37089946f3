/*
 * Reads and saves pay frequencies with their nested revisions and periods. FindAll loads the three
 * tables once each and nests them in memory by iPayFrequencyId. Save writes the frequency first,
 * so its id, new or existing, can be stamped on every revision and period written after it. All
 * SQL goes through the private Query helper against the logged-in company's database.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    /// <summary>
    /// The pay frequencies (cPay_PayFrequency), their revisions (cPay_PayFrequency_Details) and periods
    /// (cuPay_PayFrequencyPeriod_Details).
    /// </summary>
    public class PayFrequencyService
    {
        private static List<RowValue> Query(string sQuery, params object[] values)
        {
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode, sQuery, values);
        }

        /// <summary>
        /// Every pay frequency with its revisions and periods.
        /// </summary>
        public IResponseMessage FindAll(PayFrequencyRequestMessage request)
        {
            // Periods and revisions are each fetched in full once and filtered per frequency
            // below, rather than queried per frequency.
            List<RowValue> periods = Query("select * from cuPay_PayFrequencyPeriod_Details order by dFromDate");
            List<RowValue> details = Query("select * from cPay_PayFrequency_Details order by dDateofRevision");
            // iTransId mirrors iPayFrequencyId. Each revision's payFrequency_PeriodList gets every
            // period of its frequency, since periods are matched on iPayFrequencyId only and not
            // on the revision.
            return new PayFrequencyResponseMessage
            {
                FrequencyList = Query("select * from cPay_PayFrequency order by iPayFrequencyId").Select(f => new PayFrequencyDS
                {
                    iTransId = Helper.GetIntValue(f["iPayFrequencyId"]),
                    iPayFrequencyID = Helper.GetIntValue(f["iPayFrequencyId"]),
                    sName = Helper.GetStringValue(f["sName"]),
                    IsDefault = Helper.GetIntValue(f["bDefault"]) == 1,
                    payFrequencyDetailsList = details.Where(d => Helper.GetIntValue(d["iPayFrequencyId"]) == Helper.GetIntValue(f["iPayFrequencyId"]))
                        .Select(d => new PayFrequency_DetailsDS
                        {
                            iTransId = Helper.GetIntValue(d["iPayFrequencyDetailsId"]),
                            iPayFrequencyDetailsId = Helper.GetIntValue(d["iPayFrequencyDetailsId"]),
                            iPayFrequencyID = Helper.GetIntValue(d["iPayFrequencyId"]),
                            dDateofApplicable = Helper.GetIntValue(d["dDateofApplicable"]),
                            dDateofRevision = Helper.GetIntValue(d["dDateofRevision"]),
                            iFrequencies = Helper.GetIntValue(d["iFrequencies"]),
                            payFrequency_PeriodList = periods.Where(p => Helper.GetIntValue(p["iPayFrequencyId"]) == Helper.GetIntValue(f["iPayFrequencyId"]))
                                .Select(p => new PayFrequency_PeriodDS
                                {
                                    iPayFrequencyPeriodId = Helper.GetIntValue(p["iPayFrequencyPeriodId"]),
                                    sPeriodName = Helper.GetStringValue(p["sPeriodName"]),
                                    dFromDate = Helper.GetIntValue(p["dFromDate"]),
                                    dToDate = Helper.GetIntValue(p["dToDate"])
                                }).ToList()
                        }).ToList()
                }).ToList(),
                Acknowledge = AcknowledgeType.Success
            };
        }

        /// <summary>
        /// Saves the pay frequency (a new one when iPayFrequencyID is 0; made the only default one when IsDefault),
        /// its revisions (request.iDetailsID the stored revision the first one updates, 0 to add them) and the
        /// periods they hold; answers the frequency saved.
        /// </summary>
        public IResponseMessage Save(PayFrequencyRequestMessage request)
        {
            PayFrequencyDS frequency = request.payFrequencyDS;
            // Clearing every default before this frequency is written leaves it the only one with
            // bDefault 1; if done after the write, it would clear this one too.
            if (frequency.IsDefault)
                Query("update cPay_PayFrequency set bDefault = 0");
            // An existing id is updated in place; an id of 0 inserts a new row and takes its id
            // from scope_identity().
            if (frequency.iPayFrequencyID > 0)
                Query("update cPay_PayFrequency set sName = @p1, bDefault = @p2 where iPayFrequencyId = @p0", frequency.iPayFrequencyID, frequency.sName, Helper.GetBoolToInt(frequency.IsDefault));
            else
                frequency.iPayFrequencyID = Helper.GetIntValue(Query("insert into cPay_PayFrequency (sName, bDefault) values (@p0, @p1); select scope_identity() as iPayFrequencyId",
                    frequency.sName, Helper.GetBoolToInt(frequency.IsDefault))[0]["iPayFrequencyId"]);
            frequency.iTransId = frequency.iPayFrequencyID;
            // iDetailsId applies only to the first revision in the list. It is reset to 0 after
            // use, so with iDetailsID 12 and three revisions, row 12 is updated and two new rows
            // are inserted.
            int iDetailsId = request.iDetailsID;
            // A null list is treated as empty, so the frequency alone is saved.
            foreach (PayFrequency_DetailsDS detail in frequency.payFrequencyDetailsList ?? new List<PayFrequency_DetailsDS>())
            {
                detail.iPayFrequencyID = frequency.iPayFrequencyID;
                if (iDetailsId > 0)
                    Query("update cPay_PayFrequency_Details set dDateofApplicable = @p1, dDateofRevision = @p2, iFrequencies = @p3 where iPayFrequencyDetailsId = @p0",
                        iDetailsId, detail.dDateofApplicable, detail.dDateofRevision, detail.iFrequencies);
                else
                    iDetailsId = Helper.GetIntValue(Query(@"insert into cPay_PayFrequency_Details (iPayFrequencyId, dDateofApplicable, dDateofRevision, iFrequencies)
                        values (@p0, @p1, @p2, @p3); select scope_identity() as iPayFrequencyDetailsId",
                        detail.iPayFrequencyID, detail.dDateofApplicable, detail.dDateofRevision, detail.iFrequencies)[0]["iPayFrequencyDetailsId"]);
                // Writing the id back lets the response carry the stored revision ids.
                detail.iPayFrequencyDetailsId = detail.iTransId = iDetailsId;
                iDetailsId = 0;
                foreach (PayFrequency_PeriodDS period in detail.payFrequency_PeriodList ?? new List<PayFrequency_PeriodDS>())
                {
                    // A period with id 0 takes the current maximum plus one, e.g. 41 when 40 is
                    // the highest, or 1 on an empty table.
                    if (period.iPayFrequencyPeriodId == 0)
                        period.iPayFrequencyPeriodId = Helper.GetIntValue(Query("select isnull(max(iPayFrequencyPeriodId), 0) + 1 n from cuPay_PayFrequencyPeriod_Details")[0]["n"]);
                    // Deleting and then inserting acts as an upsert keyed on the period id;
                    // periods are stored against the frequency, not the revision.
                    Query(@"delete from cuPay_PayFrequencyPeriod_Details where iPayFrequencyPeriodId = @p0;
                        insert into cuPay_PayFrequencyPeriod_Details (iPayFrequencyPeriodId, iPayFrequencyId, sPeriodName, dFromDate, dToDate) values (@p0, @p1, @p2, @p3, @p4)",
                        period.iPayFrequencyPeriodId, frequency.iPayFrequencyID, period.sPeriodName, period.dFromDate, period.dToDate);
                }
            }
            // The response echoes the request's objects with the ids assigned above.
            return new PayFrequencyResponseMessage { FrequencyList = new List<PayFrequencyDS> { frequency }, Acknowledge = AcknowledgeType.Success };
        }
    }
}

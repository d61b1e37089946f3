/*
 * Maintains time cards, called swipe cards here, with their detail rows, tags and daily component
 * inputs. It also resolves shifts from the CTC matrix. Save handles a whole card through the
 * swipe-card model and then stores the per-row extras. SaveSwipeCardDetailsRow and
 * DeleteSwipeCardDetailsRow work on a single row directly. Both rewrite, or remove, that row's
 * tags and daily inputs together with it. The matrix methods choose the revisions in effect on a
 * given date.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Common;
using Focus.HRMS.DS.Messages;
using Focus.HRMS.DS.Repository;
using Focus.HRMS.DS.Service;
using Focus.HRMS.UI.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Focus.HRMS.Service
{
    public class SwipeCardService : ISwipeCardService
    {
        /// <summary>
        /// Whether the day lies within the leave, half days at its ends included; iLeaveTypeId (0 from the callers)
        /// does not narrow it.
        /// </summary>
        public bool IsLeave(LeaveApplicationDS leave, long dDate, int iLeaveTypeId)
        {
            return dDate >= leave.dFromDate && dDate <= leave.dToDate;
        }

        public bool IsPublicHoliday(List<long> lstHolidays, long dDate)
        {
            // A null list means no holidays, so the day is never one.
            return lstHolidays != null && lstHolidays.Contains(dDate);
        }

        public bool IsWeeklyOff(List<long> lstWeeklyOffs, long dDate)
        {
            return lstWeeklyOffs != null && lstWeeklyOffs.Contains(dDate);
        }

        public bool IsOptionalHoliday(List<long> lstOptionalHolidays, long dDate)
        {
            return lstOptionalHolidays != null && lstOptionalHolidays.Contains(dDate);
        }

        /// <summary>
        /// A new card takes the next time-card document number unless it has one, and the time-card entry type; a
        /// stored one keeps its document number and type.
        /// </summary>
        public IResponseMessage Save(SwipeCardRequestMessage request)
        {
            SwipeCardDS card = request.swipecardDS;
            SwipeCardModel model = new SwipeCardModel();
            try
            {
                // A positive iTransId must name an existing card; otherwise a failure message is
                // returned before anything is written.
                SwipeCardView stored = card.iTransId > 0 ? model.FindBy(card.iTransId, 0, 0, 0, 0, 0, 0) : null;
                if (card.iTransId > 0 && stored == null)
                    return new SwipeCardResponseMessage { Acknowledge = AcknowledgeType.Failure, Message = "No swipe card " + card.iTransId + "." };
                if (string.IsNullOrEmpty(card.sDocNo))
                    card.sDocNo = stored != null ? stored.sDocNo : new GeneralService().GetDocumentNo(0, SwipeCardModel.DocumentNoFieldId);
                card.iSwipeType = stored != null ? stored.iSwipeType : model.TimecardEntryType();
                // Detail rows without their own employee take the card's employee.
                // isImportValidate is set on every row passed to the model.
                List<SwipeCard_DetailsDS> rows = card.swipeCardDetailsList ?? new List<SwipeCard_DetailsDS>();
                SwipeCardView view = new SwipeCardView
                {
                    swipeCardDS = card,
                    SwipeCard_DetailsViewList = rows.Select(r => new SwipeCard_DetailsView
                    {
                        iBodyId = r.iBodyId,
                        iEmpId = (r.iEmpId > 0 ? r.iEmpId : card.iEmpId).ToString(),
                        iShiftId = r.iShiftId,
                        dDateIn = r.dDateIn,
                        dTimeIn = r.dTimeIn,
                        dDateOut = r.dDateOut,
                        dTimeOut = r.dTimeOut,
                        iTagList = r.iTagList,
                        isImportValidate = true
                    }).ToList()
                };
                model.getSave(view);
                for (int i = 0; i < rows.Count; i++)
                {
                    // Body ids are copied back by index, so this relies on getSave keeping the
                    // detail list in the same order.
                    rows[i].iBodyId = view.SwipeCard_DetailsViewList[i].iBodyId;
                    rows[i].iSwipeCardId = rows[i].iTransId = card.iTransId;
                    // Hidden status and leave group name are written here, outside the model save.
                    // The row's daily inputs are deleted and then re-inserted, so the stored
                    // inputs always equal the row's current dictionary.
                    CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                        @"update tPay_SwipeCard_Details set iHiddenStatus = @p1, sLeaveGroupName = @p2 where iBodyId = @p0;
                          delete from tPay_SwipeCard_DailyInputs where iBodyId = @p0", rows[i].iBodyId, rows[i].iHiddenStatus, rows[i].sLeaveGroupName);
                    foreach (KeyValuePair<int, decimal> input in rows[i].DailyInputs ?? new Dictionary<int, decimal>())
                        CommonMethodsRepository.Query(Helper.LoginCompanyCode, "insert into tPay_SwipeCard_DailyInputs (iBodyId, iComponentId, fValue) values (@p0, @p1, @p2)",
                            rows[i].iBodyId, input.Key, input.Value);
                }
                return new SwipeCardResponseMessage { Acknowledge = AcknowledgeType.Success };
            }
            catch (Exception ex)
            {
                // Any exception is logged, and its message is returned as a failure rather than
                // thrown.
                Logger.Error(ex);
                return new SwipeCardResponseMessage { Acknowledge = AcknowledgeType.Failure, Message = ex.Message };
            }
        }

        public int getShiftFromCTCMatrix(int iEmpId, List<IdValuePair<string>> lstTagValues, long iToDate)
        {
            Dictionary<int, string> values = new Dictionary<int, string>();
            // Tag values given in the request win; empty values and "0" count as not given.
            foreach (IdValuePair<string> tag in lstTagValues.Where(t => !string.IsNullOrEmpty(t.Value) && t.Value != "0"))
                values[tag.ID] = tag.Value;
            int iPayGroupId = new ImportModel().GetPayGroupIdUsingEmpId(iEmpId);
            List<TagDetailsDS> tags = new DailyPayrollService().PagTagDetails(iPayGroupId);
            List<string> own = new DailyPayrollService().LoadTagDetails(iEmpId, iToDate, iPayGroupId);
            // Each pay-group tag is paired with the employee's own value at the same position, up
            // to the shorter list. That value fills only the modules the request left open.
            for (int i = 0; i < tags.Count && i < own.Count; i++)
                if (!values.ContainsKey(tags[i].iERPModuleId))
                    values[tags[i].iERPModuleId] = own[i];
            // A matrix qualifies when it has any revision dated on or before iToDate and every one
            // of its entries matches. For example, a matrix needing module 5 = "A" and 7 = "B"
            // matches the values {5:"A", 7:"B", 9:"C"}, since extra values do not count against
            // it. The lowest matching matrix id wins, and 0 means no match.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select m.iCtcMatrixShiftId, m.iERPModuleId, m.sTagValue from cPay_CtcMatrix m
                  where exists (select 1 from cPay_CtcMatrixShift s where s.iCtcMatrixShiftId = m.iCtcMatrixShiftId and s.dDateofRevision <= @p0)
                  order by m.iCtcMatrixShiftId", iToDate)
                .GroupBy(r => Helper.GetIntValue(r["iCtcMatrixShiftId"]))
                .Where(g => g.All(r => values.ContainsKey(Helper.GetIntValue(r["iERPModuleId"])) && values[Helper.GetIntValue(r["iERPModuleId"])] == Helper.GetStringValue(r["sTagValue"])))
                .Select(g => g.Key).FirstOrDefault();
        }

        public Dictionary<int, List<int>> GetCtcMatrixShiftmaster(long dToDate)
        {
            // For each matrix, this keeps the shifts of its latest revision dated on or before
            // dToDate. With revisions at 100 and 200 and a dToDate of 150, revision 100's shifts
            // are used. A matrix with no such revision is left out.
            return CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select s.iCtcMatrixShiftId, s.iShiftId from cPay_CtcMatrixShift s
                  where s.dDateofRevision = (select max(x.dDateofRevision) from cPay_CtcMatrixShift x where x.iCtcMatrixShiftId = s.iCtcMatrixShiftId and x.dDateofRevision <= @p0)
                  order by s.iCtcMatrixShiftId, s.iShiftId", dToDate)
                .GroupBy(r => Helper.GetIntValue(r["iCtcMatrixShiftId"]))
                .ToDictionary(g => g.Key, g => g.Select(r => Helper.GetIntValue(r["iShiftId"])).ToList());
        }

        public int SaveSwipeCardDetailsRow(SwipeCard_DetailsDS swipeCard_DetailsDS)
        {
            SwipeCard_DetailsDS row = swipeCard_DetailsDS;
            // The parent card id comes from iSwipeCardId, or from iTransId when that is not set. A
            // missing card returns 0 and writes nothing.
            int iSwipeCardId = row.iSwipeCardId > 0 ? row.iSwipeCardId : row.iTransId;
            if (CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iTransId from tPay_SwipeCard where iTransId = @p0", iSwipeCardId).Count == 0)
                return 0;
            // Array positions match @p0 to @p9. The insert uses only @p0 to @p8, because iBodyId
            // comes from the identity.
            object[] values = { iSwipeCardId, row.iEmpId, row.iShiftId, row.dDateIn, row.dTimeIn, row.dDateOut, row.dTimeOut, row.iHiddenStatus, row.sLeaveGroupName, row.iBodyId };
            if (row.iBodyId > 0)
            {
                // The select after the update confirms the row exists under this card. A row that
                // is missing or belongs to another card returns 0.
                if (CommonMethodsRepository.Query(Helper.LoginCompanyCode, @"update tPay_SwipeCard_Details set iEmpId = @p1, iShiftId = @p2, dDateIn = @p3, dTimeIn = @p4,
                        dDateOut = @p5, dTimeOut = @p6, iHiddenStatus = @p7, sLeaveGroupName = @p8 where iBodyId = @p9 and iSwipeCardId = @p0;
                        select iBodyId from tPay_SwipeCard_Details where iBodyId = @p9 and iSwipeCardId = @p0", values).Count == 0)
                    return 0;
            }
            else
                row.iBodyId = Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                    @"insert into tPay_SwipeCard_Details (iSwipeCardId, iEmpId, iShiftId, dDateIn, dTimeIn, dDateOut, dTimeOut, iHiddenStatus, sLeaveGroupName)
                      values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8); select scope_identity() as iBodyId", values)[0]["iBodyId"]);
            row.iSwipeCardId = row.iTransId = iSwipeCardId;
            // Tags and daily inputs are fully replaced, and each tag keeps its list position in
            // iPosition.
            CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                "delete from tPay_SwipeCard_Tags where iBodyId = @p0; delete from tPay_SwipeCard_DailyInputs where iBodyId = @p0", row.iBodyId);
            List<string> tags = row.iTagList ?? new List<string>();
            for (int i = 0; i < tags.Count; i++)
                CommonMethodsRepository.Query(Helper.LoginCompanyCode, "insert into tPay_SwipeCard_Tags (iBodyId, iPosition, sValue) values (@p0, @p1, @p2)", row.iBodyId, i, tags[i]);
            foreach (KeyValuePair<int, decimal> input in row.DailyInputs ?? new Dictionary<int, decimal>())
                CommonMethodsRepository.Query(Helper.LoginCompanyCode, "insert into tPay_SwipeCard_DailyInputs (iBodyId, iComponentId, fValue) values (@p0, @p1, @p2)",
                    row.iBodyId, input.Key, input.Value);
            return row.iBodyId;
        }

        public int DeleteSwipeCardDetailsRow(SwipeCard_DetailsDS swipeCard_DetailsDS)
        {
            // Rows are counted before the delete, so the result is what existed, and 0 means
            // nothing was removed. Tags and inputs are deleted before the detail row itself.
            int iRows = CommonMethodsRepository.Query(Helper.LoginCompanyCode, "select iBodyId from tPay_SwipeCard_Details where iBodyId = @p0",
                swipeCard_DetailsDS.iBodyId).Count;
            CommonMethodsRepository.Query(Helper.LoginCompanyCode, @"delete from tPay_SwipeCard_Tags where iBodyId = @p0;
                delete from tPay_SwipeCard_DailyInputs where iBodyId = @p0; delete from tPay_SwipeCard_Details where iBodyId = @p0", swipeCard_DetailsDS.iBodyId);
            return iRows;
        }
    }
}

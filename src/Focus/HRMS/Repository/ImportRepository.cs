/*
 * Writes imported swipe-card rows and lists the employees of a pay group. Each detail row is
 * matched on card, employee, date in and date out. A match has its shift and times updated;
 * otherwise a new row is inserted. Either way the row's tags are then written in list order under
 * its iBodyId. The employee list reads each employee's highest revision.
 */
using Focus.HRMS.DS;
using Focus.HRMS.DS.Repository;
using System.Collections.Generic;

namespace Focus.HRMS.Repository
{
    public class ImportRepository : IImportRepository
    {
        public int UpdateAndInsertSwipecardDetails(List<SwipeCardDS> lstSwipeCards)
        {
            int count = 0;
            foreach (SwipeCardDS card in lstSwipeCards)
            {
                foreach (SwipeCard_DetailsDS row in card.swipeCardDetailsList)
                {
                    List<RowValue> stored = CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                        "select iBodyId from tPay_SwipeCard_Details where iSwipeCardId = @p0 and iEmpId = @p1 and dDateIn = @p2 and dDateOut = @p3",
                        row.iSwipeCardId, row.iEmpId, row.dDateIn, row.dDateOut);
                    object[] values = { row.iSwipeCardId, row.iEmpId, row.iShiftId, row.dDateIn, row.dTimeIn, row.dDateOut, row.dTimeOut };
                    // A match reuses the stored iBodyId and deletes its old tags before the loop
                    // below adds the new ones, so a reimport replaces the tag list instead of
                    // appending to it. Only the first match is used.
                    if (stored.Count > 0)
                    {
                        row.iBodyId = Helper.GetIntValue(stored[0]["iBodyId"]);
                        CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                            "update tPay_SwipeCard_Details set iShiftId = @p0, dTimeIn = @p1, dTimeOut = @p2 where iBodyId = @p3; delete from tPay_SwipeCard_Tags where iBodyId = @p3",
                            row.iShiftId, row.dTimeIn, row.dTimeOut, row.iBodyId);
                    }
                    else
                        row.iBodyId = Helper.GetIntValue(CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                            @"insert into tPay_SwipeCard_Details (iSwipeCardId, iEmpId, iShiftId, dDateIn, dTimeIn, dDateOut, dTimeOut)
                              values (@p0, @p1, @p2, @p3, @p4, @p5, @p6); select scope_identity() as iBodyId", values)[0]["iBodyId"]);
                    // A null tag list writes no tags, and on a matched row its old tags stay
                    // deleted. iPosition holds the list index, so tags ["A","B"] become positions
                    // 0 and 1.
                    List<string> tags = row.iTagList ?? new List<string>();
                    for (int i = 0; i < tags.Count; i++)
                        CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                            "insert into tPay_SwipeCard_Tags (iBodyId, iPosition, sValue) values (@p0, @p1, @p2)", row.iBodyId, i, tags[i]);
                    // Counts detail rows written, whether updated or inserted, not cards.
                    count++;
                }
            }
            return count;
        }

        public Dictionary<int, string> GetEmployeeListUsingPayGroup(int iPayGroup, long dToDate, long dFromDate, int iPayBatchId)
        {
            Dictionary<int, string> employees = new Dictionary<int, string>();
            // Batch id 0 keeps every batch. An employee is kept if the last working date is empty
            // (null or 0) or falls on or after dFromDate. Names are keyed by iMasterId.
            foreach (RowValue row in CommonMethodsRepository.Query(Helper.LoginCompanyCode,
                @"select e.iMasterId, e.sName from mPay_Employee e inner join muPay_Employee r on r.iMasterId = e.iMasterId
                  and r.iRevisionId = (select max(iRevisionId) from muPay_Employee where iMasterId = e.iMasterId)
                  where r.iPayGroup = @p0 and (@p1 = 0 or r.iPayBatchId = @p1) and (isnull(r.dLastWorkingDate, 0) = 0 or r.dLastWorkingDate >= @p2)
                  order by e.iMasterId", iPayGroup, iPayBatchId, dFromDate))
                employees[Helper.GetIntValue(row["iMasterId"])] = Helper.GetStringValue(row["sName"]);
            return employees;
        }
    }
}

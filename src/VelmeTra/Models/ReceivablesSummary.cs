/*
 * Answers a Dialogflow fulfillment request with totals from a company's accounting tables. It
 * builds one SQL query from the intent's parameters, runs it, and replies with up to 50 formatted
 * rows. The data set parameter picks the from clause, the base where clause and which amount
 * column is summed. The display value, grouping, sort, threshold, average and date parameters add
 * the select list, group by, having and order by. Each tag named in the parameters adds a filter
 * or join. All pieces are local strings joined in a fixed order, so every step only appends to
 * what earlier steps wrote. After the reply text is built, a second query for the rows behind the
 * summary is stored in an AIResult and handed to AIResult.ExecuteMethod.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Google.Apis.Dialogflow.v2.Data;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace VelmeTra.Models
{
    /// <summary>
    /// Has no fields; every query piece is a local of PostReceivablesSummary, so calls share no
    /// state through an instance.
    /// </summary>
    public class ReceivablesSummary
    {
        /// <summary>
        /// Returns the reply text and fills an AIResult along the way. bReceivable sets the sign
        /// that reference-based data sets keep, and several data sets overwrite it by name.
        /// iStockBalances 1 forces the stock balance data set. iStockBalances 2 turns an empty data
        /// set or "bills" into sales. The reply is one line per row read, "No result" when nothing
        /// was written, or a fixed error text when the query fails.
        /// </summary>
        public GoogleCloudDialogflowV2WebhookResponse PostReceivablesSummary(GoogleCloudDialogflowV2WebhookRequest obj, bool bReceivable, int iStockBalances)
        {
            // The company id chosen from the session is used for the tag list, for child id
            // lookups and for the connection string.
            int iCoId = FCommon.GetCoId(obj.Session.ToString());
            // The tag list is JSON with FaTag, InvTag, NoTags and a TagData array whose entries
            // carry a name in N and a tag id in I.
            string tagList = Pronghorn.GetTagNamesPH(iCoId);
            // An empty tag list is a company without tags.
            JObject jsonText = JObject.Parse(tagList == "" ? "{\"FaTag\":0,\"InvTag\":0,\"NoTags\":0,\"TagData\":[]}" : tagList);
            int NoTags = (int)jsonText["NoTags"];
            // FaTag and InvTag are the two tag ids stored directly in tCore_Data_0 columns iFaTag
            // and iInvTag. Ids 1 and 2 are account and product. Every other tag id is reached
            // through tCore_Data_Tags_0.
            int FaTag = (int)jsonText["FaTag"];
            int InvTag = (int)jsonText["InvTag"];
            // -1 means a row with no label column prints nothing in the reader loop's default
            // branch. Receipts and tag display values set it to 1 so their single string column is
            // printed.
            int queryInfo = -1;
            // Master tables to join as tg<id> aliases, each id added at most once because every
            // add is guarded by Exists.
            List<CTagDetails> listData = new List<CTagDetails>();
            // Copies the parameters into a case-insensitive dictionary, so "displayvalue" and
            // "DisplayValue" find the same entity.
            Dictionary<string, object> ParamsD = new Dictionary<string, object>(obj.QueryResult.Parameters, StringComparer.InvariantCultureIgnoreCase);
            string DisplayVal = FCommon.ExtractEntity(ParamsD, "DisplayValue");
            string DisplayVal2 = FCommon.ExtractEntity(ParamsD, "DisplayValue1");
            
            // DisplayValue1 is the fallback for the display value. DisplayVal2 keeps its own value
            // for the tag display branch, which reads it to choose between Amount and Quantity.
            if (DisplayVal == "")
                DisplayVal = DisplayVal2;

            string DataSet = FCommon.ExtractEntity(ParamsD, "DataSet");
            string DataSet2 = FCommon.ExtractEntity(ParamsD, "DataSet1");

            // When only DataSet1 was given it becomes the data set and is cleared, so DataSet2
            // stays non-empty only when both were given. It is read only in ParseInfo.
            if (DataSet == "")
            {
                DataSet = DataSet2;
                DataSet2 = "";
            }

            string GroupBy = FCommon.ExtractEntity(ParamsD, "GroupBy");
            string Sort = FCommon.ExtractEntity(ParamsD, "Sort");
            string Threshold = FCommon.ExtractEntity(ParamsD, "Threshold");
            string howmany = FCommon.ExtractEntity(ParamsD, "number");
            double howmanyValue;
            // Only text that parses as an invariant-culture decimal with an optional leading sign
            // is kept. Text such as "1,000" or "1e3" is cleared, and an empty count later defaults
            // to 1 for top queries. The string itself, not howmanyValue, is what goes into the
            // SQL.
            if (!double.TryParse(howmany, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out howmanyValue))
                howmany = "";
            // The date period arrives as JSON text with startDate and endDate, and is empty when
            // the user named no period.
            string DatePeriod = FCommon.ExtractJason(ParamsD, "date-period");
            string EntityTag = FCommon.ExtractEntity(ParamsD, "TagNames");
            string average = FCommon.ExtractEntity(ParamsD, "average");
            string StrCond = "";
            string fromStr = "";
            string StrJoin = "";
            string DataStr = "";
            string condStr = "";
            string SelQueryStr = "";
            string OrderStr = "";
            string GroupByStr = "";
            string fieldStr = "";
            string getxmlstr="";
            bool IsIndta = false;
            bool bFaTag = false;
            // Today in the same integer form as the iDueDate columns, so due and overdue compare
            // it directly in SQL.
            int iToday = FCommon.ConvertDateToFocus(DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
            int i = 0;
            // True when StrCond is still empty and the next filter must start with "where" instead
            // of "and".
            bool bWhere = false;
            // Set whenever any clause refers to h, so tCore_Header_0 is joined as h in the shared
            // tail.
            bool bJoin = false;
            // Chooses the summed amount: 0 is d.mAmount2, 1 is r.mAmount from reference rows, 2 is
            // p.pamt, the per-reference balance.
            int dfillType = 0;
            bool bIndtahAccess = false;
            // Collects column headings, rows, result type and the detail query for
            // AIResult.ExecuteMethod.
            AIResult result = new AIResult();
            // default cases
            bool bGetQuantity = false;
            // A balance asked for as a quantity is read as a stock balance, not a ledger balance.
            if (DisplayVal=="quantity" && DataSet=="balance")
            {
                DataSet = "stock balance";
            }
            if (iStockBalances==1)
                DataSet = "stock balance";
            if (iStockBalances == 2 && DataSet == "")
                DataSet = "sales";
            if (iStockBalances == 2 && DataSet == "bills")
                DataSet = "sales";

            // A tag named without an explicit grouping groups by that tag. For example TagNames
            // "Branch" gives "by Branch", which the later switches match against the TagData
            // names.
            if (GroupBy=="" && EntityTag != "")
            {
                GroupBy = "by " + EntityTag;
            }
            // Each data set sets DataStr (the from clause, with d always aliasing a data row and r
            // and p aliasing reference rows), StrCond (the opening where clause, which may use h
            // and tg1), dfillType, and bJoin when h is used. A data set that is not listed leaves
            // DataStr and StrCond empty.
            switch (DataSet.ToLower())
            {
                case "payment" :
                case "cash outflow":
                    if (DataSet.ToLower() == "payment")
                    {
                        // Payments read data rows once and keep vouchers whose type byte, masked
                        // with 0xff00, equals the code given.
                        DataStr = string.Format(" from tCore_Data_0 d ");
                        StrCond = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} ", 0x1300);

                    }
                    else
                    {
                        // The union returns each unsuspended row twice: once with iCode and
                        // mAmount1 renamed to iBookNo and mAmount2, and once as stored. Later
                        // joins and filters on d.iBookNo and d.mAmount2 therefore see both account
                        // and amount pairs.
                        DataStr = @" from (
                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0
                        union all
                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0
                        ) d";
                        if (DataSet.ToLower() == "payment")
                        {
                            StrCond = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} ", 0x1300);
                        }
                        else
                        {
                            // Cash outflow keeps positive amounts on accounts whose
                            // tg1.iAccountType is one of the three listed. tg1 exists only because
                            // Account is added to listData just below.
                            StrCond = $" where h.bUpdateFA=1 and h.bSuspended=0 and mAmount2>0.0 and (tg1.iAccountType=1 or tg1.iAccountType=2 or tg1.iAccountType=35) ";
                        }
                    }
                    // Adding Account (id 1) makes the final join loop bring in mCore_Account as
                    // tg1, which the where clause above refers to.
                    if (!listData.Exists(x => x.id == 1))
                    { listData.Add(new CTagDetails("Account", 1)); }
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "cash inflow":
                    DataStr = @" from (
                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0
                        union all
                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0
                        ) d";

                    // Cash inflow is the same union and account filter as cash outflow, but keeps
                    // negative amounts.
                    StrCond = $" where h.bUpdateFA=1 and h.bSuspended=0 and mAmount2<0.0 and (tg1.iAccountType=1 or tg1.iAccountType=2 or tg1.iAccountType=35) ";
                    if (!listData.Exists(x => x.id == 1))
                    { listData.Add(new CTagDetails("Account", 1));}
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "cash balance":
                    DataStr = @" from (
                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0
                        union all
                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0
                        ) d";

                    // Cash balance has no sign filter, so the sum nets inflows against outflows on
                    // the same accounts.
                    StrCond = $" where h.bUpdateFA=1 and h.bSuspended=0 and (tg1.iAccountType=1 or tg1.iAccountType=2 or tg1.iAccountType=35) ";
                    if (!listData.Exists(x => x.id == 1))
                    { listData.Add(new CTagDetails("Account", 1));}
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "balance":
                    DataStr = @" from (
                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0
                        union all
                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0
                        ) d";
                    // Balance filters only on the header, so no tg1 is needed and Account is
                    // joined only if a grouping or tag asks for it.
                    StrCond = $" where h.bUpdateFA=1 and h.bSuspended=0";

                    dfillType = 0;
                    bJoin = true;
                    break;
                case "":
                case "bills":
                    DataStr = " from tCore_Refrn_0 r join tCore_Data_0 d on r.iBodyId=d.iBodyId";
                    // Bills read open reference rows (iRefType 0) with their data rows. A
                    // receivable question keeps r.mAmount below zero and a payable one keeps it
                    // above zero. Nothing here uses h, so the header is joined only if a later
                    // step needs it.
                    StrCond = $" where r.iRefType=0 and r.mAmount{(bReceivable ? '<' : '>')}0";
                    dfillType = 1;
                    break;
                case "receipts":
                    DataStr = string.Format(" from tCore_Data_0 d ");
                    StrCond = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} ", 0x1200);
                    // Receipts mirror payments with a different voucher type code. queryInfo 1
                    // lets a single unlabeled string column print.
                    queryInfo = 1;
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "due payable":
                case "due receivable":
                case "due bills":
                    // "due payable" and "due receivable" fix the sign, while "due bills" keeps the
                    // caller's bReceivable.
                    if (DataSet.ToLower() =="due payable")
                    {
                        bReceivable = false;
                    }
                    else if (DataSet.ToLower() == "due receivable")
                    {
                        bReceivable = true;
                    }
                    // p sums mBaseAmount over all reference rows of each iRef and keeps references
                    // whose balance has the chosen sign. It is joined back to the opening
                    // reference row (iRefType 0) for its due date and data row.
                    DataStr = $@" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {(bReceivable ? '<' : '>')}0 )p
                                join tCore_Refrn_0 r on r.iRef = p.iRef and r.iRefType=0  
                                join tCore_Data_0 d on r.iBodyId=d.iBodyId";
                    // StrCond is still empty here, so += yields the whole where clause. Clearing
                    // DatePeriod stops the shared tail from also filtering h.iDate on the same
                    // period.
                    if (DatePeriod != "")
                    {
                        JObject dateJson = JObject.Parse(DatePeriod);
                        DateTime startdate = (DateTime)dateJson["startDate"];
                        DateTime enddate = (DateTime)dateJson["endDate"];
                        bJoin = true;
                        StrCond += string.Format(" where d.iDueDate >= {0} and d.iDueDate <= {1}",
                            FCommon.ConvertDateToFocus(startdate.Day, startdate.Month, startdate.Year),
                            FCommon.ConvertDateToFocus(enddate.Day, enddate.Month, enddate.Year));
                        DatePeriod = "";
                    }
                    else
                    {
                        // Without a period, "due" means a due date after today.
                        StrCond = $" where r.iDueDate>{iToday}";
                    }
                    dfillType = 2;
                    break;
                case "overdue purchases":
                case "overdue receivable":
                case "overdue":
                    if (DataSet.ToLower() == "overdue purchases")
                    {
                        bReceivable = false;
                    }
                    else if (DataSet.ToLower() == "overdue receivable")
                    {
                        bReceivable = true;
                    }
                    // Overdue uses the same outstanding-reference query as due bills, with the
                    // same sign overrides by name.
                    DataStr = $@" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {(bReceivable ? '<' : '>')}0 )p
                                join tCore_Refrn_0 r on r.iRef = p.iRef and r.iRefType=0 
                                join tCore_Data_0 d on r.iBodyId=d.iBodyId";
                    if (DatePeriod != "")
                    {
                        JObject dateJson = JObject.Parse(DatePeriod);
                        DateTime startdate = (DateTime)dateJson["startDate"];
                        DateTime enddate = (DateTime)dateJson["endDate"];
                        bJoin = true;
                        // "between" is inclusive at both ends, so this range matches the >= and <=
                        // form used for due bills.
                        StrCond += string.Format(" where d.iDueDate between {0} and {1} ", FCommon.ConvertDateToFocus(startdate.Day, startdate.Month, startdate.Year),
                            FCommon.ConvertDateToFocus(enddate.Day, enddate.Month, enddate.Year));
                        DatePeriod = "";
                    }
                    else
                    {
                        // Without a period, overdue means a due date on or before today, the
                        // complement of the due case.
                        StrCond = $" where r.iDueDate<={iToday}";
                    }
                    dfillType = 2;
                    break;
                case "pending purchases":
                case "pending bills":
                case "pending invoices":
                    if (DataSet.ToLower()  == "pending purchases")
                    {
                        bReceivable = false ;
                    }
                    else if (DataSet.ToLower() == "pending invoices")
                    {
                        bReceivable = true;
                    }
                    // Pending bills use the same outstanding-reference query but add no date
                    // condition. bWhere tells later filters that StrCond is empty, and with no
                    // filter at all every outstanding reference is counted.
                    DataStr = $@" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {(bReceivable ? '<' : '>')}0 )p
                                join tCore_Refrn_0 r on r.iRef = p.iRef  and r.iRefType=0 
                                join tCore_Data_0 d on r.iBodyId=d.iBodyId";
                    bWhere = true;
                    dfillType = 2;
                    break;
                case "stock transfers":
                case "delivery note":
                case "material receipts":
                    DataStr = string.Format(" from tCore_Data_0 d ");
                    // The nested conditional maps each movement name to its voucher type code.
                    // Only stock-updating, unsuspended vouchers and rows with d.iType 0 are kept.
                    StrCond = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bUpdateStocks=1 and h.bSuspended=0 and d.iType=0 ", DataSet.ToLower() == "stock transfers" ? 0xc00 : DataSet.ToLower() == "delivery note" ? 0x1800 : 0x500);
                    dfillType = 0;
                    bJoin = true;
                    bGetQuantity = true;
                    break;
                case "pdp":
                case "pdr":
                case "purchase orders":
                case "sales orders":
                case "purchase quotations":
                case "sales quotations":
                    DataStr = string.Format(" from tCore_Data_0 d ");
                    // Orders and quotations filter by voucher type and suspension only, with no
                    // bUpdateFA or bUpdateStocks check. A name missing from the chain compares
                    // against 0.
                    StrCond = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bSuspended=0  and d.iType=0 {1}", DataSet.ToLower() == "purchase orders" ? 0xa00 : DataSet.ToLower() == "sales orders" ? 0x1600 : DataSet.ToLower() == "purchase quotations" ? 0x900 : DataSet.ToLower() == "sales quotations" ? 0x1D00 : DataSet.ToLower() == "pdp" ? 0x1c00 : DataSet.ToLower() == "pdr" ? 0x1700 : 0, DataSet=="pdp" || DataSet == "pdr"?"":"");
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "expiring":
                case "stock balance":
                case "stock value":
                    DataStr = string.Format(" from tCore_Data_0 d ");
                    // Stock data sets take every stock-updating voucher. IsIndta requests the join
                    // of tCore_Indta_0 as i, which holds i.fQuantity.
                    StrCond = string.Format(" where h.bUpdateStocks=1 and h.bSuspended=0 and d.iType=0 ");
                    IsIndta = true;
                    bGetQuantity = true;
                    dfillType = 0;
                    bJoin = true;
                    break;
                case "sales":
                case "purchases":
                    // Sales and purchases set bReceivable from the name, so the caller's value
                    // does not matter here.
                    if (DataSet.ToLower() == "sales")
                    {
                        bReceivable = true;
                    }
                    else
                    {
                        bReceivable = false;
                    }
                    DataStr = string.Format(" from tCore_Data_0 d ");
                    StrCond = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bUpdateFA=1 and h.bSuspended=0 and d.iType=0 ", DataSet.ToLower() == "sales" ? 0xd00 : 0x300);
                    dfillType = 0;
                    bJoin = true;
                    break;
            }


            // Oldest and recent return the first N grouped rows, ordered by each group's earliest
            // or latest header date. N defaults to 1.
            if (Sort == "oldest" || Sort == "recent")
            {
                if (howmany == "")
                {
                    howmany = "1";
                }
                SelQueryStr = string.Format("select top {0} ", howmany);
                // The rows are totals, so they are ordered by the latest or the earliest date of each.
                OrderStr = string.Format(" order by {0}", Sort == "recent" ? "max(h.iDate) desc" : "min(h.iDate) asc");
                bJoin = true;
            }
            else
            {
                // Top and bottom order by column position: 1 when the aggregate is the only
                // column, 2 when a group label precedes it. For example "top 5 by account" gives
                // "select top 5 tg1.sName, abs(sum(...)) ... order by 2 desc". With a threshold,
                // no top or order is added and the having clause does the selecting.
                if ((Sort == "top" || Sort == "bottom") && Threshold == "")
                {
                    if (howmany == "")
                    {
                        howmany = "1";
                    }
                    SelQueryStr = string.Format("select top {0} ", howmany);
                    OrderStr = string.Format(" order by {0} {1}", GroupBy == "" ? 1 : 2, Sort == "top" ? "desc" : "asc");
                }
                else
                    SelQueryStr = "select ";
            }

            // Default aggregate expression for the having clause. The display branches below
            // overwrite it with the expression they select.
            fieldStr = dfillType == 1 ? "r.mAmount" : dfillType == 2 ? "p.pamt" : "(d.mAmount2)";

            DisplayVal = DisplayVal.ToLower(); // set this to all lower to avoid search errors later

            //PHASE 1-construct the query string based on case
            int colCount = 0;
            // Column 0 holds the group label, or the lone value when there is no label. Column 1
            // holds the value when a label is present.
            result.ColumnInfo = new AIDataColumnInfo[2];
            result.ColumnInfo[0] = new AIDataColumnInfo();
            result.ColumnInfo[1] = new AIDataColumnInfo();
            if(bGetQuantity)
            {
                if (DisplayVal == "" || DisplayVal == "total") DisplayVal = "quantity";
            }
            if (!bGetQuantity)
            {
                if (DisplayVal == "" || DisplayVal == "total") DisplayVal = "amount";
            }
            // Each display branch appends an optional group column and an aggregate to
            // SelQueryStr, sets headings and result type, then jumps to the shared tail under "how
            // much more". The tail adds filters, grouping, joins and runs the query. colCount 0
            // means a single total, 1 means a text label, and 2 means a month key the reader
            // decodes.
            switch (DisplayVal)
            {
                case "amount":
                case "":
                    switch (GroupBy.ToLower())
                    {
                        case "by month":
                            // Masking with 0xffffff00 clears the low byte of the header date,
                            // leaving year and month, so all days of a month fall into one group.
                            SelQueryStr += " (h.iDate&0xffffff00),";
                            colCount = 2;
                            result.ColumnInfo[0].strHeading = "Month";
                            break;
                        case "by account":
                            SelQueryStr += " tg1.sName,";
                            colCount = 1;
                            result.ColumnInfo[0].strHeading = "Account";
                            break;
                        case "by product":
                            SelQueryStr += " tg2.sName,";
                            colCount = 1;
                            result.ColumnInfo[0].strHeading = "Item";
                            if (dfillType == 0) bGetQuantity = true;
                            break;
                        // Any other grouping is matched case-insensitively against "by " plus each
                        // tag name. The first match adds tg<I>.sName. With no match nothing is
                        // added and the query returns one total.
                        default:
                            foreach (var Tags in jsonText["TagData"])
                            {
                                var ByTag = string.Format("by {0}", Tags["N"].ToString());
                                if (GroupBy.Equals(ByTag, StringComparison.OrdinalIgnoreCase))
                                {
                                    
                                    result.ColumnInfo[0].strHeading = Tags["N"].ToString();
                                    SelQueryStr += string.Format(" tg{0}.sName,", (int)Tags["I"]);
                                    colCount = 1;
                                    break;
                                }
                            }
                            break;
                    }
                    // The Amount heading goes in column 1 when a label column exists, otherwise in
                    // column 0.
                    result.ColumnInfo[(colCount > 0 ? 1 : 0)].strHeading = "Amount";
                    result.Type = colCount > 0 ? AIResultType.MultipleRowsTextGraph : AIResultType.MultipleRowsTextResult; 
                    // The aggregate is wrapped in abs so receivable and payable totals show as
                    // positive. Avg replaces sum when an average was asked for. For example
                    // dfillType 1 with no average gives "abs(sum(r.mAmount))". The same text is
                    // kept in fieldStr for the having clause.
                    SelQueryStr += fieldStr = "abs(" + (average != "" ? "Avg" : "sum") + (dfillType == 1 ? "(r.mAmount)" : dfillType == 2 ? (bGetQuantity ? "(i.fQuantity)" : "(p.pamt)")
                                : "(d.mAmount2)") + ")";
                    goto case "how much more";
                       
                case "quantity":
                    // Quantity takes the same grouping choices as amount, except that by product
                    // here does not touch bGetQuantity.
                    switch (GroupBy.ToLower())
                    {
                        case "by month":
                            SelQueryStr += " (h.iDate&0xffffff00), ";
                            colCount = 2;
                            result.ColumnInfo[0].strHeading = "Month";
                            break;
                        case "by account":
                            SelQueryStr += " tg1.sName,";
                            colCount = 1;
                            result.ColumnInfo[0].strHeading = "Account";
                            break;
                        case "by product":
                            SelQueryStr += " tg2.sName,";
                            colCount = 1;
                            result.ColumnInfo[0].strHeading = "Item";
                            break;
                        default:
                            foreach (var Tags in jsonText["TagData"])
                            {
                                var ByTag = string.Format("by {0}", Tags["N"].ToString());
                                if (GroupBy.Equals(ByTag, StringComparison.OrdinalIgnoreCase))
                                {
                                    SelQueryStr += string.Format(" tg{0}.sName,", (int)Tags["I"]);
                                    result.ColumnInfo[0].strHeading = Tags["N"].ToString();
                                    colCount = 1;
                                    break;
                                }
                            }
                            break;
                    }
                    result.ColumnInfo[1].strHeading = "Quantity";
                    result.Type = colCount > 0 ? AIResultType.MultipleRowsTextGraph : AIResultType.MultipleRowsTextResult2;
                    // Quantities are summed from i.fQuantity without abs. IsIndta ensures
                    // tCore_Indta_0 is joined as i.
                    SelQueryStr += fieldStr = ((average != "" ? "Avg" : "sum") + "(i.fQuantity)");
                    IsIndta = true;
                    goto case "how much more";
                case "are there":
                    // With a tag named, "are there" builds a grouped inner query per value of that
                    // tag and wraps it in "select count(*) from (" ... ")a". The answer is
                    // therefore the number of tag values that have data. The aggregate is aliased
                    // val because a derived table needs named columns.
                    if (EntityTag != "")
                    {
                        foreach (var Tags in jsonText["TagData"])
                        {
                            if (Tags["N"].ToString().Equals(EntityTag, StringComparison.OrdinalIgnoreCase))
                            {
                                if (!listData.Exists(x => x.id == (int)Tags["I"]))
                                {
                                    listData.Add(new CTagDetails(Tags["N"].ToString(), (int)Tags["I"]));
                                }
                                SelQueryStr += string.Format(" tg{0}.sName,", (int)Tags["I"]);
                                colCount = 1;
                                // GroupBy is rewritten so the tail's group-by switch groups by
                                // this same tag.
                                GroupBy = "by " + EntityTag;
                                if (bGetQuantity)
                                {
                                    SelQueryStr += fieldStr = "sum(i.fQuantity) ";
                                    IsIndta = true;
                                }
                                else
                                {
                                    SelQueryStr += fieldStr = "sum(" + (dfillType == 1 ? "r.mAmount" : dfillType == 2 ? "p.pamt"
                                : "d.mAmount2") + ")";
                                    
                                }
                                SelQueryStr += " val ";
                                fromStr = " select count(*) from (";
                                result.ColumnInfo[0].strHeading = "Count";
                            }
                        }
                        goto case "how much more";
                    }
                    // Without a tag, the answer is a single sum. IsIndta is set, so i is joined
                    // even when amounts rather than quantities are summed.
                    result.ColumnInfo[1].strHeading = "Count";
                    result.Type = AIResultType.MultipleRowsTextGraph;
                    if (bGetQuantity)
                    {
                        SelQueryStr += fieldStr = "sum(i.fQuantity)";
                    }
                    else
                    {
                        SelQueryStr += fieldStr = "sum(" + (dfillType == 1 ? "r.mAmount" : dfillType == 2 ? "p.pamt"
                                 : "d.mAmount2") + ")";
                    }
                    IsIndta = true;
                    goto case "how much more";
                default:
                    // A display value that names a tag lists totals per value of that tag.
                    // DisplayValue1 selects the summed measure, and its comparison with "Amount"
                    // and "Quantity" is case-sensitive. Any other DisplayValue1 keeps fieldStr as
                    // set before the switch.
                    foreach (var Tags in jsonText["TagData"])
                    {
                        if (Tags["N"].ToString().Equals(DisplayVal, StringComparison.OrdinalIgnoreCase))
                        {
                            if (!listData.Exists(x => x.id == (int)Tags["I"]))
                            {
                                listData.Add(new CTagDetails(Tags["N"].ToString(), (int)Tags["I"]));
                            }
                            if (DisplayVal2 == "" || DisplayVal2 == "Amount")
                            {
                                result.ColumnInfo[1].strHeading = "Amount";

                                fieldStr = (average != "" ? "Avg" : "sum") + (dfillType == 1 ? "(r.mAmount)" : dfillType == 2 ? "(p.pamt)"
                                : "(d.mAmount2)");

                            }
                            else
                            {
                                if (DisplayVal2 == "Quantity")
                                    fieldStr = (average != "" ? "Avg" : "sum") + "(i.fQuantity)";
                                
                                result.ColumnInfo[1].strHeading = "Quantity";
                            }
                            result.ColumnInfo[0].strHeading = Tags["N"].ToString();
                            // This aggregate has no abs wrapper. The reader loop applies Math.Abs
                            // to the value column when printing.
                            SelQueryStr += string.Format("tg{0}.sName,{1}", (int)Tags["I"], fieldStr);
                            GroupBy = string.Format("by {0}", Tags["N"].ToString());
                            queryInfo = 1;
                            colCount = 1;
                            result.Type = colCount > 0 ? AIResultType.MultipleRowsTextGraph : AIResultType.MultipleRowsTextResult2;
                            goto case "how much more";
                        }
                    }
                    goto case "how much more";
                // The shared tail. With a label column the label takes 80 and the value 20 of the
                // width. A lone value takes all 100.
                case "how much more":
                case "how much less":
                case "what is the difference":
                    if (colCount > 0)
                    {
                        result.ColumnInfo[0].iAlignment = 0;
                        result.ColumnInfo[1].iAlignment = 1;
                        result.ColumnInfo[0].iSize = 80;
                        result.ColumnInfo[1].iSize = 20;
                    }
                    else
                    {
                        result.ColumnInfo[0].iAlignment = 1;
                        result.ColumnInfo[0].iSize = 100;

                    }
                    // Filters on the voucher header date, which forces the h join. Due and overdue
                    // cleared DatePeriod earlier because they filter on due dates instead. bWhere
                    // chooses between "where" and "and", and is reset so the next filter uses
                    // "and".
                    if (DatePeriod != "")
                    {
                        if (bWhere)
                        {
                            bWhere = false;
                            StrCond += " where ";
                        }
                        else
                        {
                            StrCond += " and ";
                        }
                        JObject dateJson = JObject.Parse(DatePeriod);
                        DateTime startdate = (DateTime)dateJson["startDate"];
                        DateTime enddate = (DateTime)dateJson["endDate"];
                        bJoin = true;
                        StrCond += string.Format(" h.iDate between {0} and {1} ", FCommon.ConvertDateToFocus(startdate.Day, startdate.Month, startdate.Year),
                            FCommon.ConvertDateToFocus(enddate.Day, enddate.Month, enddate.Year));
                    }
                    Threshold = Threshold.ToLower();
                    // For example "more than 5000" with a plain amount sum gives " having
                    // abs(abs(sum(d.mAmount2))) > 5000". The having clause compares each group's
                    // absolute total with the number given.
                    if (Threshold == "more than" && fieldStr != "")
                    {
                        condStr += string.Format(" having abs({0}) > {1} ", fieldStr, howmany);
                    }
                    else if (Threshold == "less than" && fieldStr != "")
                    {
                        condStr += string.Format(" having abs({0}) < {1} ", fieldStr, howmany);
                    }
                    // Ids of tCore_Data_Tags_0 aliases tt<id> already joined, so the filter and
                    // group-by steps join each one only once.
                    List<int> tagIds = new List<int>();
                    foreach (var Tags in jsonText["TagData"])
                    {
                        // A parameter named after a tag, such as one named Account, filters rows
                        // by that tag's value. Pronghorn.GetChildIDs returns either one id as
                        // text, or XML starting with '<' whose H elements carry ids in attribute
                        // I.
                        var TagValue = FCommon.ExtractEntity(ParamsD, Tags["N"].ToString());
                        if (!TagValue.Equals(""))
                        {
                            int iTagId = (int)Tags["I"];
                            var TagVal = Pronghorn.GetChildIDs(iCoId,iTagId, TagValue);
                            if (TagVal[0] != '<')
                            {
                                int iTagVal = Convert.ToInt32(TagVal);
                                // Only account, product and the two data-row tags filter through
                                // StrCond. Every other tag filters through an inner join, so it
                                // needs no where or and.
                                if (iTagId == 1 || iTagId == 2 || iTagId == FaTag || iTagId == InvTag)
                                {
                                    if (bWhere)
                                    {
                                        bWhere = false;
                                        StrCond += " where ";
                                    }
                                    else
                                        StrCond += " and ";
                                }
                                if (iTagId == 1)// account
                                {

                                    // Reference-based data sets (dfillType above 0) match the
                                    // account against r.iCode. The others match it against
                                    // d.iBookNo.
                                    StrCond += string.Format("  {0}={1}", dfillType>0?"r.iCode":"d.iBookNo", iTagVal);

                                }
                                else if (iTagId == 2)
                                {
                                    // The product lives on tCore_Indta_0, so i is joined here
                                    // unless the data set already asked for it. bIndtahAccess
                                    // prevents a second join later.
                                    StrCond += string.Format("  i.iProduct={0}", iTagVal);
                                    if (!IsIndta)
                                    {
                                        StrJoin += $" join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                                        bIndtahAccess = true;
                                    }
                                }
                                else if (iTagId == FaTag || iTagId == InvTag)
                                {
                                    StrCond += string.Format(" d.{0}={1}", iTagId == FaTag ? "iFaTag" : "iInvTag", iTagVal);
                                }
                                else
                                {
                                    // The inner join to the tag row with this value both adds the
                                    // tt<id> alias and drops every data row without that value.
                                    StrJoin += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId and tt{0}.iTagValue={1}",
                                        iTagId, iTagVal);
                                    tagIds.Add(iTagId);
                                }
                            }
                            else
                            {
                                // The XML is embedded in a SQL string literal, so single quotes
                                // are doubled; a literal before it is closed here, and the last
                                // closing quote is appended later, when the query is assembled.
                                getxmlstr += (getxmlstr == "" ? "" : "' ") + $"DECLARE @XmlData{iTagId} xml set @XmlData{iTagId}= '" + TagVal.Replace("'", "''");
                                if (iTagId == 1)// account
                                {

                                    // Joining on the XML's nodes keeps only rows whose account is
                                    // one of the listed ids, acting like an IN list.
                                    StrJoin += string.Format(" join @XmlData{1}.nodes('/H ') as XmlData{1} (Node) on XmlData{1}.Node.value('@I[1]', 'INT')={0} ",
                                        dfillType > 0 ? "r.iCode" : "d.iBookNo",iTagId);

                                }
                                else if (iTagId == 2)
                                {
                                    // The product join is added here without checking IsIndta.
                                    // Setting bIndtahAccess keeps the later i joins from repeating
                                    // it.
                                    StrJoin += $" join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                                    bIndtahAccess = true;
                                    StrJoin += string.Format(" join @XmlData{0}.nodes('/H ') as XmlData{0} (Node) on XmlData{0}.Node.value('@I[1]', 'INT')=i.iProduct ", iTagId);
                                    
                                }
                                else if (iTagId == FaTag || iTagId == InvTag)
                                {
                                    StrJoin += string.Format(" join @XmlData{1}.nodes('/H ') as XmlData{1} (Node) on XmlData{1}.Node.value('@I[1]', 'INT')=d.{0} ",
                                        iTagId == FaTag  ? "iFaTag" : "iInvTag", iTagId);
                                }
                                else
                                {
                                    // The tag row is joined once per tag, then matched against
                                    // every id in the XML.
                                    if (!tagIds.Exists(x=> x==iTagId))
                                    {
                                        tagIds.Add(iTagId);
                                        StrJoin += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId ", iTagId);
                                    }
                                    
                                    StrJoin += string.Format("join @XmlData{0}.nodes('/H ') as XmlData{0} (Node) on XmlData{0}.Node.value('@I[1]', 'INT')=tt{0}.iTagValue ",
                                                                     iTagId);
                                }
                            }
                        }
                    }

                    // Grouping adds the master table to listData so its tg alias exists when the
                    // join loop runs. "" and "transaction" leave rows ungrouped.
                    switch (GroupBy.ToLower())
                    {
                        case "by account":
                            GroupByStr = string.Format(" group by tg1.sName", dfillType > 0 ? "r.iCode" : "d.iBookNo");
                            if (!listData.Exists(x => x.id == 1))
                            {
                                listData.Add(new CTagDetails("Account", 1));
                            }
                            break;

                        case "by product":
                            GroupByStr = string.Format(" group by tg2.sName");
                            // tg2 joins through i.iProduct, so grouping by product needs i.
                            IsIndta = true;
                            if (!listData.Exists(x => x.id == 2))
                            {
                                listData.Add(new CTagDetails("Product", 2));
                            }
                            break;
                        case "by month":
                            GroupByStr += " group by (h.iDate&0xffffff00)";
                            break;
                        case "":
                        case "transaction":
                            break;
                        default:
                            foreach (var Tags in jsonText["TagData"])
                            {
                                var ByTag = string.Format("by {0}", Tags["N"].ToString());
                                if (GroupBy.Equals(ByTag, StringComparison.OrdinalIgnoreCase))
                                {
                                    GroupByStr = string.Format(" group by tg{0}.sName", Tags["I"].ToString());
                                    if (!listData.Exists(x => x.id == (int)Tags["I"]))
                                    {
                                        listData.Add(new CTagDetails(Tags["N"].ToString(), (int)Tags["I"]));
                                    }
                                    break;
                                }
                            }
                            break;
                    }
                    // An average adds the period as an extra grouping key, so Avg is taken within
                    // each period. For example a monthly average by account groups by
                    // "tg1.sName,(h.iDate&0xffffff00)".
                    if (average != "")
                    {
                        bJoin = true;
                        if (GroupBy == "")
                        {
                            GroupByStr = " group by ";
                        }
                        else
                        {
                            GroupByStr += ",";
                        }
                        switch (average)
                        {
                            case "daily average":
                                GroupByStr += "(h.iDate)";
                                break;
                            case "monthly average":
                                GroupByStr += "(h.iDate&0xffffff00)";
                                break;
                            case "quarterly average":
                                // A quarter is the year and (month - 1) / 3.
                                GroupByStr += "((h.iDate&0xffff0000)+((h.iDate&0xff00)-256)/768)";
                                break;
                            case "weekly average":
                                // A week is the days since 1 January 1900, a Monday, divided by 7.
                                GroupByStr +="(datediff(day, 0, dbo.IntToDate(h.iDate))/7)";
                                break;
                            case "yearly average":
                                GroupByStr += "(h.iDate&0xffff0000)";
                                break;
                        }
                    }
                    // The header join is appended after the filter joins. Their ON clauses use
                    // only d, r, i, tt and the XML aliases, and h is needed only by the select,
                    // where, group and order clauses.
                    if (bJoin)
                    {
                        StrJoin += " join tCore_Header_0 h on d.iHeaderId=h.iHeaderId";
                    }
                    // bIndtahAccess records that a product filter already joined
                    // tCore_Indta_0 as i, so i is not joined a second time here.
                    if (IsIndta && !bIndtahAccess)
                        StrJoin += " join tCore_Indta_0 i on d.iBodyId=i.iBodyId";
                    // Every tag used for grouping, display or conditions is joined as mCore_<name>
                    // aliased tg<id>. For example Account becomes "join mCore_Account tg1 on
                    // d.iBookNo=tg1.iMasterId". Account, product, the two data-row tags and all
                    // other tags each link through a different column.
                    foreach (CTagDetails TagD in listData)
                    {

                        if (TagD.id == 1)
                        {
                            StrJoin += string.Format(" join mCore_{1} tg{0} on {2}=tg{0}.iMasterId", TagD.id, TagD.name, dfillType > 0 ? "r.iCode" : "d.iBookNo");
                        }
                        else if (TagD.id == 2)
                        {
                            // tg2 needs i. It is joined here only when neither the IsIndta step
                            // nor a product filter has already joined it.
                            if (!IsIndta && !bIndtahAccess)
                                StrJoin += $" join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                            StrJoin += string.Format(" join mCore_{1} tg{0} on i.iProduct=tg{0}.iMasterId", TagD.id, TagD.name);
                        }
                        else if (TagD.id == FaTag || TagD.id == InvTag)
                        {
                            StrJoin += string.Format(" join mCore_{1} tg{0} on d.{2}=tg{0}.iMasterId", TagD.id, TagD.name, TagD.id == FaTag ? "iFaTag" : "iInvTag");
                        }
                        else
                        {
                            // Reuses a tt<id> join made by a filter, otherwise adds it before
                            // joining the master table.
                            if (!tagIds.Exists(x => x == TagD.id))
                            {
                                tagIds.Add(TagD.id);
                                StrJoin += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId ", TagD.id);
                            }
                            StrJoin += string.Format(" join mCore_{1} tg{0} on tt{0}.iTagValue=tg{0}.iMasterId", TagD.id, TagD.name);
                        }
                    }
                    StringBuilder strQuery = new StringBuilder();
                    // The DECLARE text goes first and its last literal is closed here, before
                    // the select, so the whole batch runs as one command.
                    strQuery.Append(getxmlstr);
                    if (getxmlstr.Length > 0)
                    {
                        strQuery.Append("'");
                    }
                    // Fixed order: declarations, optional count wrapper, select, from, joins,
                    // where, group by, having, order by, then the wrapper's close.
                    strQuery.Append(fromStr);
                    strQuery.Append(SelQueryStr);
                    strQuery.Append(DataStr);
                    strQuery.Append(StrJoin);
                    strQuery.Append(StrCond);
                    strQuery.Append(GroupByStr);
                    strQuery.Append(condStr);
                    strQuery.Append(OrderStr);
                    if (fromStr != "")
                    {
                        // The derived table of the count wrapper must be named, hence the alias a.
                        strQuery.Append(")a ");
                    }
                    string queryString = strQuery.ToString();

                    string resStr = "";
                    string displayStr = "";
                    // The connection string is chosen per company from the same iCoId.
                    FDatabase fdbl = new FDatabase();
                    
                    // The using block closes the connection even when reading fails. Open is
                    // outside the try, so a connection failure leaves this method as an exception.
                    using (SqlConnection connection = new SqlConnection(fdbl.connetionString(iCoId)))
                    {
                        SqlCommand command = new SqlCommand(queryString, connection);
                        connection.Open();
                        try
                        {
                            // At most 50 rows are read and later rows are ignored. Unused slots of
                            // DataRows stay null.
                            int resCount = 50;
                            result.DataRows = new object[resCount][];
                            SqlDataReader reader = command.ExecuteReader();
                            for (i = 0; i < resCount && reader.Read(); ++i)
                            {
                                result.DataRows[i]=new object[3];
                                // The count wrapper returns one integer, shown as the whole
                                // answer.
                                if (fromStr!="")
                                {
                                    result.Type = AIResultType.SingleValueResult;
                                    displayStr = string.Format("{0}", result.DataRows[i][0] =
                                        FDatabase.GetIntResult(reader, 0));
                                }
                                else
                                {
                                    // DisplayVal decides how a row is read. Labeled rows print as
                                    // the label then the value right-aligned in 12 characters.
                                    // Amounts use currency format and quantities use plain
                                    // numbers, both with two decimals. The comparison phrases
                                    // leave displayStr as it was.
                                    switch (DisplayVal)
                                    {
                                        case "how much more":
                                        case "how much less":
                                        case "what is the difference":

                                            break;
                                        case "amount":
                                            if (colCount == 2)
                                            {
                                                // A month key holds the year in its high 16 bits and
                                                // the month in bits 8-15. A key with month 5 gives
                                                // szMonths[4] and the year from the top bits.
                                                int tdate = FDatabase.GetIntResult(reader, 0);
                                                int tyear = (tdate >> 16) & 0xffff;
                                                tdate = (tdate >> 8) & 0xff;
                                                result.DataRows[i][0] = string.Format("{0}, {1}", FCommon.szMonths[tdate - 1], tyear);
                                                displayStr = string.Format("{0} {1,12:C2}",result.DataRows[i][0], result.DataRows[i][1]=Math.Abs(FDatabase.GetDoubleResult(reader, 1)));
                                            }
                                            else
                                            {
                                                if(colCount>0)
                                                {
                                                    displayStr = string.Format("{0} {1,12:C2}", result.DataRows[i][0] = FDatabase.GetStringResult(reader, 0),
                                                        result.DataRows[i][1] = Math.Abs(FDatabase.GetDoubleResult(reader, 1)));
                                                }
                                                else
                                                    displayStr = string.Format("{0,12:C2}", result.DataRows[i][0] = Math.Abs(FDatabase.GetDoubleResult(reader, 0)));
                                            }
                                            break;
                                        case "quantity":
                                            if (colCount > 0)
                                            {
                                                displayStr = string.Format("{0} {1,12:N2}", result.DataRows[i][0] = FDatabase.GetStringResult(reader, 0),
                                                    result.DataRows[i][1] = Math.Abs(FDatabase.GetDoubleResult(reader, 1)));
                                            }
                                            else
                                                displayStr = string.Format("{0,12:N2}", result.DataRows[i][0] = Math.Abs(FDatabase.GetDoubleResult(reader, 0)));
                                            break;
                                        case "when":
                                            result.DataRows[i][0] = displayStr = FCommon.FocusDateToString(FDatabase.GetIntResult(reader, 0));
                                            break;
                                        case "are there":
                                            // With a tag, column 0 is the count from the wrapper.
                                            // Without one it is the absolute sum.
                                            displayStr = string.Format("There are {0} results", result.DataRows[i][0] = EntityTag != "" ? FDatabase.GetIntResult(reader, 0) : Math.Abs(FDatabase.GetDoubleResult(reader, 0)));
                                            break;
                                        case "ageing":
                                            SelQueryStr = "sum(*)";
                                            break;
                                        case "":
                                            if (colCount > 0)
                                            {
                                                displayStr = string.Format("{0} {1,12:C2}", result.DataRows[i][0] = FDatabase.GetStringResult(reader, 0),
                                                    result.DataRows[i][1] = Math.Abs(FDatabase.GetDoubleResult(reader, 1)));
                                            }
                                            else
                                                displayStr = string.Format("{0,12:C2}", result.DataRows[i][0] = Math.Abs(FDatabase.GetDoubleResult(reader, 0)));
                                            break;
                                        // Tag display values print label and value. A single
                                        // column prints as text only when queryInfo was set.
                                        default:
                                            if (colCount > 0)
                                            {
                                                displayStr = string.Format("{0} {1,12:C2}", result.DataRows[i][0] = FDatabase.GetStringResult(reader, 0),
                                                    result.DataRows[i][1] = Math.Abs(FDatabase.GetDoubleResult(reader, 1)));
                                            }
                                            else if (queryInfo >= 0)
                                            {
                                                displayStr = string.Format("{0}", result.DataRows[i][0] = FDatabase.GetStringResult(reader, 0));
                                            }
                                        
                                            break;
                                    }
                                }
                                // Each row becomes one line of the reply.
                                resStr += displayStr + "  \n";
                            }
                            reader.Close();
                        }
                        catch (Exception ex)
                        {
                            // Any failure while executing or reading lands here. The message is
                            // logged when WriteLog is above 0, and the reply becomes a fixed error
                            // text. Rows read before the failure stay in DataRows and i keeps the
                            // count reached.
                            if (WebConfig.WriteLog > 0)
                            {
                                resStr = string.Format("[VelmeTra-AIResult-PostReceivablesSummary-Exception][Error in SQL Query-{0}]",
                                    ex.Message);
                                DialogFlowGlobal.LogFile(DialogFlowGlobal.AILogFileName, resStr, true);
                            }
                            resStr = "Error in SQL Query";
                        }
                        command.Dispose();
                        
                        // With no rows, a placeholder row of empty strings is stored so consumers
                        // can read DataRows[0]. The reply still says "No result", because resStr
                        // is empty unless an error text was set.
                        if (i==0 )
                        {
                            result.DataRows[0] = new object[3];
                            displayStr = "No Result";
                            result.DataRows[0][1]=result.DataRows[0][2] = result.DataRows[0][0] = "";                            
                        }
                        // The type is recomputed from colCount, replacing the earlier choices. One
                        // row with nothing in column 1 becomes a single value. For example, the
                        // count wrapper sets only column 0 of its one row, so its graph type turns
                        // into SingleValueResult.
                        result.Type= colCount > 0 ? AIResultType.MultipleRowsTextGraph : AIResultType.MultipleRowsTextResult;
                        if(i<=1 && result.Type== AIResultType.MultipleRowsTextGraph && result.DataRows[0][1]==null)
                        {
                            result.Type = AIResultType.SingleValueResult;
                        }
                    }
                    string sError = string.Empty;
                    // Graph type 2 accompanies graph results. Every other type gets 0.
                    result.GraphType = (byte)((result.Type == AIResultType.MultipleRowsTextGraph) ? 2 : 0);
                    result.SessionId = obj.Session.ToString();
                    result.Followup = false;
                    // The detail query reuses the declarations, select, from, joins, where and
                    // order, but has no count wrapper, group or having. It lists the rows behind
                    // the summary.
                    strQuery = new StringBuilder();
                    strQuery.Append(getxmlstr);
                    if (getxmlstr.Length > 0)
                    {
                        strQuery.Append("'");
                    }
                    // The aggregates are taken out of the select and the order, so the query gives the rows behind the summary.
                    SelQueryStr = SelQueryStr.Replace("sum", "");
                    SelQueryStr = SelQueryStr.Replace("count", "");
                    SelQueryStr = SelQueryStr.Replace("max", "");
                    SelQueryStr = SelQueryStr.Replace("min", "");
                    SelQueryStr = SelQueryStr.Replace("Avg", "");
                    OrderStr = OrderStr.Replace("max", "").Replace("min", "");
                    strQuery.Append(SelQueryStr);
                    strQuery.Append(DataStr);
                    strQuery.Append(StrJoin);
                    strQuery.Append(StrCond);
                    strQuery.Append(OrderStr);
                    result.DataQuery = strQuery.ToString();
                    // Records the parameter values after every rewrite above. It shows the final
                    // data set and grouping, and an empty date period where due or overdue
                    // consumed it.
                    result.ParseInfo ="Display Valaues: "+ DisplayVal+" "+DisplayVal2 + ", DataSets:" + DataSet + " " + DataSet2 + ", GroupBy:" + GroupBy + ",Sort:" + Sort + ", Threshold:" + Threshold + ", howmany: " + howmany + ",dateperiod: " + DatePeriod+",EntityTagNames: "+EntityTag;
                    result.Question = obj.QueryResult.QueryText;
                    // Sends the filled result to the configured Focus server. Any error text from
                    // that call is written into sError.
                    AIResult.ExecuteMethod(WebConfig.FocusServer, result, ref sError);
                    // The reply carries every printed row, the error text, or "No result" when
                    // nothing was written.
                    return new GoogleCloudDialogflowV2WebhookResponse() { FulfillmentText = resStr == "" ? "No result" : resStr, Source = "Focus" };
            }
        }
    }
}

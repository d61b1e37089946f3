/*
 * Answers a natural-language question about receivables, payables, vouchers or stock for one
 * company, sent as a Dialogflow webhook request. PostReceivablesDetailed reads the request's
 * parameters and builds one SQL statement in pieces: the dataset chooses the source tables and
 * base filter, the display value chooses the selected column, and tag parameters, dates and
 * thresholds add filters. Grouping, sorting and the master-table joins are added after that. The
 * method runs the statement, reads up to fifty rows into an AIResult, formats them as text and
 * passes the result to the Focus server. The text goes back as the fulfillment reply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Focus.HRMS.DataAccess;
using Focus.AccountMgmt.BusinessLogic;
using Focus.Security.BusinessLogic;
using Focus.AccountMgmt.DataStructures;
using Focus.Company.DataStructures;
using Focus.Company.BusinessLogic;
using Focus.Printing;
using Focus.HRMS.Infrastructure;
using System.Text;
using Focus.AccountMgmt.BL;
using Focus.Masters.BusinessLogic;
using Focus.Masters.DataStructs;
using Focus.HRMS.Service.ViewModels;
using Google.Apis.Dialogflow.v2.Data;
using Focus.Transactions.BL;

namespace VelmeTra.Models
{
    /// <summary>
    /// Holds no state between calls; everything the query needs is local to
    /// PostReceivablesDetailed, so concurrent calls do not interfere.
    /// </summary>
    public class ReceivablesDetailed
    {
        /// <summary>
        /// bReceivable picks the side (receivable or payable) for the reference-based datasets, but
        /// the due, overdue, pending, sales and purchases datasets may overwrite it. iFlag 1 makes
        /// sales the default dataset and lets "are there" read a Product parameter. Any other value
        /// leaves the dataset as given.
        /// </summary>
        public GoogleCloudDialogflowV2WebhookResponse PostReceivablesDetailed(GoogleCloudDialogflowV2WebhookRequest obj,bool bReceivable,int iFlag)
        {
            // The company id taken from the session selects both the tag description and the
            // database connection used later. The two must come from the same session.
            int iCoId = FCommon.GetCoId(obj.Session.ToString());
            string strTagJson = Pronghorn.GetTagNamesPH(iCoId);
            // An empty tag description is replaced by a JSON object with zero tag ids and an empty
            // TagData array. Every loop over TagData then does nothing, and no tag id matches the
            // FA or Inv tag checks except a real id of 0.
            JObject TagJson = JObject.Parse(strTagJson == "" ? "{\"FaTag\":0,\"InvTag\":0,\"NoTags\":0,\"TagData\":[]}" : strTagJson);
            int iFATag = (int)TagJson["FaTag"];
            int iInvTag = (int)TagJson["InvTag"];
            int iNoTags = (int)TagJson["NoTags"];

            // The copy uses a case-insensitive comparer, so "DataSet", "dataset" and "DATASET" all
            // find the same Dialogflow parameter.
            Dictionary<string, object> Parameters = new Dictionary<string, object>(obj.QueryResult.Parameters, StringComparer.InvariantCultureIgnoreCase);
            int iDayCountEntity = -1;
            List<CTagDetails> TagDetails = new List<CTagDetails>();


            // A second slot for each entity (DisplayValue1, DataSet1) is used only when the first
            // is empty. DisplayValue1 is also consulted later for the tag display case.
            string DisplayValue = FCommon.ExtractEntity(Parameters, "DisplayValue");
            string DisplayValue1 = FCommon.ExtractEntity(Parameters, "DisplayValue1");
            if (DisplayValue == "")
            {
                DisplayValue = DisplayValue1;
            }

            string DataSet = FCommon.ExtractEntity(Parameters, "DataSet");
            string DataSet1 = FCommon.ExtractEntity(Parameters, "DataSet1");
            if (DataSet == "")
            {
                DataSet = DataSet1;
            }

            string GroupBy = FCommon.ExtractEntity(Parameters, "GroupBy");
            string Sort = FCommon.ExtractEntity(Parameters, "Sort");
            string strThreshold = FCommon.ExtractEntity(Parameters, "Threshold");
            // The "number" entity is used verbatim in TOP and threshold clauses. A value that does
            // not parse as a plain signed decimal is cleared. For example "250" is kept, while
            // "250 units" becomes "" and later defaults to 1 for sorting.
            string strCount = FCommon.ExtractEntity(Parameters, "number");
            decimal dCount;
            if (strCount != "" && !decimal.TryParse(strCount, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out dCount))
            {
                strCount = "";
            }
            // The date period arrives as a JSON object with startDate and endDate. The due and
            // overdue cases consume it themselves and blank it, so the generic h.iDate filter is
            // not added a second time.
            string strDateTime = FCommon.ExtractJason(Parameters, "date-period");
            string strTagNames = FCommon.ExtractEntity(Parameters, "TagNames");
            string strQuery1 = "";
            string strQuery2 = "";
            string strOrderByD = "";
            string strGroupBy = "";
            string strDataRef = "";
            string strVarDec = "";
            string strQueryVarDec = "";
            bool fKeyTable = false;
            bool fQtyData = false;
            // Today as a Focus date integer, used as the cutoff between due and overdue references
            // when no period is given.
            int iToday = FCommon.ConvertDateToFocus(DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
            // fHFCondition means the header alias h is referenced and tCore_Header_0 must be
            // joined at the end. Almost every path sets it, because the base filters test h
            // columns.
            bool fHFCondition = false;
            bool fAddWhere = false;
            bool fOverDebit = false;
            // iFlagWhere picks the amount column used everywhere later: 1 means r.mAmount from the
            // reference table, 0 means d.mAmount2 from the data rows, 2 means p.pamt, the
            // per-reference sum from the pending subquery.
            int iFlagWhere = 0;
            AIResult result = new AIResult();
            bool fStock = false;
            bool fVarDec = false;
            string strProduct = FCommon.ExtractEntity(Parameters, "product");
            // A product filter or a product grouping needs item lines. fVarDec later adds the item
            // table and an amount fallback, and it turns a bills request into a sales request.
            if(!strProduct.Equals("") || GroupBy.ToLower()== "by product")
            {
                fVarDec = true;
            }
            if (iFlag == 1 && DataSet == "")
            {
                DataSet = "sales";
            }
            if(iFlag==1 && DataSet == "bills")
            {
                DataSet = "sales";
            }
            if(fVarDec && DataSet.ToLower() == "bills")
            {
                DataSet = "sales";
            }
            // Each case fills strQuery2 with the FROM part and strQuery1 with the WHERE part, and
            // sets iFlagWhere. A dataset name not listed leaves both empty, and the later clauses
            // are then appended to nothing.
            switch ((DataSet.ToLower()))
            {
                case "bills":

                    strQuery2 = " from tCore_Refrn_0 r join tCore_Data_0 d on r.iBodyId=d.iBodyId";
                    // The sign test follows bReceivable. With bReceivable true the filter is
                    // r.mAmount<0 together with the voucher-type family chosen for receivables.
                    // False gives >0 and the other family; the mask keeps only the high byte of
                    // iVoucherType.
                    strQuery1 = string.Format(" where r.iRefType=0 and r.mAmount{0}0 and (h.iVoucherType&0xff00)={1} ", bReceivable? "<" : ">" ,bReceivable ? 3328 : 768);
                    iFlagWhere = 1;
                    fHFCondition = true;
                    break;
                case "receipts":
                    if (iFlag == 0)
                    {
                        strQuery2 = string.Format(" from tCore_Data_0 d ");
                        strQuery1 = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} ", 4608);
                    }
                    else
                    {
                        // The union reads tCore_Data_0 twice. The first branch exposes iCode as
                        // iBookNo and mAmount1 as mAmount2, so each posting yields one row per
                        // side under the same column names, and d.iBookNo and d.mAmount2 work
                        // unchanged.
                        strQuery2 = " from (\r\n                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        union all\r\n                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        ) d";
                        strQuery1 = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} " , 4608);
                    }
                    iDayCountEntity = 1;
                    iFlagWhere = 0;
                    fHFCondition = true;

                    break;
                case "payment":
                case "cash outflow":
                    if (iFlag == 0 && DataSet.ToLower() == "payment")
                    {
                        strQuery2 = string.Format(" from tCore_Data_0 d ");
                        strQuery1 = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} " , 4864);
                    }
                    else
                    {
                        strQuery2 = " from (\r\n                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        union all\r\n                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        ) d";
                        if (DataSet.ToLower() == "payment")
                        {
                            strQuery1 = string.Format(" where h.bUpdateFA=1 and h.bSuspended=0 and (h.iVoucherType&0xff00)={0} ",4864);
                        }
                        else
                        {
                            // Cash outflow has no voucher-type filter. It keeps positive amounts
                            // whose account, via the tg1 alias, has one of the listed account
                            // types. That alias only exists because the Account tag is registered
                            // just below.
                            strQuery1 = " where h.bUpdateFA=1 and h.bSuspended=0 and mAmount2>0.0 and (tg1.iAccountType=1 or tg1.iAccountType=2 or tg1.iAccountType=35) ";
                        }
                    }
                    // TagDetails is still empty at this point, so the Account tag is always
                    // registered here. The final join loop then adds mCore_Account as tg1.
                    if (!TagDetails.Exists(x => x.id == 1))
                    {
                        TagDetails.Add(new CTagDetails("Account", 1));
                    }
                    fHFCondition = true;
                    iDayCountEntity = 1;
                    iFlagWhere = 0;


                    break;
                case "due payable":
                case "due receivable":
                case "due bills":
                    if (DataSet.ToLower() == "due payable")
                    {
                        bReceivable = false;
                    }
                    else if (DataSet.ToLower() == "due receivable")
                    {
                        bReceivable = true;
                    }
                    fOverDebit = true;
                    // The subquery p totals mBaseAmount per iRef and keeps references whose
                    // balance has the wanted sign. It is then joined back to the opening reference
                    // row (iRefType=0). For example, a reference with -1000 and +400 totals -600
                    // and is kept when bReceivable is true.
                    strQuery2 = string.Format(" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {0}0 )p\r\n                                join tCore_Refrn_0 r on r.iRef = p.iRef and r.iRefType=0  \r\n                                join tCore_Data_0 d on r.iBodyId=d.iBodyId", bReceivable ? "<" : ">");

                    if (strDateTime != "")
                    {
                        JObject dateName = JObject.Parse(strDateTime);
                        DateTime startDateName = (DateTime)dateName["startDate"];
                        DateTime endDateName = (DateTime)dateName["endDate"];
                        fHFCondition = true;
                        // With a period, due means the due date lies inside it, both ends
                        // inclusive. strQuery1 is still empty here, so the += starts the WHERE
                        // clause.
                        strQuery1 += string.Format(" where d.iDueDate >= {0} and d.iDueDate <= {1} and (h.iVoucherType & 0xff00) ={2} ", FCommon.ConvertDateToFocus(startDateName.Day, startDateName.Month, startDateName.Year), FCommon.ConvertDateToFocus(endDateName.Day, endDateName.Month, endDateName.Year), bReceivable ? 3328 : 768);
                        strDateTime = "";
                    }
                    else
                    {
                        // Without a period, due means the reference's due date is after today; the
                        // overdue case below uses on or before today.
                        strQuery1 = string.Format(" where r.iDueDate>{0}  and (h.iVoucherType & 0xff00) ={1} ", iToday, bReceivable ? 3328 : 768);
                        fHFCondition = true;
                    }

                    iFlagWhere = 2;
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
                    fOverDebit = true;
                    strQuery2 = string.Format(" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {0}0 )p\r\n                                join tCore_Refrn_0 r on r.iRef = p.iRef and r.iRefType=0 \r\n                                join tCore_Data_0 d on r.iBodyId=d.iBodyId", bReceivable ? "<" : ">");
                    if (strDateTime != "")
                    {
                        JObject dateName = JObject.Parse(strDateTime);
                        DateTime startDateName = (DateTime)dateName["startDate"];
                        DateTime endDateName = (DateTime)dateName["endDate"];
                        fHFCondition = true;
                        strQuery1 += string.Format(" where d.iDueDate between {0} and {1}  and (h.iVoucherType & 0xff00) ={2} ", FCommon.ConvertDateToFocus(startDateName.Day, startDateName.Month, startDateName.Year), FCommon.ConvertDateToFocus(endDateName.Day, endDateName.Month, endDateName.Year), bReceivable ? 3328 : 768);
                        strDateTime = "";
                    }
                    else
                    {
                        strQuery1 = string.Format(" where r.iDueDate<={0} and (h.iVoucherType & 0xff00) ={1} ", iToday, bReceivable ? 3328 : 768);
                        fHFCondition = true;
                    }
                    iFlagWhere = 2;
                    break;
                // An empty dataset falls into the pending case with bReceivable left as the caller
                // passed it.
                case "":
                case "pending purchases":
                case "pending bills":
                case "pending invoices":
                    if (DataSet.ToLower() == "pending purchases")
                    {
                        bReceivable = false;
                    }
                    else if (DataSet.ToLower() == "pending invoices")
                    {
                        bReceivable = true;
                    }
                    strQuery2 = string.Format(" from (select iRef,sum(mBaseAmount) pamt from tCore_Refrn_0 group by iRef  having sum(mBaseAmount) {0}0 )p\r\n                                join tCore_Refrn_0 r on r.iRef = p.iRef  and r.iRefType=0 \r\n                                join tCore_Data_0 d on r.iBodyId=d.iBodyId", bReceivable ? "<" : ">");
                    strQuery1 = string.Format(" where (h.iVoucherType & 0xff00) ={0} ", bReceivable ? 3328 : 768);
                    fHFCondition = true;
                    iFlagWhere = 2;
                    break;
                case "sales":
                case "purchases":
                    if (DataSet.ToLower() == "sales")
                    {
                        bReceivable = true;
                    }
                    else
                    {
                        bReceivable = false;
                    }

                    strQuery2 = string.Format(" from tCore_Data_0 d ");
                    // Sales and purchases force bReceivable to match. They keep only finalized,
                    // non-suspended vouchers and body rows with iType 0.
                    strQuery1 = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bUpdateFA=1 and h.bSuspended=0 and d.iType=0", DataSet.ToLower() == "sales" ? 3328 : 768);
                    iFlagWhere = 0;
                    fHFCondition = true;

                    break;
                case "stock transfers":
                case "delivery note":
                case "material receipts":
                    strQuery2 = string.Format(" from tCore_Data_0 d ");
                    // The voucher-type code is chosen by name through nested conditions. fStock
                    // makes quantity the default display when no display value was asked for.
                    strQuery1 = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bUpdateStocks=1 and h.bSuspended=0 and d.iType=0 ", DataSet.ToLower() == "stock transfers" ? 3072 : (DataSet.ToLower() == "delivery note" ? 6144 : 1280));
                    iFlagWhere = 0;
                    fHFCondition = true;
                    fStock = true;

                    break;
                case "pdp":
                case "pdr":
                case "purchase orders":
                case "sales orders":
                case "purchase quotations":
                case "sales quotations":
                    strQuery2 = string.Format(" from tCore_Data_0 d ");
                    strQuery1 = string.Format(" where (h.iVoucherType&0xff00)={0} and h.bSuspended=0  and d.iType=0 {1}"
                        , DataSet.ToLower() == "purchase orders" ? 2560 : (DataSet.ToLower() == "sales orders" ? 5632 : (DataSet.ToLower() == "purchase quotations" ? 2304 : (DataSet.ToLower() == "sales quotations" ? 7424 : (DataSet.ToLower() == "pdp" ? 7168 : (DataSet.ToLower() == "pdr" ? 5888 : 0))))), DataSet == "pdp" || DataSet == "pdr" ? "" : "");
                    iFlagWhere = 0;
                    fHFCondition = true;

                    break;
                case "expiring":
                case "stock balance":
                case "stock value":
                    // The stock datasets use the same two-sided union as receipts. They filter on
                    // bUpdateStocks instead of bUpdateFA.
                    strQuery2 = " from (\r\n                        select iBodyId, iHeaderId, iTransactionId , iCode iBookNo,iFaTag,iInvTag,mAmount1 mAmount2, mOriginalAmount, iDueDate  from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        union all\r\n                        select iBodyId, iHeaderId, iTransactionId ,  iBookNo, iFaTag, iInvTag,  mAmount2, mOriginalAmount, iDueDate from  tCore_Data_0 where bSuspendUpdateFA=0\r\n                        ) d";
                    strQuery1 = " where h.bUpdateStocks=1 and h.bSuspended=0 and d.iType=0 ";
                    fStock = true;
                    iFlagWhere = 0;
                    fHFCondition = true;
                    break;
            }
            //end of switch of dataset




            //start of switch of sort
            if (Sort == "oldest" || Sort == "recent")
            {
                // Oldest and recent return a single row unless a number was given, ordered by
                // voucher date ascending or descending.
                if(strCount=="")
                {
                    strCount = "1";
                }
                strVarDec = string.Format("select top {0} ", strCount);
                strOrderByD = string.Format(" order by h.iDate {0}", Sort == "recent" ? "desc" : "asc");
                fHFCondition = true;
            }
            else if(Sort =="top" || Sort =="bottom")
            {
                if (strThreshold == "")
                {
                    if (strCount == "")
                    {
                        strCount = "1";
                    }
                    strVarDec = string.Format("select top {0} ", strCount);
                    // Top and bottom sort by the absolute value of the amount column that matches
                    // iFlagWhere. With a threshold there is no TOP, because the number then serves
                    // as the threshold value.
                    strOrderByD = string.Format( " order by abs({0}) {1}", iFlagWhere == 1 ? "r.mAmount" : (iFlagWhere == 0 ? "(d.mAmount2)" : "p.pamt"), Sort == "top" ? "desc" : "asc");
                }
                else
                {
                    strVarDec = "select ";
                }
            }
            else
            {
                strVarDec = "select ";
            }
            //end of of switch of sort

            // start of switch of displayvalue
            strDataRef = iFlagWhere == 1 ? "r.mAmount" : (iFlagWhere == 0 ? "(d.mAmount2)" : "p.pamt");
            // A plain listing (no display value) gets three columns sized 33, 33 and 34, which sum
            // to 100, with only the last one aligned differently. Any single value gets one
            // full-width column.
            result.ColumnInfo = new AIDataColumnInfo[DisplayValue == "" ? 3 : 1];
            result.ColumnInfo[0] = new AIDataColumnInfo();
            if (DisplayValue == "")
            {
                result.ColumnInfo[1] = new AIDataColumnInfo();
                result.ColumnInfo[2] = new AIDataColumnInfo();
                result.ColumnInfo[0].iSize = 33;
                result.ColumnInfo[1].iSize = 33;
                result.ColumnInfo[2].iSize = 34;
                result.ColumnInfo[0].iAlignment = 0;
                result.ColumnInfo[1].iAlignment = 0;
                result.ColumnInfo[2].iAlignment = 1;
            }
            else
            {
                result.ColumnInfo[0].iSize = 100;
                result.ColumnInfo[0].iAlignment = 2;
            }
            if (fStock && DisplayValue == "")
            {
                DisplayValue = "quantity";
            }

            // The lowercased value drives both this switch and the row-formatting switch after the
            // query runs, so the two must keep the same case labels.
            DisplayValue = DisplayValue.ToLower();
            switch (DisplayValue)
            {
                case "amount":
                    // The chosen column is stored in strDataRef as well as appended to the select
                    // list. The threshold filter later compares against strDataRef.
                    strVarDec += (strDataRef = iFlagWhere == 1 ? "r.mAmount" : (iFlagWhere == 0 ? "(d.mAmount2)" : "p.pamt"));
                    result.ColumnInfo[0].strHeading = "Amount";
                    break;
                case "quantity":
                    // Quantity and rate come from the item table, so fKeyTable asks for the
                    // tCore_Indta_0 join under alias i.
                    strVarDec += (strDataRef = "(i.fQuantity)");
                    fKeyTable = true;
                    result.ColumnInfo[0].strHeading = "Quantity";
                    break;
                case "rate":
                    strVarDec += (strDataRef = "(i.mRate)");
                    fKeyTable = true;
                    result.ColumnInfo[0].strHeading = "Rate";
                    break;
                case "when":
                    strVarDec += (strDataRef = "h.iDate");
                    fHFCondition = true;
                    result.ColumnInfo[0].strHeading = "Date";
                    break;
                case "are there":
                    // The Product parameter is read again only when iFlag is positive. With a
                    // product the answer is the summed item quantity; otherwise it is the number
                    // of distinct voucher headers.
                    if(iFlag>0)
                    {
                        strProduct = FCommon.ExtractEntity(Parameters, "Product");
                    }
                    else
                    {
                        strProduct = "";
                    }
                    if (strProduct != "")
                    {
                        fKeyTable = true;
                        strVarDec += (strDataRef = "sum(i.fQuantity)");
                        result.ColumnInfo[0].strHeading = "Quantity";
                    }
                    else
                    {
                        strVarDec += (strDataRef = "count(distinct d.iHeaderId)");
                    }
                    result.ColumnInfo[0].strHeading = "Count";
                    break;
                case "ageing":
                    strVarDec = "sum(*)";
                    break;
                case "":
                    if (fVarDec)
                    {
                        // When item lines are joined, the amount shown is the first non-zero of
                        // d.mAmount2, then d.mAmount1, then the line's i.mGross. The date column
                        // shows the due date for due and overdue datasets and the voucher date
                        // otherwise.
                        strVarDec += string.Format("h.sVoucherNo,{0},case when d.mAmount2<>0.0 then d.mAmount2 else  case when d.mAmount1<>0.0 then d.mAmount1 else i.mGross end end ",fOverDebit? "d.iDueDate": "h.iDate");
                        fKeyTable = true;
                    }
                    else
                    {
                        strVarDec += string.Format("h.sVoucherNo,{0},d.mAmount2 ", fOverDebit ? "d.iDueDate" : "h.iDate");
                    }
                    fHFCondition = true;
                    result.ColumnInfo[0].strHeading = "Document No.";
                    result.ColumnInfo[1].strHeading = fOverDebit? "Duedate" : "Date";
                    result.ColumnInfo[2].strHeading = "Amount";
                    break;
                case "how much more":
                case "how much less":
                case "what is the difference":
                    break;
                default:
                    // Any other display value is looked up among the tag names (key N) in the tag
                    // description. A match selects that tag's master name through alias tg plus
                    // the tag id (key I); for id 5 the select becomes "tg5.sName". It also
                    // registers the tag so the master join is added.
                    foreach (JToken Tags in TagJson["TagData"])
                    {
                        if (Tags["N"].ToString().Equals(DisplayValue, StringComparison.OrdinalIgnoreCase))
                        {
                            strVarDec += string.Format("tg{0}.sName", Tags["I"]);
                            if (!TagDetails.Exists(x => x.id == (int)Tags["I"]))
                            {
                                TagDetails.Add(new CTagDetails(Tags["N"].ToString(), (int)Tags["I"]));
                            }
                            // DisplayValue1 chooses which measure a threshold is applied to when
                            // the displayed column is a tag name.
                            if (DisplayValue1 == "Amount")
                            {
                                strDataRef = iFlagWhere == 1 ? "r.mAmount" : (iFlagWhere == 0 ? "(d.mAmount2)" : "p.pamt");
                            }
                            else if (DisplayValue1 == "Quantity")
                            {
                                strDataRef = "(i.fQuantity)";
                            }
                            iDayCountEntity = 1;
                            result.ColumnInfo[0].strHeading = Tags["N"].ToString();
                            break;
                        }
                    }
                    break;

            }

            //end of of switch of displayvalue




            //start of switch of SQLDetails
            if (strDateTime != "")
            {
                if(fAddWhere)
                {
                    fAddWhere = false;
                    strQuery1 += " where ";
                }
                else
                {
                    strQuery1 += " and ";
                }
                // The generic period filter limits the voucher date, both ends inclusive. Both
                // dates are converted to Focus date integers first.
                JObject dateName = JObject.Parse(strDateTime);
                DateTime startDateName = (DateTime)dateName["startDate"];
                DateTime endDateName = (DateTime)dateName["endDate"];
                fHFCondition = true;
                strQuery1 += string.Format(" h.iDate between {0} and {1} ", FCommon.ConvertDateToFocus(startDateName.Day, startDateName.Month, startDateName.Year), FCommon.ConvertDateToFocus(endDateName.Day, endDateName.Month, endDateName.Year));
            }




            // Thresholds are inclusive and compare the measure chosen above with the number. For
            // example "more than" 5000 on sales appends " and (d.mAmount2) >= 5000". Without a
            // number the comparison has nothing on its right-hand side.
            strThreshold = strThreshold.ToLower();
            if (strThreshold == "more than" && strDataRef != "")
            {
                if (fAddWhere)
                {
                    fAddWhere = false;
                    strQuery1 += " where ";
                }
                else
                {
                    strQuery1 += " and ";
                }
                strQuery1 += string.Format(" {0} >= {1} ", strDataRef, strCount);
            }
            else if (strThreshold == "less than" && strDataRef != "")
            {
                if (fAddWhere)
                {
                    fAddWhere = false;
                    strQuery1 += " where ";
                }
                else
                {
                    strQuery1 += " and ";
                }
                strQuery1 += string.Format(" {0} <= {1} ", strDataRef, strCount);
            }

            // TagList records tag ids that already have a tCore_Data_Tags_0 join under alias tt
            // plus the id, so no alias is joined twice. fProductJoin records that the item table
            // was joined while filtering.
            List<int> TagList = new List<int>();
            bool fProductJoin = false;


            foreach (JToken Tags in TagJson["TagData"])
            {
                // Every tag whose name appears as a request parameter becomes a filter.
                // GetChildIDs returns either a single id or an XML list that begins with '<'.
                strProduct = FCommon.ExtractEntity(Parameters, Tags["N"].ToString());
                if (!strProduct.Equals(""))
                {
                    int iTagId = (int)Tags["I"];


                    string strChild = Pronghorn.GetChildIDs(iCoId, iTagId, strProduct);

                    if (strChild[0] != '<')
                    {
                        int iChild = Convert.ToInt32(strChild);
                        // Only these tag kinds filter in the WHERE clause and need a connecting "
                        // and ". Other tags filter inside their own join condition.
                        if (iTagId == 1 || iTagId == 2 || iTagId == iFATag || iTagId == iInvTag )
                        {
                            if (fAddWhere)
                            {
                                fAddWhere = false;
                                strQuery1 += " where ";
                            }
                            else
                            {
                                strQuery1 += " and ";
                            }
                        }
                        if (iTagId == 1)
                        {
                            // The account column depends on the source. Reference-based datasets
                            // filter r.iCode, and data-row datasets filter d.iBookNo.
                            strQuery1 += string.Format("  {0}={1}", iFlagWhere > 0 ? "r.iCode" : "d.iBookNo", iChild);
                        }
                        else if (iTagId == 2)
                        {
                            strQuery1 += string.Format("  i.iProduct={0}", iChild);
                            if (!fKeyTable)
                            {
                                strQuery2 += " join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                                fProductJoin = true;
                            }
                        }
                        else if (iTagId == iFATag || iTagId == iInvTag )
                        {
                            strQuery1 += string.Format(" d.{0}={1}" , iTagId == iFATag ? "iFaTag" : "iInvTag", iChild);
                        }
                        else
                        {
                            // A custom tag filter is a join on tCore_Data_Tags_0 that requires
                            // both the tag id and the chosen value. A body row without that tag
                            // value is dropped by the inner join.
                            strQuery2 += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId and tt{0}.iTagValue={1}", iTagId, iChild);
                            TagList.Add(iTagId);
                        }

                    }
                    else
                    {
                        // Each literal but the last is closed before the next DECLARE; the last is closed when the query is put together.
                        strQueryVarDec += (strQueryVarDec == "" ? "" : "' ") + string.Format("DECLARE @XmlData{0} xml set @XmlData{1}= '" , iTagId , iTagId) + strChild.Replace("'", "''");
                        if (iTagId == 1)
                        {
                            strQuery2 += string.Format(" join @XmlData{1}.nodes('/H ') as XmlData{1} (Node) on XmlData{1}.Node.value('@I[1]', 'INT')={0} " , iFlagWhere>0?  "r.iCode" : "d.iBookNo", iTagId);
                        }
                        else if (iTagId == 2)
                        {
                            strQuery2 += " join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                            fProductJoin = true;
                            strQuery2 += string.Format(" join @XmlData{0}.nodes('/H ') as XmlData{0} (Node) on XmlData{0}.Node.value('@I[1]', 'INT')=i.iProduct ", iTagId);
                        }
                        else if (iTagId == iFATag || iTagId == iInvTag )
                        {
                            strQuery2 += string.Format(" join @XmlData{0}.nodes('/H ') as XmlData{0} (Node) on XmlData{0}.Node.value('@I[1]', 'INT')=d.{1} " ,iTagId, iTagId == iFATag ? "iFaTag" : "iInvTag");
                        }
                        else
                        {
                            
                            // The tag-value join is added only once per tag id, even if the tag is
                            // also displayed or grouped later.
                            if (!TagList.Exists(x => x == iTagId))
                            {
                                TagList.Add(iTagId);
                                strQuery2 += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId ", iTagId);
                            }

                            strQuery2 += string.Format("join @XmlData{0}.nodes('/H ') as XmlData{0} (Node) on XmlData{0}.Node.value('@I[1]', 'INT')=tt{0}.iTagValue ", iTagId);
                        }
                    }
                }
            }

            // Grouping names the master's sName column. Unless the question counts ("are there"),
            // it is turned into an ordering when the query is assembled. "By product" also
            // requires the item table, and other "by <tag name>" values are matched against the
            // tag description ignoring case.
            switch (GroupBy.ToLower())
            {
                case "by account":
                    strGroupBy = string.Format(" group by tg1.sName",iFlagWhere == 0?  "d.iBookNo" : "r.iCode");
                    if (!TagDetails.Exists(x => x.id == 1))
                    {
                        TagDetails.Add(new CTagDetails("Account", 1));
                    }
                    break;
                case "by product":
                    strGroupBy = string.Format(" group by tg2.sName");
                    fKeyTable = true;
                    if (!TagDetails.Exists(x => x.id == 2))
                    {
                        TagDetails.Add(new CTagDetails("Product", 2));
                    }
                    break;
                case "":
                    break;
                case "transaction":
                    break;
                default:
                    string strVar;
                    foreach (JToken Tags in TagJson["TagData"])
                    {
                        strVar = string.Format("by {0}", Tags["N"].ToString());
                        if (GroupBy.Equals(strVar, StringComparison.OrdinalIgnoreCase))
                        {
                            strGroupBy = string.Format(" group by tg{0}.sName", (int)Tags["I"]);
                            if (!TagDetails.Exists(x => x.id == (int)Tags["I"]))
                            {
                                TagDetails.Add(new CTagDetails(Tags["N"].ToString(), (int)Tags["I"]));
                            }
                            break;
                        }
                    }
                    break;
            }
            // The header join is added once, after all filters, because any earlier step may have
            // referenced h.
            if (fHFCondition)
            {
                strQuery2 += " join tCore_Header_0 h on d.iHeaderId=h.iHeaderId";
            }
            // The item table is joined here only if no tag filter already joined it, so the alias
            // i appears once.
            if(fKeyTable && !fProductJoin)
            {
                strQuery2 += " join tCore_Indta_0 i on d.iBodyId=i.iBodyId";
            }



            // Each registered tag gets its master table mCore_ plus the tag name under alias tg
            // plus the id. For example the Account tag on a reference dataset adds " join
            // mCore_Account tg1 on r.iCode=tg1.iMasterId".
            foreach (CTagDetails TagD in TagDetails)
            {
                if (TagD.id == 1)
                {
                    
                    strQuery2 += string.Format(" join mCore_{1} tg{0} on {2}=tg{0}.iMasterId", TagD.id, TagD.name, iFlagWhere == 0 ? "d.iBookNo" : "r.iCode");
                }
                else if (TagD.id == 2)
                {
                    // The product master is reached through i.iProduct, so the item table is
                    // joined here when neither earlier step has joined it.
                    if (!fKeyTable && !fProductJoin)
                    {
                        strQuery2 += " join tCore_Indta_0 i on d.iBodyId=i.iBodyId ";
                    }
                    strQuery2 += string.Format(" join mCore_{1} tg{0} on i.iProduct=tg{0}.iMasterId", TagD.id, TagD.name);

                }
                else if (TagD.id == iFATag || TagD.id == iInvTag )
                {
                    strQuery2 += string.Format(" join mCore_{1} tg{0} on d.{2}=tg{0}.iMasterId", TagD.id, TagD.name, TagD.id == iFATag? "iFaTag" : "iInvTag");
                }
                else
                {
                    // A tag that was only displayed or grouped, not filtered, gets its tag-value
                    // join here. TagList prevents a second tt join when it was also filtered.
                    if (!TagList.Exists(x => x == TagD.id))
                    {
                        TagList.Add(TagD.id);
                        strQuery2 += string.Format(" join tCore_Data_Tags_0 tt{0} on tt{0}.iTagId={0} and d.iBodyId=tt{0}.iBodyId ", TagD.id);
                    }

                    strQuery2 += string.Format(" join mCore_{1} tg{0} on tt{0}.iTagValue=tg{0}.iMasterId", TagD.id, TagD.name);
                }
            }


            // The statement is assembled in order: XML declarations with their closing quote, then
            // the select list, the FROM and joins, the WHERE clause, and finally grouping or
            // ordering.
            StringBuilder strBuild = new StringBuilder();
            strBuild.Append(strQueryVarDec);
            if (strQueryVarDec.Length > 0)
            {
                strBuild.Append("' ");
            }
            strBuild.Append(strVarDec);
            strBuild.Append(strQuery2);
            strBuild.Append(strQuery1);
            // A count is grouped; a list of rows has nothing to add up, so it is ordered by the group instead,
            // after any sort.
            strBuild.Append(DisplayValue == "are there" || strGroupBy == "" ? strGroupBy + strOrderByD : (strOrderByD == "" ? " order by" : strOrderByD + ",") + strGroupBy.Replace(" group by", ""));
            string strSql = strBuild.ToString();
            string strFinal = "";
            string strVoucherNo = "";
            FDatabase db = new FDatabase();
            // The connection string is looked up per company, so the same request always queries
            // the database of the session's company.
            SqlConnection con = new SqlConnection(db.connetionString(iCoId));
            con.Open();
            SqlCommand cmd = new SqlCommand(strSql, con);
            // At most fifty rows are kept. Unused slots in DataRows stay null.
            int iCount = 50;
            result.DataRows = new object[iCount][];

            // Row 0 is pre-filled with "No Result", so a query returning nothing still leaves a
            // first row for the result.
            strVoucherNo = "No Result";
                result.DataRows[0] = new object[3];
                result.DataRows[0][0] = "No Result";
                
                
                try
                {
                    SqlDataReader rd = cmd.ExecuteReader();
                    int i = 0;
                    // The loop stops at iCount or at the end of the reader. Afterwards i holds the
                    // number of rows read.
                    for (; i < iCount && rd.Read(); i++)
                    {
                    result.DataRows[i] = new object[3];
                        switch (DisplayValue)
                        {

                            case "rate":
                            case "amount":
                                // Amounts and rates are shown as absolute values, right-aligned in
                                // twelve characters with two decimals. Under an en-US culture,
                                // -1234.5 becomes "    1,234.50".
                                strVoucherNo = string.Format("{0,12:N2}", (result.DataRows[i][0] = (Math.Abs(FDatabase.GetDoubleResult(rd, 0)))));
                                break;
                            case "quantity":
                                strVoucherNo = string.Format("{0,12:N2}", (result.DataRows[i][0] = (Math.Abs(FDatabase.GetDoubleResult(rd, 0)))));
                                break;
                            case "when":
                                result.DataRows[i][0] = strVoucherNo = FCommon.FocusDateToString(FDatabase.GetIntResult(rd, 0));
                                break;
                            case "are there":
                                // The count is an integer from COUNT, cast to decimal so both
                                // branches give a number. With item lines the value is a summed
                                // quantity and is read as a double.
                                strVoucherNo = string.Format("There are {0} results", result.DataRows[i][0] = (!fKeyTable ? ((decimal)FDatabase.GetIntResult(rd, 0)) : FDatabase.GetDoubleResult(rd, 0)));
                                break;
                            case "ageing":


                                strVarDec = "sum(*)";
                                break;
                            case "":
                                // A listing row fills all three columns: voucher number, date
                                // converted from the Focus date integer, and absolute amount.
                                strVoucherNo = string.Format("{0} Dated {1} Amount {2,12:N2}", result.DataRows[i][0] = FDatabase.GetStringResult(rd, 0), result.DataRows[i][1] = FCommon.FocusDateToString(FDatabase.GetIntResult(rd, 1)), result.DataRows[i][2] = Math.Abs(FDatabase.GetDoubleResult(rd, 2)));
                                break;
                            case "how much more":
                            case "how much less":
                            case "what is the difference":
                                break;
                            default:
                                // Tag displays are written only when iDayCountEntity was set by a
                                // matched tag name or by the receipts or payment datasets.
                                // Otherwise the row text repeats the previous value.
                                if (iDayCountEntity >= 0)
                                {
                                    strVoucherNo = string.Format("{0}", result.DataRows[i][0] = FDatabase.GetStringResult(rd, 0));
                                }
                                break;
                        }
                        // Each row's text is appended with two spaces and a newline, so the reply
                        // lists one row per line.
                        strFinal += strVoucherNo + "  \n";
                    }
                    // A single row with nothing in its second column is answered as one value.
                    // Anything else, including a listing row, is treated as a list of document
                    // references.
                    result.Type = i <= 1 && result.DataRows[0][1] == null ? AIResultType.QuestionResult : AIResultType.SingleDocRefs;
                    rd.Close();
                }
                catch
                {
                    // Any failure while executing or reading replaces the reply text with an error
                    // message. DataRows keep whatever rows were filled before the failure.
                    strFinal = "Error in SQL Query";
            }

            string sError = string.Empty;
            result.GraphType = 0;
            result.SessionId = obj.Session.ToString();
            result.Followup = false;
            strBuild = new StringBuilder();
            strBuild.Append(strQueryVarDec);
            if (strQueryVarDec.Length > 0)
            {
                strBuild.Append("'");
            }
            strBuild.Append(strVarDec);
            strBuild.Append(strQuery2);
            strBuild.Append(strQuery1);
            strBuild.Append(strOrderByD);
            // The query stored with the result has the same declarations, select, joins, filters
            // and sort, but not the grouping part.
            result.DataQuery = strBuild.ToString();

            // ParseInfo records the parsed entities as they stand after normalization, so it shows
            // lowercased values, any defaulted count and a blanked date period.
            result.ParseInfo = "Display Valaues: " + DisplayValue + " " + DisplayValue1 + ", DataSets:" + DataSet + " " + DataSet1 + ", GroupBy:" + GroupBy + ",Sort:" + Sort + ", Threshold:" + strThreshold + ", howmany: " + strCount + ",dateperiod: " + strDateTime + ",EntityTagNames: " + strTagNames;

            result.Question = obj.QueryResult.QueryText;

            // The filled result is passed to the configured Focus server. Any error text comes
            // back through sError.
            AIResult.ExecuteMethod(WebConfig.FocusServer, result, ref sError);




            // The command and connection are released only after the result has been passed on,
            // whether or not the query failed.
            cmd.Dispose();
            con.Close();


            // If no row was read the reply says "No result". Otherwise it is the accumulated row
            // text, or the error message when the query failed.
            GoogleCloudDialogflowV2WebhookResponse retResponse = new GoogleCloudDialogflowV2WebhookResponse
            {
                FulfillmentText = strFinal == "" ? "No result" : strFinal,
                Source = "Focus"
            };
            return retResponse;

        }
    }
}

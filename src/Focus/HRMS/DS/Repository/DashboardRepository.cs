/*
 * Reads an employee's chatbot history and the Dialogflow settings from the session company's
 * database, and answers chart queries. GetQueryResultSet takes a cube-style query of measures,
 * dimensions, segments, filters and time dimensions and feeds each part into a CubeQuery built
 * over the company's cube schema. It then runs the SQL that CubeQuery produces with its collected
 * parameters and returns the rows as JSON. As members are added, CubeQuery collects SELECT, WHERE,
 * GROUP BY, HAVING and ORDER BY fragments, a list of parameter values, and every cube it touches;
 * Sql() turns that cube list into one FROM cube plus left joins. Sql() must come after all Add
 * calls, and the order of those calls decides which cube is first and which column orders the
 * rows.
 */
using Focus.HRMS.DS.Common;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Focus.HRMS.DS.Repository
{
    /// <summary>
    /// IDashboardRepository on the database of the logged-in session's company.
    /// </summary>
    public class DashboardRepository : IDashboardRepository
    {
        public List<ChatbotHistoryDS> GetChatbotHistory(int iEmpId, string sModuleName)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select sModuleName, sQuestion, sAnswer, dDate from tPay_ChatbotHistory where iEmpId = @p0 and (@p1 = '' or sModuleName = @p1) order by dDate, iHistoryId",
                iEmpId, sModuleName ?? string.Empty)
                .Select(row => new ChatbotHistoryDS
                {
                    sModuleName = Helper.GetStringValue(row["sModuleName"]),
                    sQuestion = Helper.GetStringValue(row["sQuestion"]),
                    sAnswer = Helper.GetStringValue(row["sAnswer"]),
                    dDate = row["dDate"] as DateTime?,
                }).ToList();
        }

        /// <summary>
        /// Only settings rows whose bIsDialogflowCX equals the argument are read, which is why each
        /// result takes the flag from the argument instead of from the row.
        /// </summary>
        public List<DialogFlowDS> LoadDialogFlowDetails(bool IsDialogflowCX, string errors)
        {
            return CommonMethodsRepository.Query(Helper.GetCompanyCode,
                "select iSettingId, sProjectId, sAgentId, sLocation, sLanguageCode, FileUploadGUID from cPay_DialogflowSettings where bIsDialogflowCX = @p0 order by iSettingId",
                IsDialogflowCX)
                .Select(row => new DialogFlowDS
                {
                    iSettingId = Helper.GetIntValue(row["iSettingId"]),
                    bIsDialogflowCX = IsDialogflowCX,
                    sProjectId = Helper.GetStringValue(row["sProjectId"]),
                    sAgentId = Helper.GetStringValue(row["sAgentId"]),
                    sLocation = Helper.GetStringValue(row["sLocation"]),
                    sLanguageCode = Helper.GetStringValue(row["sLanguageCode"]),
                    FileUploadGUID = Helper.GetStringValue(row["FileUploadGUID"]),
                }).ToList();
        }

        /// <summary>
        /// Any exception while building or running the query, such as an unknown member, operator,
        /// granularity or date range, or a cube with no join, is logged and returned as JSON with
        /// an error field instead of data. Either way the JSON carries the intent, the chart type
        /// and the query as received.
        /// </summary>
        public string GetQueryResultSet(List<string> lstMeasures, List<string> lstDimensions, List<string> lstSegments, string sChartType,
            List<object> lstTimeDimensions, List<object> lstFilters, string sIntentName)
        {
            string sCompanyCode = Helper.GetCompanyCode;
            // Built before the try so that the error reply can echo the request too.
            var query = new { measures = lstMeasures, dimensions = lstDimensions, segments = lstSegments, timeDimensions = lstTimeDimensions, filters = lstFilters };
            try
            {
                CubeQuery cubeQuery = new CubeQuery(new PayBatchRepository().GetSchema(sCompanyCode));
                // Dimensions go in before measures: a measure then takes over the default row
                // order from the first dimension (see AddMeasure), and the first member resolved
                // decides the cube used in FROM.
                foreach (string sDimension in lstDimensions)
                    cubeQuery.AddDimension(sDimension);
                foreach (string sMeasure in lstMeasures)
                    cubeQuery.AddMeasure(sMeasure);
                foreach (string sSegment in lstSegments)
                    cubeQuery.AddSegment(sSegment);
                // List entries that are not string-keyed dictionaries are skipped; a filter names
                // its member under "member", or else "dimension", and values that are not an
                // ArrayList count as no values.
                foreach (Dictionary<string, object> filter in lstFilters.OfType<Dictionary<string, object>>())
                    cubeQuery.AddFilter(Helper.GetStringValue(Helper.GetDictionaryValue(filter, "member") ?? Helper.GetDictionaryValue(filter, "dimension")),
                        Helper.GetStringValue(Helper.GetDictionaryValue(filter, "operator")), Helper.GetDictionaryValue(filter, "values") as ArrayList);
                foreach (Dictionary<string, object> timeDimension in lstTimeDimensions.OfType<Dictionary<string, object>>())
                    cubeQuery.AddTimeDimension(Helper.GetStringValue(Helper.GetDictionaryValue(timeDimension, "dimension")),
                        Helper.GetDictionaryValue(timeDimension, "dateRange"), Helper.GetStringValue(Helper.GetDictionaryValue(timeDimension, "granularity")));
                // Values holds the parameters in the order CubeQuery named them @p0, @p1 and so
                // on, matching the positional arguments that Query binds.
                List<RowValue> rows = CommonMethodsRepository.Query(sCompanyCode, cubeQuery.Sql(), cubeQuery.Values.ToArray());
                return JsonConvert.SerializeObject(new { intent = sIntentName, chartType = sChartType, query, data = rows });
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return JsonConvert.SerializeObject(new { intent = sIntentName, chartType = sChartType, query, error = ex.Message });
            }
        }

        /// <summary>
        /// A Cube.js query turned into SQL on the schema's cubes: the dimensions grouped, the measures aggregated, the
        /// filters of measures in HAVING, the first cube used in FROM and the others joined to it by their joins; the
        /// rows in the order of the first time dimension with a granularity, else of the first measure (descending), else
        /// of the first dimension.
        /// </summary>
        private class CubeQuery
        {
            private readonly Dictionary<string, DynamicSchemaCubeDS> cubes;
            /// <summary>
            /// used lists cube names in the order a member of them was first resolved: used[0]
            /// becomes the FROM cube and every later one is left-joined. The other lists hold SQL
            /// fragments that Sql() joins into their clauses.
            /// </summary>
            private readonly List<string> used = new List<string>(), select = new List<string>(), groupBy = new List<string>(),
                where = new List<string>(), having = new List<string>();
            /// <summary>
            /// orderBy comes from the first dimension or, once a measure is added, from the first
            /// measure descending; timeOrderBy comes from the first time dimension with a
            /// granularity and wins over orderBy.
            /// </summary>
            private string orderBy, timeOrderBy;

            public readonly List<object> Values = new List<object>();

            public CubeQuery(List<DynamicSchemaCubeDS> schema)
            {
                // Lookups ignore case; two cubes with the same name make ToDictionary throw.
                cubes = schema.ToDictionary(c => c.name, StringComparer.OrdinalIgnoreCase);
            }

            public void AddDimension(string sMember)
            {
                DynamicSchemaMemberDS member;
                // MemberSql both gives the column expression and records the cube in used. GROUP
                // BY repeats the expression instead of the alias because T-SQL does not accept
                // select aliases there.
                string sql = MemberSql(sMember, "dimensions", out member);
                select.Add(sql + " as [" + sMember + "]");
                groupBy.Add(sql);
                // Only the first dimension sets the default order; later ones keep it.
                orderBy = orderBy ?? "[" + sMember + "]";
            }

            public void AddMeasure(string sMember)
            {
                DynamicSchemaMemberDS member;
                select.Add(MemberSql(sMember, "measures", out member) + " as [" + sMember + "]");
                // The first measure replaces a dimension order, which never ends in " desc"; later
                // measures leave it alone. Example: dimensions [A.x] and measures [A.m, A.n] order
                // by [A.m] desc.
                if (orderBy == null || !orderBy.EndsWith(" desc"))
                    orderBy = "[" + sMember + "] desc";
            }

            public void AddSegment(string sMember)
            {
                // A segment's SQL is a condition; each one is parenthesised and ANDed into WHERE
                // alongside the dimension filters.
                DynamicSchemaMemberDS member;
                where.Add("(" + MemberSql(sMember, "segments", out member) + ")");
            }

            public void AddFilter(string sMember, string sOperator, ArrayList values)
            {
                DynamicSchemaMemberDS member;
                // A measure is filtered on its aggregate in HAVING; anything else must be a
                // dimension, or MemberSql throws "Unknown member".
                bool bMeasure = Find(sMember, "measures", out member) != null;
                string sql = MemberSql(sMember, bMeasure ? "measures" : "dimensions", out member);
                // The type decides how Parameter converts the values: measures are always numbers,
                // and dimensions use their schema type.
                string sType = bMeasure ? "number" : member.type;
                List<object> items = (values ?? new ArrayList()).Cast<object>().ToList();
                // The lambda reads sType when it is enumerated, not when it is built, so the cases
                // that first set sType to "string" make their "%value%" patterns go in as text.
                // Each value enumerated adds one parameter.
                Func<string, IEnumerable<string>> parameters = sPattern => items.Select(v => Parameter(string.Format(sPattern, Helper.GetStringValue(v)), sType));
                string condition;
                switch (sOperator)
                {
                    case "equals": condition = sql + " in (" + string.Join(", ", parameters("{0}")) + ")"; break;
                    // The "or is null" part lets rows with a null member through, which "not in"
                    // alone would drop.
                    case "notEquals": condition = "(" + sql + " not in (" + string.Join(", ", parameters("{0}")) + ") or " + sql + " is null)"; break;
                    case "contains": sType = "string"; condition = "(" + string.Join(" or ", parameters("%{0}%").Select(v => sql + " like " + v)) + ")"; break;
                    case "notContains": sType = "string"; condition = "(" + string.Join(" and ", parameters("%{0}%").Select(v => sql + " not like " + v)) + ")"; break;
                    // First() enumerates only the first value, so only one parameter is added even
                    // when more values were sent.
                    case "gt": condition = sql + " > " + parameters("{0}").First(); break;
                    case "gte": condition = sql + " >= " + parameters("{0}").First(); break;
                    case "lt": condition = sql + " < " + parameters("{0}").First(); break;
                    case "lte": condition = sql + " <= " + parameters("{0}").First(); break;
                    case "set": condition = sql + " is not null"; break;
                    case "notSet": condition = sql + " is null"; break;
                    // The start is inclusive and the end exclusive: EndOfRange turns a to-date
                    // without a time into the next midnight, so the whole last day is taken in.
                    // Example: from d1 to d2 gives member >= d1 00:00 and member < (d2 + 1 day)
                    // 00:00.
                    case "inDateRange": condition = sql + " >= " + Parameter(items[0], "time") + " and " + sql + " < " + Parameter(EndOfRange(items[1]), "time"); break;
                    case "beforeDate": condition = sql + " < " + Parameter(items[0], "time"); break;
                    case "afterDate": condition = sql + " > " + Parameter(items[0], "time"); break;
                    default: throw new ArgumentException("Unknown filter operator " + sOperator);
                }
                (bMeasure ? having : where).Add(condition);
            }

            public void AddTimeDimension(string sMember, object dateRange, string sGranularity)
            {
                // Without a granularity the time dimension only filters and adds no column.
                if (!string.IsNullOrEmpty(sGranularity))
                {
                    DynamicSchemaMemberDS member;
                    // The column and GROUP BY use the truncated time, and the alias carries the
                    // granularity, for example [A.created.month].
                    string sql = Truncate(MemberSql(sMember, "dimensions", out member), sGranularity);
                    select.Add(sql + " as [" + sMember + "." + sGranularity + "]");
                    groupBy.Add(sql);
                    timeOrderBy = timeOrderBy ?? "[" + sMember + "." + sGranularity + "]";
                }
                // Text ranges go through RelativeRange, and a two-item list becomes an inDateRange
                // filter on the untruncated member. A null range adds no filter; any other range
                // throws, including text RelativeRange cannot read and a list of another length.
                ArrayList range = dateRange is string ? RelativeRange((string)dateRange) : dateRange as ArrayList;
                if (range != null && range.Count == 2)
                    AddFilter(sMember, "inDateRange", range);
                else if (dateRange != null)
                    throw new ArgumentException("Unknown date range " + Helper.GetStringValue(dateRange));
            }

            /// <summary>
            /// The time's start of its second, minute, hour, day, week (Monday: 1900-01-01, day 0, is one), month,
            /// quarter or year.
            /// </summary>
            private static string Truncate(string sql, string sGranularity)
            {
                switch (sGranularity)
                {
                    // Counts whole days since day 0, rounds them down to a multiple of 7 by
                    // integer division, and adds them back to day 0.
                    case "week": return "dateadd(day, datediff(day, 0, " + sql + ") / 7 * 7, 0)";
                    // Seconds are counted from a fixed reference date in the code rather than from
                    // day 0, because datediff returns an int and the seconds since day 0 would
                    // overflow it.
                    case "second": return "dateadd(second, datediff(second, '20000101', " + sql + "), '20000101')";
                    case "minute": case "hour": case "day": case "month": case "quarter": case "year":
                        // Counting whole units since day 0 and adding them back drops everything
                        // smaller; month, for example, gives the first of the month at midnight.
                        return "dateadd(" + sGranularity + ", datediff(" + sGranularity + ", 0, " + sql + "), 0)";
                    default: throw new ArgumentException("Unknown granularity " + sGranularity);
                }
            }

            /// <summary>
            /// A date range given as text, as [from, to] with both days included: "from A to B", one date, "today",
            /// "yesterday", or this or last week (from Monday), month, quarter or year; null for other text.
            /// </summary>
            private static ArrayList RelativeRange(string sRange)
            {
                // Matching is done on trimmed lowercase text. The "from A to B" parts are returned
                // as that lowercase text and are only parsed later, by Parameter and EndOfRange.
                string s = sRange.Trim().ToLowerInvariant();
                Match match = Regex.Match(s, @"^from (.+) to (.+)$");
                if (match.Success)
                    return new ArrayList { match.Groups[1].Value, match.Groups[2].Value };
                DateTime today = DateTime.Today, day;
                if (s == "today" || s == "yesterday")
                    return Days(today.AddDays(s == "today" ? 0 : -1), 1);
                match = Regex.Match(s, @"^(this|last) (week|month|quarter|year)$");
                if (match.Success)
                {
                    string sUnit = match.Groups[2].Value;
                    int iMonths = sUnit == "month" ? 1 : sUnit == "quarter" ? 3 : 12;
                    // DayOfWeek counts Sunday as 0, so (d + 6) % 7 is the number of days back to
                    // Monday: Wednesday (3) gives 2 and Sunday (0) gives 6. Months round down to
                    // the period's first month: a quarter seen from month 8 gives (8 - 1) / 3 * 3
                    // + 1 = 7.
                    DateTime start = sUnit == "week" ? today.AddDays(-(((int)today.DayOfWeek + 6) % 7))
                        : new DateTime(today.Year, sUnit == "year" ? 1 : (today.Month - 1) / iMonths * iMonths + 1, 1);
                    // "this" keeps the current period and "last" moves one period back.
                    int iSign = match.Groups[1].Value == "last" ? -1 : 0;
                    // The day count is the length of the chosen period: last month seen from month
                    // 3 of a non-leap year starts in month 2 and runs 28 days, and a year runs 365
                    // or 366.
                    return sUnit == "week" ? Days(start.AddDays(7 * iSign), 7)
                        : Days(start.AddMonths(iMonths * iSign), (start.AddMonths(iMonths * (iSign + 1)) - start.AddMonths(iMonths * iSign)).Days);
                }
                // Anything else is tried as a single date, using the original text and the
                // invariant culture; text that is not a date yields null, which AddTimeDimension
                // rejects.
                return DateTime.TryParse(sRange, CultureInfo.InvariantCulture, DateTimeStyles.None, out day) ? Days(day, 1) : null;
            }

            private static ArrayList Days(DateTime from, int iDays)
            {
                // Both ends are included as yyyy-MM-dd text, so Days(d, 7) gives d and d + 6.
                return new ArrayList { from.ToString("yyyy-MM-dd"), from.AddDays(iDays - 1).ToString("yyyy-MM-dd") };
            }

            public string Sql()
            {
                // Every dimension, measure or time dimension with a granularity also sets orderBy
                // or timeOrderBy, so a non-empty select means the ORDER BY below is always filled.
                if (select.Count == 0)
                    throw new ArgumentException("The query names no measure or dimension");
                // Each cube's SQL becomes a derived table aliased by the cube's name, which is
                // what the [Cube].[member] references and the {CUBE} replacements point to.
                string sql = "select " + string.Join(", ", select) + " from (" + cubes[used[0]].sql + ") as [" + cubes[used[0]].name + "]";
                for (int i = 1; i < used.Count; i++)
                {
                    DynamicSchemaCubeDS cube = cubes[used[i]], owner = null;
                    DynamicSchemaMemberDS join = null;
                    // A cube joins to the first earlier cube that declares a join to it, or that
                    // it declares a join to; the join's {CUBE} stands for whichever cube declared
                    // the join.
                    for (int j = 0; j < i && join == null; j++)
                    {
                        if (cubes[used[j]].joins.TryGetValue(cube.name, out join))
                            owner = cubes[used[j]];
                        else if (cube.joins.TryGetValue(cubes[used[j]].name, out join))
                            owner = cube;
                    }
                    if (join == null)
                        throw new ArgumentException("The cube " + cube.name + " has no join to " + string.Join(", ", used.Take(i)));
                    // A left join keeps every row of the FROM side even when the joined cube has
                    // no match.
                    sql += " left join (" + cube.sql + ") as [" + cube.name + "] on " + CubeSql(join.sql, owner.name);
                }
                if (where.Count > 0)
                    sql += " where " + string.Join(" and ", where);
                if (groupBy.Count > 0)
                    sql += " group by " + string.Join(", ", groupBy);
                if (having.Count > 0)
                    sql += " having " + string.Join(" and ", having);
                return sql + " order by " + (timeOrderBy ?? orderBy);
            }

            private DynamicSchemaCubeDS Find(string sMember, string sKind, out DynamicSchemaMemberDS member)
            {
                member = null;
                // A member name has the form Cube.member and is split at the first dot; no dot, an
                // unknown cube or no member of that kind gives null.
                int dot = sMember.IndexOf('.');
                DynamicSchemaCubeDS cube;
                if (dot < 0 || !cubes.TryGetValue(sMember.Substring(0, dot), out cube))
                    return null;
                // Any kind other than measures and segments is looked up among the dimensions.
                Dictionary<string, DynamicSchemaMemberDS> members = sKind == "measures" ? cube.measures : sKind == "segments" ? cube.segments : cube.dimensions;
                return members.TryGetValue(sMember.Substring(dot + 1), out member) ? cube : null;
            }

            /// <summary>
            /// The member's SQL on its cube (a measure aggregated by its type); the cube joins the query.
            /// </summary>
            private string MemberSql(string sMember, string sKind, out DynamicSchemaMemberDS member)
            {
                DynamicSchemaCubeDS cube = Find(sMember, sKind, out member);
                if (cube == null)
                    throw new ArgumentException("Unknown member " + sMember);
                // Recording the cube here, on first use, is what makes Sql() include cubes reached
                // only through filters or segments.
                if (!used.Contains(cube.name))
                    used.Add(cube.name);
                // For a dimension or segment with no SQL of its own, the result falls back to its
                // column by name on the cube's derived table; a count measure with no SQL falls
                // back to count(*).
                string sql = string.IsNullOrEmpty(member.sql) ? null : CubeSql(member.sql, cube.name);
                if (sKind != "measures")
                    return sql ?? "[" + cube.name + "].[" + sMember.Substring(sMember.IndexOf('.') + 1) + "]";
                // The type is matched ignoring case; a measure of any other type uses its SQL
                // unchanged.
                switch ((member.type ?? string.Empty).ToLowerInvariant())
                {
                    case "count": return "count(" + (sql ?? "*") + ")";
                    case "countdistinct": return "count(distinct " + sql + ")";
                    case "sum":
                    case "avg":
                    case "min":
                    case "max": return member.type.ToLowerInvariant() + "(" + sql + ")";
                    default: return sql;
                }
            }

            private static string CubeSql(string sql, string sCube)
            {
                // Both ${Name} and {Name} become [Name], with CUBE standing for the given cube:
                // "{CUBE}.x = {B}.y" on cube A gives "[A].x = [B].y".
                return Regex.Replace(sql, @"\$?\{(\w+)\}", m => "[" + (m.Groups[1].Value == "CUBE" ? sCube : m.Groups[1].Value) + "]");
            }

            /// <summary>
            /// A filter value as a parameter of the member's type.
            /// </summary>
            private string Parameter(object value, string sType)
            {
                string sValue = Helper.GetStringValue(value);
                // DateTime values go in unchanged. Numbers are parsed as decimals with the
                // invariant culture (exponents allowed, thousands separators not), times are
                // parsed as DateTime, and everything else stays text. A value that does not parse
                // throws, and GetQueryResultSet reports that error.
                Values.Add(value is DateTime ? value : sType == "number" ? decimal.Parse(sValue, NumberStyles.Float, CultureInfo.InvariantCulture)
                    : sType == "time" ? (object)DateTime.Parse(sValue, CultureInfo.InvariantCulture) : sValue);
                // The name is the index the value has just taken in Values.
                return "@p" + (Values.Count - 1);
            }

            /// <summary>
            /// The end of a date range: a date without a time takes in the whole day.
            /// </summary>
            private static DateTime EndOfRange(object value)
            {
                DateTime end = DateTime.Parse(Helper.GetStringValue(value), CultureInfo.InvariantCulture);
                // Exactly midnight counts as a date without a time and moves to the next day; any
                // other time is used as it is, as the exclusive end.
                return end.TimeOfDay == TimeSpan.Zero ? end.AddDays(1) : end;
            }
        }
    }
}

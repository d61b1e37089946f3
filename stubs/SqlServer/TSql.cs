// Stand-in for SQL Server, used because SQL Server cannot be had here: the T-SQL bridge.
// T-SQL text is cut into tokens, split into statements, and each statement is rewritten into SQLite's
// dialect by the passes listed in Rewrites (add new bridges there), plus a few SQLite functions.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

enum TokKind { Word, Quoted, Str, Num, Punct }

/// <summary>A token; Gap is what preceded it: 0 nothing, 1 a space or comment, 2 a line break.</summary>
sealed class Tok(TokKind kind, string text, int gap)
{
    public readonly TokKind Kind = kind;
    public readonly string Text = text;
    public int Gap = gap;
    public bool Is(string word) => Kind == TokKind.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsPunct(string p) => Kind == TokKind.Punct && Text == p;
    public override string ToString() => Text;
}

enum StmtKind { Ignore, Use, Begin, Commit, Rollback, Sql }

static class TSql
{
    /// <summary>The rewrites applied, in order, to every statement before SQLite sees it.</summary>
    static readonly Action<List<Tok>>[] Rewrites =
        [CreateProcedure, StripDbo, RenameWords, ObjectId, ConvertToCast, CastCharToText, DropMax, TopToLimit, Identity, InformationSchema, DatePartUnit];

    /// <summary>function name → SQLite function name (applies to "name(").</summary>
    static readonly Dictionary<string, string> FunctionRenames = new(StringComparer.OrdinalIgnoreCase)
    {
        ["isnull"] = "ifnull", ["len"] = "length", ["scope_identity"] = "last_insert_rowid",
    };

    /// <summary>word → SQLite text.</summary>
    static readonly Dictionary<string, string> WordReplacements = new(StringComparer.OrdinalIgnoreCase)
    {
        ["@@identity"] = "last_insert_rowid()",
    };

    /// <summary>Functions registered on every connection (SQL Server built-ins and the app's dbo functions).</summary>
    public static void RegisterFunctions(SqliteConnection c)
    {
        c.CreateFunction("getdate", () => FormatDate(DateTime.Now));
        c.CreateFunction("getutcdate", () => FormatDate(DateTime.UtcNow));
        c.CreateFunction<object, object>("DateToInt", PackDate, isDeterministic: true);
        c.CreateFunction<object, object>("fCore_DateTimeToInt", PackDateTime, isDeterministic: true);
        c.CreateFunction<object, object>("IntToDate", UnpackDate, isDeterministic: true);
        c.CreateFunction<string, object, object, object>("dateadd", DateAdd, isDeterministic: true);
        c.CreateFunction<string, object, object, object>("datediff", DateDiff, isDeterministic: true);
    }

    /// <summary>How dates are stored: ISO text, milliseconds only when there are some.</summary>
    public static string FormatDate(DateTime d) =>
        d.ToString(d.Ticks % TimeSpan.TicksPerSecond == 0 ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    public static DateTime ParseDate(object v) =>
        v is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d) ? d
        : throw new SqlError($"Conversion failed when converting date and/or time from character string '{v}'.");

    // Integer dates: (year << 16) | (month << 8) | day.
    static object PackDate(object v)
    {
        if (v is null or DBNull) return null;
        if (v is long) return v;
        var d = ParseDate(v);
        return (long)((d.Year << 16) | (d.Month << 8) | d.Day);
    }

    // ---- dateadd and datediff ----

    /// <summary>A date as dateadd and datediff read it: a number counts days from 1900-01-01, as in SQL Server.</summary>
    static DateTime SqlDate(object v) => v is long n ? new DateTime(1900, 1, 1).AddDays(n) : ParseDate(v);

    static object DateAdd(string unit, object n, object v)
    {
        if (n is null or DBNull || v is null or DBNull) return null;
        DateTime d = SqlDate(v);
        long k = Convert.ToInt64(n, CultureInfo.InvariantCulture);
        return FormatDate(unit.ToLowerInvariant() switch
        {
            "year" => d.AddYears((int)k), "quarter" => d.AddMonths(3 * (int)k), "month" => d.AddMonths((int)k),
            "week" => d.AddDays(7 * k), "day" => d.AddDays(k), "hour" => d.AddHours(k), "minute" => d.AddMinutes(k), "second" => d.AddSeconds(k),
            _ => throw new SqlError($"'{unit}' is not a recognized dateadd option."),
        });
    }

    /// <summary>The boundaries of the unit crossed from a to b, as SQL Server counts them (weeks start on Sunday).</summary>
    static object DateDiff(string unit, object a, object b)
    {
        if (a is null or DBNull || b is null or DBNull) return null;
        DateTime x = SqlDate(a), y = SqlDate(b);
        long Count(long ticks, long offset = 0) => (y.Ticks + offset) / ticks - (x.Ticks + offset) / ticks;
        return unit.ToLowerInvariant() switch
        {
            "year" => (long)(y.Year - x.Year),
            "quarter" => (long)(y.Year * 4 + (y.Month - 1) / 3 - x.Year * 4 - (x.Month - 1) / 3),
            "month" => (long)(y.Year * 12 + y.Month - x.Year * 12 - x.Month),
            "week" => Count(7 * TimeSpan.TicksPerDay, TimeSpan.TicksPerDay), // 0001-01-01 is a Monday
            "day" => Count(TimeSpan.TicksPerDay), "hour" => Count(TimeSpan.TicksPerHour),
            "minute" => Count(TimeSpan.TicksPerMinute), "second" => Count(TimeSpan.TicksPerSecond),
            _ => throw new SqlError($"'{unit}' is not a recognized datediff option."),
        };
    }

    /// <summary>dateadd(unit, …) and datediff(unit, …): the unit's word → a string, which the functions above read.</summary>
    static void DatePartUnit(List<Tok> t)
    {
        for (int i = 0; i + 2 < t.Count; i++)
            if ((IsCall(t, i, "dateadd") || IsCall(t, i, "datediff")) && t[i + 2].Kind == TokKind.Word)
                t[i + 2] = new Tok(TokKind.Str, "'" + t[i + 2].Text + "'", t[i + 2].Gap);
    }

    static object UnpackDate(object v)
    {
        if (v is null or DBNull) return null;
        long n = Convert.ToInt64(v, CultureInfo.InvariantCulture);
        int y = (int)(n >> 16), m = (int)(n >> 8) & 0xFF, day = (int)n & 0xFF;
        if (y < 1 || y > 9999 || m < 1 || m > 12 || day < 1 || day > DateTime.DaysInMonth(y, m)) return null;
        return FormatDate(new DateTime(y, m, day));
    }

    // ---- tokens and statements ----

    public static List<Tok> Tokenize(string s)
    {
        var list = new List<Tok>();
        int i = 0, gap = 0;
        char At(int k) => k < s.Length ? s[k] : '\0';
        while (i < s.Length)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { gap = c == '\n' ? 2 : Math.Max(gap, 1); i++; continue; }
            if (c == '-' && At(i + 1) == '-') { while (i < s.Length && s[i] != '\n') i++; gap = Math.Max(gap, 1); continue; }
            if (c == '/' && At(i + 1) == '*')
            {
                int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = e < 0 ? s.Length : e + 2; gap = Math.Max(gap, 1); continue;
            }
            if ((c == 'N' || c == 'n') && At(i + 1) == '\'') c = s[++i]; // N'…' → '…'
            int start = i;
            TokKind kind;
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c;
                i++;
                while (i < s.Length && (s[i] != close || At(i + 1) == close)) i += s[i] == close ? 2 : 1;
                i = Math.Min(i + 1, s.Length);
                kind = c == '\'' ? TokKind.Str : TokKind.Quoted;
            }
            else if (char.IsLetter(c) || c is '_' or '@' or '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '@' or '#' or '$')) i++;
                kind = TokKind.Word;
            }
            else if (char.IsDigit(c) || (c == '.' && char.IsDigit(At(i + 1))))
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.'
                       || ((s[i] is '+' or '-') && (s[i - 1] is 'e' or 'E') && !s[start..i].StartsWith("0x", StringComparison.OrdinalIgnoreCase)))) i++;
                kind = TokKind.Num;
            }
            else
            {
                i += At(i + 1) switch { '=' when c is '<' or '>' or '!' or '=' => 2, '>' when c == '<' => 2, '|' when c == '|' => 2, _ => 1 };
                kind = TokKind.Punct;
            }
            list.Add(new Tok(kind, s[start..i], gap));
            gap = 0;
        }
        return list;
    }

    public static string Join(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        foreach (var t in toks)
        {
            if (sb.Length > 0 && t.Gap > 0) sb.Append(t.Gap == 2 ? '\n' : ' ');
            sb.Append(t.Text);
        }
        return sb.ToString();
    }

    /// <summary>Splits a script into statements: at lines holding only GO, at ';', and around SET options.</summary>
    public static IEnumerable<List<Tok>> Split(string script)
    {
        foreach (var part in Regex.Split(script, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            var cur = new List<Tok>();
            int depth = 0;
            foreach (var t in Tokenize(part))
            {
                if (t.IsPunct("(")) depth++;
                else if (t.IsPunct(")")) depth--;
                if (t.IsPunct(";") && depth <= 0)
                {
                    if (cur.Count > 0) yield return cur;
                    cur = []; depth = 0; continue;
                }
                if (cur.Count > 0 && depth <= 0 && StartsStatement(cur, t)) { yield return cur; cur = []; }
                cur.Add(t);
            }
            if (cur.Count > 0) yield return cur;
        }
    }

    /// <summary>
    /// Whether t starts a new statement although no ';' came before it: a SET option statement ends at
    /// its ON/OFF or at the line's end, and a SET that is not part of an UPDATE starts a statement
    /// (SqlClient sends "SET FMTONLY ON;select … SET FMTONLY OFF;").
    /// </summary>
    static bool StartsStatement(List<Tok> cur, Tok t)
    {
        if (cur[0].Is("set")) return t.Gap == 2 || cur[^1].Is("on") || cur[^1].Is("off");
        return t.Is("set") && !cur.Any(x => x.Is("update")) && !cur[^1].Is("delete");
    }

    /// <summary>Statements the server handles itself; arg is the database name for USE.</summary>
    public static StmtKind Classify(List<Tok> st, out string arg)
    {
        arg = null;
        if (st.Count == 0 || st[0].Is("set")) return StmtKind.Ignore;
        bool tran = st.Count == 1 || st[1].Is("tran") || st[1].Is("transaction") || st[1].Is("work");
        if (st[0].Is("use") && st.Count > 1)
        {
            arg = Join(st.Skip(1)).Trim();
            if (arg.Length > 1 && arg[0] is '[' or '"') arg = arg[1..^1];
            return StmtKind.Use;
        }
        if (st[0].Is("begin") && st.Count > 1 && tran) return StmtKind.Begin;
        if (st[0].Is("commit") && tran) return StmtKind.Commit;
        if (st[0].Is("rollback") && tran) return StmtKind.Rollback;
        return StmtKind.Sql;
    }

    public static string Rewrite(List<Tok> stmt)
    {
        var t = new List<Tok>(stmt);
        foreach (var rewrite in Rewrites) rewrite(t);
        return Join(t);
    }

    // ---- helpers for the rewrites ----

    static bool IsCall(List<Tok> t, int i, string name) => t[i].Is(name) && i + 1 < t.Count && t[i + 1].IsPunct("(");

    /// <summary>Index of the ')' matching the '(' at open, or -1.</summary>
    static int Close(List<Tok> t, int open)
    {
        for (int i = open, depth = 0; i < t.Count; i++)
        {
            if (t[i].IsPunct("(")) depth++;
            else if (t[i].IsPunct(")") && --depth == 0) return i;
        }
        return -1;
    }

    /// <summary>The comma-separated arguments between the '(' at open and the ')' at close.</summary>
    static List<List<Tok>> Args(List<Tok> t, int open, int close)
    {
        var args = new List<List<Tok>> { new() };
        for (int i = open + 1, depth = 0; i < close; i++)
        {
            if (t[i].IsPunct("(")) depth++;
            else if (t[i].IsPunct(")")) depth--;
            if (depth == 0 && t[i].IsPunct(",")) args.Add([]);
            else args[^1].Add(t[i]);
        }
        return args;
    }

    /// <summary>Replaces count tokens at index by the given ones, keeping the spacing sensible.</summary>
    static void Replace(List<Tok> t, int index, int count, IEnumerable<Tok> with)
    {
        int gap = index < t.Count ? t[index].Gap : 1;
        var list = with.ToList();
        t.RemoveRange(index, count);
        t.InsertRange(index, list);
        if (list.Count > 0) list[0].Gap = gap;
        else if (index < t.Count) t[index].Gap = Math.Max(t[index].Gap, gap);
    }

    static IEnumerable<Tok> Spaced(IEnumerable<Tok> toks) => toks.Select((x, k) => new Tok(x.Kind, x.Text, k == 0 ? 1 : Math.Max(x.Gap, 0)));
    static IEnumerable<Tok> Toks(string sql) => Spaced(Tokenize(sql));

    // ---- the rewrites ----

    /// <summary>dbo.name → name (and db.dbo.name → name).</summary>
    static void StripDbo(List<Tok> t)
    {
        for (int i = t.Count - 2; i >= 0; i--)
            if ((t[i].Is("dbo") || t[i].Text.Equals("[dbo]", StringComparison.OrdinalIgnoreCase)) && t[i + 1].IsPunct("."))
            {
                int from = i >= 2 && t[i - 1].IsPunct(".") && t[i - 1].Gap == 0 ? i - 2 : i;
                Replace(t, from, i + 2 - from, []);
                i = from;
            }
    }

    static void RenameWords(List<Tok> t)
    {
        for (int i = t.Count - 1; i >= 0; i--)
        {
            if (t[i].Kind != TokKind.Word) continue;
            if (FunctionRenames.TryGetValue(t[i].Text, out var f) && IsCall(t, i, t[i].Text)) t[i] = new Tok(TokKind.Word, f, t[i].Gap);
            else if (WordReplacements.TryGetValue(t[i].Text, out var w)) Replace(t, i, 1, Toks(w));
        }
    }

    /// <summary>object_id('[dbo].name') → the rowid of that table or view in sqlite_master, else NULL.</summary>
    static void ObjectId(List<Tok> t)
    {
        for (int i = t.Count - 2; i >= 0; i--)
        {
            if (!IsCall(t, i, "object_id") || Close(t, i + 1) is var close && close < 0) continue;
            var arg = Join(Args(t, i + 1, close)[0]);
            Replace(t, i, close - i + 1, Toks("(select rowid from sqlite_master where type in ('table','view') and lower(name) = "
                + $"replace(replace(replace(lower({arg}),'dbo.',''),'[',''),']',''))"));
        }
    }

    /// <summary>convert(type, x[, style]) → cast(x as type).</summary>
    static void ConvertToCast(List<Tok> t)
    {
        for (int i = t.Count - 2; i >= 0; i--)
        {
            if (!IsCall(t, i, "convert") || Close(t, i + 1) is var close && close < 0) continue;
            var args = Args(t, i + 1, close);
            if (args.Count < 2) continue;
            Replace(t, i, close - i + 1, Toks($"cast({Join(args[1])} as {Join(args[0])})"));
        }
    }

    static readonly HashSet<string> TextTypes = new(StringComparer.OrdinalIgnoreCase)
        { "varchar", "nvarchar", "char", "nchar", "text", "ntext", "datetime", "datetime2", "date", "smalldatetime", "uniqueidentifier" };

    /// <summary>cast(x as varchar(n)) → cast(x as text); also for date types, which SQLite holds as text.</summary>
    static void CastCharToText(List<Tok> t)
    {
        for (int i = t.Count - 2; i >= 0; i--)
        {
            if (!IsCall(t, i, "cast") || Close(t, i + 1) is var close && close < 0) continue;
            int asAt = -1;
            for (int j = i + 2, depth = 0; j < close; j++)
            {
                if (t[j].IsPunct("(")) depth++;
                else if (t[j].IsPunct(")")) depth--;
                else if (depth == 0 && t[j].Is("as")) asAt = j;
            }
            if (asAt > 0 && asAt + 1 < close && t[asAt + 1].Kind is TokKind.Word or TokKind.Quoted
                && TextTypes.Contains(t[asAt + 1].Text.Trim('[', ']')))
                Replace(t, asAt + 1, close - asAt - 1, Toks("text"));
        }
    }

    /// <summary>nvarchar(max) → nvarchar (SQLite wants a number there).</summary>
    static void DropMax(List<Tok> t)
    {
        for (int i = t.Count - 4; i >= 0; i--)
            if (t[i + 1].IsPunct("(") && t[i + 2].Is("max") && t[i + 3].IsPunct(")")) Replace(t, i + 1, 3, []);
    }

    /// <summary>select [distinct] top N / top (N) … → select [distinct] … limit N (at the end of that select).</summary>
    static void TopToLimit(List<Tok> t)
    {
        for (int i = t.Count - 1; i >= 0; i--)
        {
            if (!t[i].Is("select")) continue;
            int top = i + 1;
            if (top < t.Count && (t[top].Is("distinct") || t[top].Is("all"))) top++;
            if (top + 1 >= t.Count || !t[top].Is("top")) continue;
            int end = t[top + 1].IsPunct("(") ? Close(t, top + 1) : top + 1;
            if (end < 0) continue;
            var count = t[top + 1].IsPunct("(") ? t.GetRange(top + 2, end - top - 2) : [t[top + 1]];
            Replace(t, top, end - top + 1, []);
            int stop = top;
            for (int depth = 0; stop < t.Count; stop++)
            {
                if (t[stop].IsPunct("(")) depth++;
                else if (t[stop].IsPunct(")") && depth-- == 0) break;
            }
            t.InsertRange(stop, Toks("limit " + Join(count)));
        }
    }

    /// <summary>col int identity(1,1) [primary key] → col INTEGER PRIMARY KEY AUTOINCREMENT.</summary>
    static void Identity(List<Tok> t)
    {
        if (t.Count == 0 || !t[0].Is("create")) return;
        for (int i = t.Count - 2; i > 0; i--)
        {
            if (!IsCall(t, i, "identity") || Close(t, i + 1) is var close && close < 0) continue;
            int name = i - 1;
            for (int depth = 0; name > 0; name--)
            {
                if (t[name].IsPunct(")")) depth++;
                else if (t[name].IsPunct("(") && depth-- == 0) break;
                else if (t[name].IsPunct(",") && depth == 0) break;
            }
            name++;
            for (int j = close + 1, depth = 0; j < t.Count; j++)
            {
                if (t[j].IsPunct("(")) depth++;
                else if (t[j].IsPunct(")") && depth-- == 0) break;
                else if (t[j].IsPunct(",") && depth == 0) break;
                else if (t[j].Is("primary") && j + 1 < t.Count && t[j + 1].Is("key"))
                {
                    Replace(t, j, j + 2 < t.Count && (t[j + 2].Is("clustered") || t[j + 2].Is("nonclustered")) ? 3 : 2, []);
                    j--;
                }
            }
            Replace(t, name + 1, close - name, Toks("INTEGER PRIMARY KEY AUTOINCREMENT"));
        }
    }

    // ---- integer date-times ----

    // The integer date in the high 32 bits, (hour << 16) | (minute << 8) | second in the low ones, as the
    // site's FPayDateTime.DateTimeToInt packs them; in T-SQL: cast(dbo.DateToInt(@d) as bigint) * 4294967296
    // + datepart(hour, @d) * 65536 + datepart(minute, @d) * 256 + datepart(second, @d).
    static object PackDateTime(object v)
    {
        if (v is null or DBNull) return null;
        if (v is long) return v;
        var d = ParseDate(v);
        return ((long)((d.Year << 16) | (d.Month << 8) | d.Day) << 32) | (long)((d.Hour << 16) | (d.Minute << 8) | d.Second);
    }

    // ---- stored procedures ----
    // "create procedure name @a type [= default], … as statement" keeps its definition in INFORMATION_SCHEMA_ROUTINES
    // and its parameters in INFORMATION_SCHEMA_PARAMETERS (read as INFORMATION_SCHEMA.ROUTINES and .PARAMETERS);
    // a call by name (RPC, or EXEC in a batch) runs the statement with the parameters' values.

    static void CreateProcedure(List<Tok> t)
    {
        if (t.Count < 3 || !t[0].Is("create") || !(t[1].Is("procedure") || t[1].Is("proc"))) return;
        var (name, prms, _) = ParseProcedure(t);
        var sql = new StringBuilder("create table if not exists INFORMATION_SCHEMA_ROUTINES (ROUTINE_NAME text collate nocase primary key, "
            + "ROUTINE_TYPE text, ROUTINE_DEFINITION text); create table if not exists INFORMATION_SCHEMA_PARAMETERS (SPECIFIC_NAME text "
            + "collate nocase, ORDINAL_POSITION int, PARAMETER_NAME text, DATA_TYPE text);");
        sql.Append($"insert into INFORMATION_SCHEMA_ROUTINES values ({Quote(name)}, 'PROCEDURE', {Quote(Join(t))});");
        for (int i = 0; i < prms.Count; i++)
            sql.Append($"insert into INFORMATION_SCHEMA_PARAMETERS values ({Quote(name)}, {i + 1}, {Quote(prms[i].Name)}, {Quote(prms[i].Type)});");
        Replace(t, 0, t.Count, Toks(sql.ToString()));
    }

    /// <summary>INFORMATION_SCHEMA.name → INFORMATION_SCHEMA_name.</summary>
    static void InformationSchema(List<Tok> t)
    {
        for (int i = t.Count - 3; i >= 0; i--)
            if (t[i].Is("INFORMATION_SCHEMA") && t[i + 1].IsPunct(".") && t[i + 2].Kind == TokKind.Word)
                Replace(t, i, 3, [new Tok(TokKind.Word, "INFORMATION_SCHEMA_" + t[i + 2].Text, 1)]);
    }

    static string Quote(string s) => "'" + s.Replace("'", "''") + "'";

    /// <summary>The name, the parameters (name, type, default or null) and the statement of a create procedure.</summary>
    static (string Name, List<(string Name, string Type, List<Tok> Default)> Params, List<Tok> Body) ParseProcedure(List<Tok> t)
    {
        int i = 2;
        while (i + 2 < t.Count && t[i + 1].IsPunct(".")) i += 2;
        int asAt = i + 1;
        for (int depth = 0; asAt < t.Count && !(depth == 0 && t[asAt].Is("as")); asAt++)
            depth += t[asAt].IsPunct("(") ? 1 : t[asAt].IsPunct(")") ? -1 : 0;
        var decl = t.GetRange(i + 1, asAt - i - 1);
        if (decl.Count > 1 && decl[0].IsPunct("(")) decl = decl.GetRange(1, decl.Count - 2);
        var prms = new List<(string Name, string Type, List<Tok> Default)>();
        if (decl.Count > 0)
            foreach (var p in Args(decl, -1, decl.Count))
            {
                int eq = p.FindIndex(x => x.IsPunct("="));
                prms.Add((p[0].Text, p.Count > 1 ? p[1].Text.Trim('[', ']').ToLowerInvariant() : "",
                    eq < 0 ? null : p.Skip(eq + 1).TakeWhile(x => !x.Is("output") && !x.Is("out") && !x.Is("readonly")).ToList()));
            }
        return (t[i].Text.Trim('[', ']', '"'), prms, t.Skip(asAt + 1).ToList());
    }

    /// <summary>
    /// A call of a procedure with arguments named ("@a") or by position (""): its statement and the values of its
    /// parameters, each converted to its declared type, the defaults filled in.
    /// </summary>
    public static (string Body, Dictionary<string, object> Prms) Procedure(Db db, string name, List<(string Name, object Value)> args)
    {
        name = name.Replace("[", "").Replace("]", "");
        name = name[(name.LastIndexOf('.') + 1)..];
        List<object[]> rows;
        try
        {
            rows = db.Execute("select ROUTINE_DEFINITION from INFORMATION_SCHEMA_ROUTINES where ROUTINE_NAME = @name",
                new Dictionary<string, object> { ["@name"] = name })[0].Rows;
        }
        catch (SqlError) { rows = []; }
        if (rows.Count == 0) throw new SqlError($"Could not find stored procedure '{name}'.");
        var (_, declared, body) = ParseProcedure(Tokenize((string)rows[0][0]));
        var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Count; i++)
        {
            int k = string.IsNullOrEmpty(args[i].Name) ? i : declared.FindIndex(d => d.Name.Equals(args[i].Name, StringComparison.OrdinalIgnoreCase));
            if (k < 0) throw new SqlError($"{args[i].Name} is not a parameter for procedure {name}.");
            if (k >= declared.Count) throw new SqlError($"Procedure or function {name} has too many arguments specified.");
            prms[declared[k].Name] = ToType(args[i].Value, declared[k].Type);
        }
        foreach (var d in declared.Where(d => !prms.ContainsKey(d.Name)))
            prms[d.Name] = d.Default != null ? ToType(Literal(d.Default, null), d.Type)
                : throw new SqlError($"Procedure or function '{name}' expects parameter '{d.Name}', which was not supplied.");
        return (Join(body), prms);
    }

    /// <summary>exec[ute] name [@a =] value, …: the call, its values being literals or the batch's variables.</summary>
    public static (string Body, Dictionary<string, object> Prms) Exec(Db db, List<Tok> st, IReadOnlyDictionary<string, object> vars)
    {
        int i = 1;
        while (i + 2 < st.Count && st[i + 1].IsPunct(".")) i += 2;
        var args = new List<(string Name, object Value)>();
        if (i + 1 < st.Count)
            foreach (var a in Args(st, i, st.Count))
            {
                bool named = a.Count > 2 && a[1].IsPunct("=");
                args.Add((named ? a[0].Text : "", Literal(named ? a.Skip(2).ToList() : a, vars)));
            }
        return Procedure(db, Join(st.GetRange(1, i)), args);
    }

    static object Literal(List<Tok> v, IReadOnlyDictionary<string, object> vars)
    {
        bool negative = v.Count > 1 && v[0].IsPunct("-");
        var x = v[negative ? 1 : 0];
        object value = x.Kind switch
        {
            TokKind.Str => x.Text[1..^1].Replace("''", "'"),
            TokKind.Num => long.TryParse(x.Text, out var l) ? l : double.Parse(x.Text, CultureInfo.InvariantCulture),
            _ when x.Is("null") => null,
            _ when x.Text.StartsWith('@') => vars != null && vars.TryGetValue(x.Text, out var p) ? p
                : throw new SqlError($"Must declare the scalar variable \"{x.Text}\"."),
            _ => throw new SqlError($"Incorrect syntax near '{x.Text}'."),
        };
        return !negative ? value : value is long n ? -n : -(double)value;
    }

    static object ToType(object value, string type)
    {
        if (value is not string s) return value;
        if (type is "int" or "bigint" or "smallint" or "tinyint" or "bit" && long.TryParse(s, out var l)) return l;
        if (type is "decimal" or "numeric" or "float" or "real" or "money" && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
        return value;
    }

    // ---- declared types of expression columns ----

    static readonly HashSet<string> TypeKeepingFunctions = new(StringComparer.OrdinalIgnoreCase) { "sum", "avg", "min", "max", "abs", "isnull", "ifnull" };

    /// <summary>
    /// SQL Server types an expression column from what it computes, where SQLite declares no type: the outer
    /// select's expression columns that sum, avg, min, max, abs, isnull or parentheses make of a column take that
    /// column's declared type (a derived table's column, the type of its expression there), so that sum(mAmount)
    /// comes back as the decimal it is in SQL Server. columnType gives a table column's declared type by name.
    /// </summary>
    public static void TypeExpressions(List<Tok> stmt, Result res, Func<string, string> columnType)
    {
        if (res.Names == null || res.DeclTypes.All(d => d != null)) return;
        int first = stmt.FindIndex(x => x.Is("select"));
        var items = first < 0 ? null : SelectItems(stmt, first);
        if (items == null || items.Count != res.Names.Length) return;
        var aliases = new Dictionary<string, List<Tok>>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < stmt.Count; i++)
            if (stmt[i].Is("select"))
                foreach (var (expr, alias) in SelectItems(stmt, i))
                    if (alias != null) aliases.TryAdd(alias, expr);
        for (int i = 0; i < items.Count; i++)
            res.DeclTypes[i] ??= TypeOf(items[i].Expr, aliases, columnType, 0);
    }

    /// <summary>The items of the select list that starts at the select token at index start, each with its alias.</summary>
    static List<(List<Tok> Expr, string Alias)> SelectItems(List<Tok> t, int start)
    {
        var items = new List<(List<Tok>, string)>();
        var cur = new List<Tok>();
        int i = start + 1;
        if (i < t.Count && (t[i].Is("distinct") || t[i].Is("all"))) i++;
        if (i < t.Count && t[i].Is("top")) i = t[i + 1].IsPunct("(") ? Close(t, i + 1) + 1 : i + 2;
        for (int depth = 0; i < t.Count; i++)
        {
            if (t[i].IsPunct("(")) depth++;
            else if (t[i].IsPunct(")") && --depth < 0) break;
            if (depth == 0 && (t[i].Is("from") || t[i].Is("where") || t[i].Is("union") || t[i].Is("group") || t[i].Is("order") || t[i].Is("into"))) break;
            if (depth == 0 && t[i].IsPunct(",")) { items.Add(Item(cur)); cur = []; }
            else cur.Add(t[i]);
        }
        if (cur.Count > 0) items.Add(Item(cur));
        return items;
    }

    static (List<Tok>, string) Item(List<Tok> item)
    {
        int n = item.Count;
        if (n >= 3 && item[n - 2].Is("as")) return (item.GetRange(0, n - 2), item[n - 1].Text.Trim('[', ']', '"'));
        if (n >= 2 && item[n - 1].Kind is TokKind.Word or TokKind.Quoted && !item[n - 1].Is("end")
            && !item[n - 2].IsPunct(".") && (item[n - 2].IsPunct(")") || item[n - 2].Kind is TokKind.Word or TokKind.Quoted))
            return (item.GetRange(0, n - 1), item[n - 1].Text.Trim('[', ']', '"'));
        return (item, null);
    }

    static string TypeOf(List<Tok> e, Dictionary<string, List<Tok>> aliases, Func<string, string> columnType, int depth)
    {
        if (e.Count == 0 || depth > 8) return null;
        if (e[0].IsPunct("(") && Close(e, 0) == e.Count - 1) return TypeOf(e.GetRange(1, e.Count - 2), aliases, columnType, depth + 1);
        if (e.Count > 2 && e[0].Kind == TokKind.Word && TypeKeepingFunctions.Contains(e[0].Text) && e[1].IsPunct("(") && Close(e, 1) == e.Count - 1)
        {
            var arg = Args(e, 1, e.Count - 1)[0];
            return TypeOf(arg.Count > 0 && arg[0].Is("distinct") ? arg.Skip(1).ToList() : arg, aliases, columnType, depth + 1);
        }
        bool column = e.Count == 1 || (e.Count == 3 && e[1].IsPunct("."));
        if (!column || e[^1].Kind is not (TokKind.Word or TokKind.Quoted)) return null;
        var name = e[^1].Text.Trim('[', ']', '"');
        return aliases.TryGetValue(name, out var expr) && !(expr.Count == e.Count && expr.Zip(e).All(p => p.First.Text == p.Second.Text))
            ? TypeOf(expr, aliases, columnType, depth + 1) ?? columnType(name)
            : columnType(name);
    }

    // ---- xml variables ----

    static readonly Regex XmlDeclare = new(@"declare\s+(@\w+)\s+xml\s+set\s+\1\s*=\s*N?'((?:[^']|'')*)'\s*", RegexOptions.IgnoreCase);

    /// <summary>
    /// A batch that declares xml variables and sets them to a literal ("DECLARE @x xml set @x = '&lt;H I="1"/&gt;…'")
    /// and then joins "@x.nodes('/H') as T (C)" on "T.C.value('@I[1]', 'INT')": the declarations go, and each
    /// such join takes a derived table of the literal's H elements, one column C_I per attribute I.
    /// </summary>
    public static string XmlVariables(string batch)
    {
        var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        batch = XmlDeclare.Replace(batch, m => { values[m.Groups[1].Value] = m.Groups[2].Value.Replace("''", "'"); return ""; });
        foreach (var (name, xml) in values)
        {
            batch = Regex.Replace(batch, Regex.Escape(name) + @"\.nodes\s*\(\s*N?'\s*/?\s*(\w+)\s*'\s*\)\s+(?:as\s+)?(\w+)\s*\(\s*(\w+)\s*\)", m =>
            {
                var nodes = System.Xml.Linq.XElement.Parse("<r>" + xml + "</r>").Elements(m.Groups[1].Value).ToList();
                var attributes = nodes.SelectMany(n => n.Attributes().Select(a => a.Name.LocalName)).Distinct().DefaultIfEmpty("I").ToList();
                string Row(System.Xml.Linq.XElement n) => "select " + string.Join(", ", attributes.Select(a =>
                    (n?.Attribute(a) is { } v ? "'" + v.Value.Replace("'", "''") + "'" : "null") + " as " + m.Groups[3].Value + "_" + a));
                return "(" + (nodes.Count == 0 ? Row(null) + " where 1 = 0" : string.Join(" union all ", nodes.Select(Row))) + ") as " + m.Groups[2].Value;
            }, RegexOptions.IgnoreCase);
        }
        return values.Count == 0 ? batch : Regex.Replace(batch, @"(\w+)\.(\w+)\.value\s*\(\s*N?'@(\w+)\[1\]'\s*,\s*N?'(\w+)'\s*\)", "cast($1.$2_$3 as $4)", RegexOptions.IgnoreCase);
    }
}

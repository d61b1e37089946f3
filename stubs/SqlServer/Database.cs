// Stand-in for SQL Server, used because SQL Server cannot be had here: one SQLite file per database,
// created on first use from the schema script, and the raw SQLite calls that run rewritten statements.
using System.Globalization;
using Microsoft.Data.Sqlite;
using SQLitePCL;

/// <summary>An error reported to the client as a SQL Server error (ERROR token).</summary>
sealed class SqlError(string message) : Exception(message);

/// <summary>Rows (Names != null) or an affected-row count produced by one SQLite statement.</summary>
sealed class Result
{
    public string Verb = "";
    public string[] Names, DeclTypes;
    public List<object[]> Rows;
    public int Changes;
}

sealed class Databases(string dataDir, string schemaPath)
{
    readonly object createLock = new();

    public Db Open(string name)
    {
        if (string.IsNullOrWhiteSpace(name)) name = "master";
        if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith('.'))
            throw new SqlError($"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        var path = Path.Combine(dataDir, name + ".db");
        // Unlike SQL Server, which fails a login or USE that names a database that does not exist,
        // any new valid name here creates its file from the schema script.
        lock (createLock)
            if (!File.Exists(path)) Create(name, path);
        var db = new Db(name, path);
        db.Execute("PRAGMA journal_mode=WAL", null);
        return db;
    }

    void Create(string name, string path)
    {
        Directory.CreateDirectory(dataDir);
        var tmp = path + ".creating";
        File.Delete(tmp);
        using (var db = new Db(name, tmp))
        {
            if (!File.Exists(schemaPath)) Console.Error.WriteLine($"schema {schemaPath} not found; {name} starts empty");
            else foreach (var stmt in TSql.Split(File.ReadAllText(schemaPath)))
            {
                if (TSql.Classify(stmt, out _) != StmtKind.Sql) continue;
                try { db.Execute(TSql.Rewrite(stmt), null); }
                catch (Exception e) { Console.Error.WriteLine($"schema: {e.Message} in: {TSql.Join(stmt)}"); }
            }
        }
        File.Move(tmp, path);
    }
}

sealed class Db : IDisposable
{
    public readonly string Name;
    readonly SqliteConnection conn;
    sqlite3 H => conn.Handle;

    public Db(string name, string path)
    {
        Name = name;
        conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        conn.Open();
        TSql.RegisterFunctions(conn);
        // A locked database makes a statement wait at most 10 seconds and then fail with SQLite's
        // busy error, while SQL Server by default waits for a lock without limit.
        raw.sqlite3_busy_timeout(H, 10000);
    }

    public bool InTransaction => raw.sqlite3_get_autocommit(H) == 0;

    /// <summary>Runs SQLite text (one or more statements) binding @names from prms.</summary>
    public List<Result> Execute(string sql, IReadOnlyDictionary<string, object> prms)
    {
        var results = new List<Result>();
        var rest = sql;
        while (!string.IsNullOrWhiteSpace(rest))
        {
            var verb = System.Text.RegularExpressions.Regex.Match(rest, @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
            if (raw.sqlite3_prepare_v2(H, rest, out sqlite3_stmt stmt, out rest) != raw.SQLITE_OK) throw Error();
            if (stmt == null || stmt.IsInvalid) continue;
            using (stmt)
            {
                Bind(stmt, prms);
                var r = new Result { Verb = verb };
                int n = raw.sqlite3_column_count(stmt);
                if (n > 0)
                {
                    r.Names = new string[n]; r.DeclTypes = new string[n]; r.Rows = [];
                    for (int i = 0; i < n; i++)
                    {
                        r.Names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string() ?? "";
                        r.DeclTypes[i] = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                    }
                }
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
                {
                    if (n == 0) continue;
                    var row = new object[n];
                    for (int i = 0; i < n; i++)
                        row[i] = raw.sqlite3_column_type(stmt, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, i).ToArray(),
                            _ => null,
                        };
                    r.Rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Error();
                r.Changes = n > 0 ? r.Rows.Count : raw.sqlite3_changes(H);
                results.Add(r);
            }
        }
        return results;
    }

    void Bind(sqlite3_stmt stmt, IReadOnlyDictionary<string, object> prms)
    {
        for (int i = 1, count = raw.sqlite3_bind_parameter_count(stmt); i <= count; i++)
        {
            var name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
            if (name == null || prms == null || !prms.TryGetValue(name, out var v))
                throw new SqlError($"Must declare the scalar variable \"{name ?? "?"}\".");
            // Decimals are bound as doubles, which keep only about 15 to 17 significant digits,
            // while SQL Server stores decimals exactly; dates are bound as text.
            int rc = v switch
            {
                null => raw.sqlite3_bind_null(stmt, i),
                long l => raw.sqlite3_bind_int64(stmt, i, l),
                double d => raw.sqlite3_bind_double(stmt, i, d),
                decimal m => raw.sqlite3_bind_double(stmt, i, (double)m),
                string s => raw.sqlite3_bind_text(stmt, i, s),
                byte[] b => raw.sqlite3_bind_blob(stmt, i, b),
                DateTime t => raw.sqlite3_bind_text(stmt, i, TSql.FormatDate(t)),
                _ => raw.sqlite3_bind_text(stmt, i, Convert.ToString(v, CultureInfo.InvariantCulture)),
            };
            if (rc != raw.SQLITE_OK) throw Error();
        }
    }

    SqlError Error() => new(raw.sqlite3_errmsg(H).utf8_to_string());

    /// <summary>The declared type of a table column of that name, or null.</summary>
    public string ColumnType(string column) =>
        Execute("select p.type from sqlite_master m join pragma_table_info(m.name) p where m.type = 'table' and p.name = @c collate nocase limit 1",
            new Dictionary<string, object> { ["@c"] = column })[0].Rows.FirstOrDefault()?[0] as string;

    public void Dispose() => conn.Dispose();
}

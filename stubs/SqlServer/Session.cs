// Stand-in for SQL Server, used because SQL Server cannot be had here: one client connection
// (PRELOGIN, LOGIN7, SQL batches, sp_executesql and stored-procedure RPCs, transaction requests, attention).
using System.Net.Sockets;

sealed class Session(TcpClient client, Databases databases, ushort spid)
{
    static long lastTransactionId;
    Stream stream;
    int packetSize = 4096;
    Db db;
    string loginDatabase;
    long transactionId;

    public void Run()
    {
        try
        {
            using (client)
            {
                stream = client.GetStream();
                while (Tds.ReadMessage(stream) is var (type, status, data))
                {
                    var w = new TdsWriter();
                    int newPacketSize = packetSize;
                    if ((status & (Tds.StatusResetConnection | Tds.StatusResetSkipTran)) != 0 && db != null)
                        Reset((status & Tds.StatusResetSkipTran) == 0);
                    switch (type)
                    {
                        case Tds.PreLogin: PreLogin(w); break;
                        case Tds.Login7: newPacketSize = Login(data, w); break;
                        case Tds.SqlBatch: Batch(data, w); break;
                        case Tds.Rpc: Rpc(data, w); break;
                        case Tds.TransMgr: TransactionRequest(data, w); break;
                        // Each request runs to its end before the next message is read, so an
                        // attention cancels nothing here and is only answered, while SQL Server
                        // stops the running request.
                        case Tds.Attention: w.Done(Tds.TokDone, Tds.DoneAttn, 0, 0); break;
                        default:
                            w.Error($"TDS packet type {type} is not supported by this stand-in.");
                            w.Done(Tds.TokDone, Tds.DoneError, 0, 0);
                            break;
                    }
                    Tds.Send(stream, Tds.Response, w.ToArray(), packetSize, spid);
                    packetSize = newPacketSize;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine($"connection {spid}: {e}"); }
        finally { db?.Dispose(); }
    }

    void PreLogin(TdsWriter w)
    {
        (byte Token, byte[] Data)[] options =
        [
            (0, [16, 0, 0x03, 0xE8, 0, 0]), // VERSION 16.0.1000
            (1, [2]),                       // ENCRYPTION: ENCRYPT_NOT_SUP
            (2, [0]),                       // INSTOPT
            (3, BitConverter.GetBytes((uint)spid)), // THREADID
            (4, [0]),                       // MARS off
        ];
        int offset = options.Length * 5 + 1;
        foreach (var (token, data) in options)
        {
            w.U8(token);
            w.U8((byte)(offset >> 8)); w.U8((byte)offset);
            w.U8((byte)(data.Length >> 8)); w.U8((byte)data.Length);
            offset += data.Length;
        }
        w.U8(0xFF);
        foreach (var (_, data) in options) w.Bytes(data);
    }

    /// <summary>Handles LOGIN7; returns the packet size to use from now on.</summary>
    int Login(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data, 8);
        int requested = r.I32();
        string Field(int at)
        {
            var f = new TdsReader(data, at);
            int offset = f.U16(), length = f.U16();
            return new TdsReader(data, offset).Chars(length);
        }
        try
        {
            // Only the database field of the login record is read, so the user name and password
            // are never checked, while SQL Server refuses a login with wrong credentials.
            db = databases.Open(Field(68));
        }
        catch (Exception e)
        {
            w.Error($"Cannot open database requested by the login. The login failed. {e.Message}", 4060, 11);
            w.Done(Tds.TokDone, Tds.DoneError, 0, 0);
            return packetSize;
        }
        loginDatabase = db.Name;
        int size = requested <= 0 ? 4096 : Math.Clamp(requested, 512, 32767);
        w.EnvChange(1, db.Name, "master");
        w.EnvChange(7, Tds.Collation, []);
        w.EnvChange(2, "us_english", "");
        w.EnvChange(4, size.ToString(), packetSize.ToString());
        w.LoginAck();
        w.Done(Tds.TokDone, 0, 0, 0);
        return size;
    }

    void Batch(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        Run(r.Chars(r.Remaining / 2), null, w, inProc: false);
    }

    static readonly Dictionary<ushort, string> ProcIds = new()
    {
        [1] = "sp_cursor", [2] = "sp_cursoropen", [3] = "sp_cursorprepare", [4] = "sp_cursorexecute", [5] = "sp_cursorprepexec",
        [6] = "sp_cursorunprepare", [7] = "sp_cursorfetch", [8] = "sp_cursoroption", [9] = "sp_cursorclose", [10] = "sp_executesql",
        [11] = "sp_prepare", [12] = "sp_execute", [13] = "sp_prepexec", [14] = "sp_prepexecrpc", [15] = "sp_unprepare",
    };

    /// <summary>RPC requests: sp_executesql (what SqlCommand with parameters sends), or a procedure of the database by name.</summary>
    void Rpc(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        while (!r.End)
        {
            string proc;
            try
            {
                int nameLength = r.U16();
                proc = nameLength == 0xFFFF ? ProcIds.GetValueOrDefault(r.U16(), "proc id") : r.Chars(nameLength);
                r.U16(); // option flags
                var ps = new List<(string Name, object Value)>();
                while (!r.End && r.Peek is not (0x80 or 0xFF)) ps.Add(Tds.ReadParam(r));
                if (!r.End) r.U8();
                proc = proc.Replace("[", "").Replace("]", "");
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && !proc.Equals("sys.sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    var (body, args) = TSql.Procedure(db, proc, ps);
                    Run(body, args, w, inProc: true);
                    continue;
                }
                if (ps.Count == 0 || ps[0].Value is not string sql) throw new SqlError("sp_executesql expects the statement as its first parameter.");
                var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (var (name, value) in ps.Skip(2)) prms[name] = value;
                Run(sql, prms, w, inProc: true);
            }
            catch (SqlError e)
            {
                w.Error(e.Message);
                w.Done(Tds.TokDoneProc, Tds.DoneError, 0, 0);
                return;
            }
        }
    }

    /// <summary>Runs the statements of a batch; errors stop the batch.</summary>
    void Run(string sql, Dictionary<string, object> prms, TdsWriter w, bool inProc)
    {
        byte done = inProc ? Tds.TokDoneInProc : Tds.TokDone;
        int lastDone = -1;
        try
        {
            foreach (var st in TSql.Split(TSql.XmlVariables(sql)))
            {
                switch (TSql.Classify(st, out var arg))
                {
                    case StmtKind.Ignore: continue;
                    case StmtKind.Use: Use(arg, w); break;
                    case StmtKind.Begin: Begin(w); break;
                    case StmtKind.Commit: End(true, w); break;
                    case StmtKind.Rollback: End(false, w); break;
                    default:
                        if (st[0].Is("exec") || st[0].Is("execute"))
                        {
                            var (body, args) = TSql.Exec(db, st, prms);
                            foreach (var inner in TSql.Split(body))
                                foreach (var res in db.Execute(TSql.Rewrite(inner), args))
                                    lastDone = WriteResult(res, w, done);
                            continue;
                        }
                        foreach (var res in db.Execute(TSql.Rewrite(st), prms))
                        {
                            TSql.TypeExpressions(st, res, db.ColumnType);
                            lastDone = WriteResult(res, w, done);
                        }
                        continue;
                }
                lastDone = w.Done(done, Tds.DoneMore, 0, 0);
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            // Any error ends the whole batch here, while SQL Server goes on to the next statement
            // after many statement-level errors.
            w.Error(e.Message);
            w.Done(inProc ? Tds.TokDoneProc : Tds.TokDone, Tds.DoneError, 0, 0);
            return;
        }
        if (inProc)
        {
            // The return status is always 0 here, while SQL Server sends the value the procedure
            // returns.
            w.ReturnStatus(0);
            w.Done(Tds.TokDoneProc, 0, 0, 0);
        }
        else if (lastDone >= 0 && lastDone == w.Length - 13) w.ClearMore(lastDone);
        else w.Done(Tds.TokDone, 0, 0, 0);
    }

    static int WriteResult(Result res, TdsWriter w, byte done)
    {
        ushort curCmd = res.Verb switch { "select" or "with" => 0xC1, "insert" => 0xC3, "delete" => 0xC4, "update" => 0xC5, _ => 0 };
        if (res.Names != null)
        {
            var rows = new TdsWriter();
            Tds.WriteRows(rows, res);
            w.Append(rows);
            return w.Done(done, Tds.DoneMore | Tds.DoneCount, 0xC1, res.Rows.Count);
        }
        bool counted = res.Verb is "insert" or "update" or "delete" or "replace";
        return w.Done(done, (ushort)(Tds.DoneMore | (counted ? Tds.DoneCount : 0)), curCmd, counted ? res.Changes : 0);
    }

    void Use(string name, TdsWriter w)
    {
        var next = databases.Open(name);
        var old = db;
        if (old.InTransaction) { next.Dispose(); throw new SqlError("USE is not allowed inside a transaction by this stand-in."); }
        db = next;
        old.Dispose();
        w.EnvChange(1, next.Name, old.Name);
    }

    void Begin(TdsWriter w)
    {
        // BEGIN IMMEDIATE takes the database's write lock at once, so another session's writes
        // wait until this transaction ends, and a BEGIN inside a transaction fails; SQL Server
        // locks only what statements touch and nests transactions.
        db.Execute("BEGIN IMMEDIATE", null);
        transactionId = Interlocked.Increment(ref lastTransactionId);
        w.EnvChange(8, BitConverter.GetBytes(transactionId), []);
    }

    void End(bool commit, TdsWriter w)
    {
        db.Execute(commit ? "COMMIT" : "ROLLBACK", null);
        w.EnvChange((byte)(commit ? 9 : 10), [], BitConverter.GetBytes(transactionId));
        transactionId = 0;
    }

    /// <summary>TM request: begin, commit or rollback (optionally beginning a new transaction).</summary>
    void TransactionRequest(byte[] data, TdsWriter w)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        try
        {
            switch (r.U16())
            {
                // The isolation level sent with the begin request is not read.
                case 5: Begin(w); break;
                case var kind when kind is 7 or 8:
                    r.BVarChar();
                    bool beginAgain = !r.End && (r.U8() & 1) != 0;
                    End(kind == 7, w);
                    if (beginAgain) Begin(w);
                    break;
                case var kind: throw new SqlError($"Transaction request {kind} is not supported by this stand-in.");
            }
            w.Done(Tds.TokDone, 0, 0, 0);
        }
        catch (Exception e) when (e is not IOException)
        {
            w.Error(e.Message);
            w.Done(Tds.TokDone, Tds.DoneError, 0, 0);
        }
    }

    /// <summary>The client's pool hands this connection to a new user: back to the login database, no transaction.</summary>
    void Reset(bool rollback)
    {
        // SQL Server's reset also drops temporary tables and restores session settings, while this
        // stub resets only the transaction and the database.
        if (rollback && db.InTransaction)
        {
            try { db.Execute("ROLLBACK", null); } catch (SqlError) { }
            transactionId = 0;
        }
        if (!db.Name.Equals(loginDatabase, StringComparison.OrdinalIgnoreCase))
        {
            db.Dispose();
            db = databases.Open(loginDatabase);
        }
    }
}

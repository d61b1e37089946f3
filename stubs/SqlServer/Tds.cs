// Stand-in for SQL Server, used because SQL Server cannot be had here: TDS 7.4 wire format
// (packets, tokens, RPC parameter values, result columns), after MS-TDS.
using System.Globalization;
using System.Numerics;
using System.Text;

/// <summary>
/// Frames and decodes TDS traffic on the server side. ReadMessage joins the packets of one message
/// until one carries the end-of-message status bit, and Send cuts a reply into packets of at most
/// packetSize bytes, numbered from 1, with that bit set on the last. ReadParam decodes one RPC
/// parameter from a TdsReader into a .NET value or null. WriteRows writes a Result as COLMETADATA
/// and ROW tokens on a TdsWriter, choosing every column's type and converting every non-null value
/// before it writes anything, so a conversion failure leaves the writer untouched.
/// </summary>
static class Tds
{
    public const byte SqlBatch = 1, Rpc = 3, Response = 4, Attention = 6, TransMgr = 14, Login7 = 16, PreLogin = 18;
    public const byte StatusEom = 1, StatusResetConnection = 8, StatusResetSkipTran = 0x10;
    public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
    public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;
    /// <summary>SQL_Latin1_General_CP1_CI_AS.</summary>
    public static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    static readonly DateTime Epoch1900 = new(1900, 1, 1);

    /// <summary>Reads one message (all packets up to EOM); null at end of stream.</summary>
    public static (byte Type, byte Status, byte[] Data)? ReadMessage(Stream s)
    {
        var body = new MemoryStream();
        var hdr = new byte[8];
        byte type = 0, status = 0;
        for (bool first = true; ; first = false)
        {
            if (!ReadExact(s, hdr)) return null;
            if (first) { type = hdr[0]; status = hdr[1]; }
            var data = new byte[((hdr[2] << 8) | hdr[3]) - 8];
            if (!ReadExact(s, data)) return null;
            body.Write(data);
            if ((hdr[1] & StatusEom) != 0) return (type, status, body.ToArray());
        }
    }

    static bool ReadExact(Stream s, byte[] buf)
    {
        for (int off = 0, n; off < buf.Length; off += n)
            if ((n = s.Read(buf, off, buf.Length - off)) <= 0) return false;
        return true;
    }

    /// <summary>Sends data as a message of packets no bigger than packetSize.</summary>
    public static void Send(Stream s, byte type, byte[] data, int packetSize, ushort spid)
    {
        int off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(packetSize - 8, data.Length - off);
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(off + n >= data.Length ? StatusEom : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[4] = (byte)(spid >> 8); p[5] = (byte)spid; p[6] = id++;
            Buffer.BlockCopy(data, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < data.Length);
        s.Flush();
    }

    // ---- RPC parameters ----

    public static (string Name, object Value) ReadParam(TdsReader r)
    {
        string name = r.BVarChar();
        r.U8(); // status flags
        byte type = r.U8();
        switch (type)
        {
            case 0x30 or 0x32: return (name, Fixed(r, type, 1));          // INT1, BIT
            case 0x34: return (name, Fixed(r, type, 2));                  // INT2
            case 0x38 or 0x3B or 0x3A or 0x7A: return (name, Fixed(r, type, 4)); // INT4, FLT4, SMALLDATETIME, MONEY4
            case 0x7F or 0x3E or 0x3D or 0x3C: return (name, Fixed(r, type, 8)); // INT8, FLT8, DATETIME, MONEY
            case 0x26 or 0x68 or 0x6D or 0x6E or 0x6F or 0x24:            // INTN BITN FLTN MONEYN DATETIMN GUID
            {
                r.U8();
                int len = r.U8();
                return (name, len == 0 ? null : Fixed(r, type, len));
            }
            case 0x6A or 0x6C:                                            // DECIMALN, NUMERICN
            {
                r.U8();
                r.U8();
                int scale = r.U8(), len = r.U8();
                if (len == 0) return (name, null);
                bool positive = r.U8() == 1;
                var m = (decimal)new BigInteger(r.Bytes(len - 1), isUnsigned: true) / (decimal)BigInteger.Pow(10, scale);
                return (name, positive ? m : -m);
            }
            case 0x28:                                                    // DATEN
                return (name, r.U8() == 0 ? null : new DateTime(r.UInt(3) * TimeSpan.TicksPerDay));
            case 0x29 or 0x2A or 0x2B:                                    // TIMEN, DATETIME2N, DATETIMEOFFSETN
            {
                int scale = r.U8(), len = r.U8();
                if (len == 0) return (name, null);
                int timeLen = type == 0x29 ? len : type == 0x2A ? len - 3 : len - 5;
                long ticks = r.UInt(timeLen) * (long)Math.Pow(10, 7 - scale);
                if (type == 0x29) return (name, new TimeSpan(ticks).ToString(@"hh\:mm\:ss\.FFFFFFF").TrimEnd('.'));
                var d = new DateTime(r.UInt(3) * TimeSpan.TicksPerDay + ticks);
                return (name, type == 0x2A ? d : d.AddMinutes(r.I16()));
            }
            case 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD:            // (N)VARCHAR, (N)CHAR, VARBINARY, BINARY
            {
                int max = r.U16();
                bool text = type is not (0xA5 or 0xAD);
                if (text) r.Bytes(5);
                var bytes = max == 0xFFFF ? r.Plp() : r.U16() is var n && n == 0xFFFF ? null : r.Bytes(n);
                return (name, !text || bytes == null ? bytes : Decode(type, bytes));
            }
            case 0x23 or 0x63 or 0x22:                                    // TEXT, NTEXT, IMAGE
            {
                r.U32();
                if (type != 0x22) r.Bytes(5);
                int n = r.I32();
                var bytes = n < 0 ? null : r.Bytes(n);
                return (name, type == 0x22 || bytes == null ? bytes : Decode(type, bytes));
            }
            // A type outside these cases, such as XML, SQL_VARIANT, a UDT or a table-valued
            // parameter, makes this stub throw an SqlError, whereas SQL Server accepts them as RPC
            // parameters.
            default: throw new SqlError($"Parameter {name}: TDS type 0x{type:X2} is not supported by this stand-in.");
        }
    }

    static string Decode(byte type, byte[] bytes) =>
        (type is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode : Encoding.GetEncoding(1252)).GetString(bytes);

    static object Fixed(TdsReader r, byte type, int len) => type switch
    {
        0x6D or 0x3B or 0x3E => len == 4 ? r.F32() : r.F64(),
        0x6E or 0x3C or 0x7A => len == 4 ? r.I32() / 10000m : (((long)r.I32() << 32) | r.U32()) / 10000m,
        0x6F or 0x3D or 0x3A => len == 4 ? Epoch1900.AddDays(r.U16()).AddMinutes(r.U16())
                                         : Epoch1900.AddDays(r.I32()).AddMilliseconds(Math.Round(r.U32() * 10 / 3.0)),
        0x24 => new Guid(r.Bytes(16)).ToString().ToUpperInvariant(),
        _ => len switch { 1 => (long)r.U8(), 2 => (long)r.I16(), 4 => (long)r.I32(), _ => r.I64() },
    };

    // ---- result columns ----

    enum Kind { Int1, Int2, Int4, Int8, Bit, Float, Decimal, DateTime, NVarChar, VarBinary }

    sealed class Column
    {
        public string Name;
        public Kind Kind;
        public byte Precision, Scale;
        public bool Max;
    }

    /// <summary>Writes COLMETADATA and ROW tokens for a result; conversion errors throw before anything is written.</summary>
    public static void WriteRows(TdsWriter w, Result res)
    {
        var cols = new Column[res.Names.Length];
        var rows = res.Rows.Select(r => (object[])r.Clone()).ToList();
        for (int i = 0; i < cols.Length; i++)
        {
            var c = cols[i] = new Column { Name = res.Names[i] };
            var values = res.Rows.Select(r => r[i]).Where(v => v != null).ToList();
            c.Kind = KindOf(res.DeclTypes[i], values, c);
            foreach (var row in rows) row[i] = row[i] == null ? null : ConvertTo(c, row[i]);
            c.Max = c.Kind == Kind.NVarChar ? rows.Any(r => r[i] is string s && s.Length > 4000)
                : c.Kind == Kind.VarBinary && rows.Any(r => r[i] is byte[] b && b.Length > 8000);
        }
        w.U8(0x81);
        w.U16((ushort)cols.Length);
        foreach (var c in cols)
        {
            w.U32(0);       // user type
            w.U16(0x0009);  // nullable, updateability unknown
            switch (c.Kind)
            {
                case Kind.Int1 or Kind.Int2 or Kind.Int4 or Kind.Int8: w.U8(0x26); w.U8((byte)Size(c.Kind)); break;
                case Kind.Bit: w.U8(0x68); w.U8(1); break;
                case Kind.Float: w.U8(0x6D); w.U8(8); break;
                case Kind.Decimal: w.U8(0x6A); w.U8(17); w.U8(c.Precision); w.U8(c.Scale); break;
                case Kind.DateTime: w.U8(0x6F); w.U8(8); break;
                case Kind.NVarChar: w.U8(0xE7); w.U16((ushort)(c.Max ? 0xFFFF : 8000)); w.Bytes(Collation); break;
                case Kind.VarBinary: w.U8(0xA5); w.U16((ushort)(c.Max ? 0xFFFF : 8000)); break;
            }
            w.BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
        foreach (var row in rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < cols.Length; i++) WriteValue(w, cols[i], row[i]);
        }
    }

    static int Size(Kind k) => k switch { Kind.Int1 => 1, Kind.Int2 => 2, Kind.Int4 => 4, _ => 8 };

    /// <summary>
    /// Unlike SQL Server, which describes each result column by its own type, this stub picks the
    /// wire type from substrings of the declared type name and then from the values, so for
    /// instance datetime2 and date go out as DATETIME, and uniqueidentifier, time and xml go out as
    /// NVARCHAR.
    /// </summary>
    static Kind KindOf(string decl, List<object> values, Column c)
    {
        var d = decl?.ToLowerInvariant() ?? "";
        if (d.Contains("bigint")) return Kind.Int8;
        if (d.Contains("smallint")) return Kind.Int2;
        if (d.Contains("tinyint")) return Kind.Int1;
        if (d.StartsWith("bit")) return Kind.Bit;
        if (d == "integer") return values.All(v => v is not long l || (l >= int.MinValue && l <= int.MaxValue)) ? Kind.Int4 : Kind.Int8;
        if (d.Contains("int")) return Kind.Int4;
        if (d.Contains("float") || d.Contains("real") || d.Contains("double")) return Kind.Float;
        if (d.Contains("dec") || d.Contains("numeric") || d.Contains("money"))
        {
            var m = System.Text.RegularExpressions.Regex.Match(d, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
            int p = m.Success ? int.Parse(m.Groups[1].Value) : d.Contains("money") ? 19 : 18;
            int s = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : d.Contains("money") ? 4 : 0;
            c.Precision = (byte)Math.Clamp(p, 1, 38);
            c.Scale = (byte)Math.Clamp(s, 0, Math.Min(28, (int)c.Precision));
            return Kind.Decimal;
        }
        if (d.Contains("date")) return Kind.DateTime;
        if (d.Contains("char") || d.Contains("text") || d.Contains("clob") || d.Contains("uniqueidentifier") || d.Contains("time") || d.Contains("xml"))
            return Kind.NVarChar;
        if (d.Contains("binary") || d.Contains("image") || d.Contains("blob")) return Kind.VarBinary;
        // no usable declared type (an expression): go by the values
        if (values.Any(v => v is string)) return Kind.NVarChar;
        if (values.Any(v => v is byte[])) return Kind.VarBinary;
        if (values.Any(v => v is double)) return Kind.Float;
        if (values.Count > 0) return values.All(v => v is long l && l >= int.MinValue && l <= int.MaxValue) ? Kind.Int4 : Kind.Int8;
        return Kind.NVarChar;
    }

    static object ConvertTo(Column c, object v)
    {
        var inv = CultureInfo.InvariantCulture;
        try
        {
            switch (c.Kind)
            {
                case Kind.Int1 or Kind.Int2 or Kind.Int4 or Kind.Int8 or Kind.Bit:
                {
                    long l = v is string s ? (long.TryParse(s, NumberStyles.Integer, inv, out var x) ? x : Convert.ToInt64(double.Parse(s, inv)))
                        : Convert.ToInt64(v, inv);
                    if (c.Kind == Kind.Bit) return l != 0 ? 1L : 0L;
                    long max = c.Kind switch { Kind.Int1 => byte.MaxValue, Kind.Int2 => short.MaxValue, Kind.Int4 => int.MaxValue, _ => long.MaxValue };
                    long min = c.Kind switch { Kind.Int1 => 0, Kind.Int2 => short.MinValue, Kind.Int4 => int.MinValue, _ => long.MinValue };
                    return l >= min && l <= max ? l : throw new OverflowException();
                }
                case Kind.Float: return Convert.ToDouble(v, inv);
                case Kind.Decimal: return Math.Round(v is string s2 ? decimal.Parse(s2, NumberStyles.Float, inv) : Convert.ToDecimal(v, inv), c.Scale, MidpointRounding.AwayFromZero);
                case Kind.DateTime: return TSql.ParseDate(v);
                case Kind.NVarChar: return v is byte[] b ? Encoding.UTF8.GetString(b) : v is double d ? d.ToString("R", inv) : Convert.ToString(v, inv);
                default: return v is byte[] ? v : Encoding.UTF8.GetBytes(Convert.ToString(v, inv));
            }
        }
        catch (Exception e) when (e is FormatException or OverflowException or InvalidCastException)
        {
            throw new SqlError($"Conversion failed when converting the value '{v}' of column '{c.Name}' to {c.Kind}.");
        }
    }

    static void WriteValue(TdsWriter w, Column c, object v)
    {
        if (v == null)
        {
            if (c.Kind is Kind.NVarChar or Kind.VarBinary)
            {
                if (c.Max) w.U64(ulong.MaxValue); else w.U16(0xFFFF);
            }
            else w.U8(0);
            return;
        }
        switch (c.Kind)
        {
            case Kind.Int1 or Kind.Int2 or Kind.Int4 or Kind.Int8:
                int size = Size(c.Kind);
                w.U8((byte)size);
                w.Bytes(BitConverter.GetBytes((long)v)[..size]);
                break;
            case Kind.Bit: w.U8(1); w.U8((byte)(long)v); break;
            case Kind.Float: w.U8(8); w.Bytes(BitConverter.GetBytes((double)v)); break;
            case Kind.Decimal:
            {
                var m = (decimal)v;
                int[] bits = decimal.GetBits(m);
                var mant = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                mant *= BigInteger.Pow(10, c.Scale - ((bits[3] >> 16) & 0xFF));
                var bytes = new byte[16];
                mant.ToByteArray(isUnsigned: true).CopyTo(bytes, 0);
                w.U8(17); w.U8((byte)(m < 0 ? 0 : 1)); w.Bytes(bytes);
                break;
            }
            case Kind.DateTime:
            {
                var d = (DateTime)v;
                int days = (int)(d.Date - Epoch1900).TotalDays;
                long ticks = (long)Math.Round(d.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                w.U8(8); w.I32(days); w.U32((uint)ticks);
                break;
            }
            default:
            {
                var bytes = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                if (!c.Max) { w.U16((ushort)bytes.Length); w.Bytes(bytes); break; }
                w.U64((ulong)bytes.Length);
                if (bytes.Length > 0) { w.U32((uint)bytes.Length); w.Bytes(bytes); }
                w.U32(0);
                break;
            }
        }
    }
}

/// <summary>Little-endian reader over a message body.</summary>
sealed class TdsReader(byte[] b, int pos = 0)
{
    public int Pos = pos;
    public bool End => Pos >= b.Length;
    public byte Peek => b[Pos];
    public int Remaining => b.Length - Pos;
    public byte U8() => b[Pos++];
    public ushort U16() { var v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
    public short I16() => (short)U16();
    public uint U32() { var v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
    public int I32() => (int)U32();
    public long I64() { var v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
    public double F32() { var v = BitConverter.ToSingle(b, Pos); Pos += 4; return v; }
    public double F64() { var v = BitConverter.ToDouble(b, Pos); Pos += 8; return v; }
    public long UInt(int n) { long v = 0; for (int i = n - 1; i >= 0; i--) v = (v << 8) | b[Pos + i]; Pos += n; return v; }
    public byte[] Bytes(int n) { var v = b[Pos..(Pos + n)]; Pos += n; return v; }
    public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
    public string BVarChar() => Chars(U8());
    public void SkipAllHeaders() => Pos += (int)BitConverter.ToUInt32(b, Pos);

    /// <summary>A PLP value (varchar(max) and friends); null for PLP NULL.</summary>
    public byte[] Plp()
    {
        if (BitConverter.ToUInt64(b, Pos) == ulong.MaxValue) { Pos += 8; return null; }
        Pos += 8;
        var ms = new MemoryStream();
        for (uint n; (n = U32()) != 0;) ms.Write(Bytes((int)n));
        return ms.ToArray();
    }
}

/// <summary>Little-endian writer building a response, with the tokens the server sends.</summary>
sealed class TdsWriter
{
    readonly MemoryStream ms = new();
    public int Length => (int)ms.Length;
    public byte[] ToArray() => ms.ToArray();
    public void U8(byte v) => ms.WriteByte(v);
    public void U16(ushort v) => ms.Write(BitConverter.GetBytes(v));
    public void U32(uint v) => ms.Write(BitConverter.GetBytes(v));
    public void I32(int v) => ms.Write(BitConverter.GetBytes(v));
    public void U64(ulong v) => ms.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] v) => ms.Write(v);
    public void BVarChar(string s) { U8((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void Append(TdsWriter other) => other.ms.WriteTo(ms);

    /// <summary>A token with a 2-byte length before its body.</summary>
    void Token(byte token, Action body)
    {
        U8(token);
        long at = ms.Position;
        U16(0);
        body();
        long end = ms.Position;
        ms.Position = at;
        U16((ushort)(end - at - 2));
        ms.Position = end;
    }

    public void EnvChange(byte type, string newValue, string oldValue) =>
        Token(0xE3, () => { U8(type); BVarChar(newValue); BVarChar(oldValue); });

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue) =>
        Token(0xE3, () => { U8(type); U8((byte)newValue.Length); Bytes(newValue); U8((byte)oldValue.Length); Bytes(oldValue); });

    /// <summary>
    /// This stub always acknowledges with the same fixed product name and version, whereas SQL
    /// Server reports its own version.
    /// </summary>
    public void LoginAck() => Token(0xAD, () =>
    {
        U8(1);                          // SQL_TSQL
        Bytes([0x74, 0x00, 0x00, 0x04]); // TDS 7.4
        BVarChar("Microsoft SQL Server");
        Bytes([16, 0, 0x03, 0xE8]);      // 16.0.1000
    });

    /// <summary>
    /// In this stub every error carries the same server name, an empty procedure name and state 1,
    /// whereas SQL Server names its instance and the procedure that raised the error.
    /// </summary>
    public void Error(string message, int number = 50000, byte severity = 16) => Token(0xAA, () =>
    {
        I32(number); U8(1); U8(severity);
        if (message.Length > 4000) message = message[..4000];
        U16((ushort)message.Length); Bytes(Encoding.Unicode.GetBytes(message));
        BVarChar("SqlServerStandIn"); BVarChar(""); I32(1);
    });

    /// <summary>A DONE, DONEPROC or DONEINPROC token; returns its position (for ClearMore).</summary>
    public int Done(byte token, ushort status, ushort curCmd, long count)
    {
        int at = Length;
        U8(token); U16(status); U16(curCmd); U64((ulong)count);
        return at;
    }

    public void ClearMore(int doneAt)
    {
        var buf = ms.GetBuffer();
        buf[doneAt + 1] &= unchecked((byte)~Tds.DoneMore);
    }

    public void ReturnStatus(int value) { U8(0x79); I32(value); }
}

// Stand-in for the ERP engine (not rebuilt here) that VelmeTra's Pronghorn reaches over TCP on 127.0.0.1:8010.
// Messages are a 20-byte header (Id, Seq, CoId, Code, Size; little-endian) and Size bytes of body, laid out as
// the site's VelmeTra.Models wire classes. It answers, from the company database whose connection string the
// initialisation brings:
//   code 2  initialisation: keeps the connection string; no body back
//   code 63 the company's tag names: UTF-8 JSON {"FaTag","InvTag","NoTags","TagData":[{"N","I"}]} from cCore_Tags
//   code 64 a master's children by name (tag id, tree, name as 100 UTF-16 characters), in the tag's master
//           table mCore_<tag name>: the master's id when it has no children, else <H I="id"/>… of its descendants.
//           Mono marshals that char field as 100 bytes: the name in UTF-8, then whatever its buffer held; there
//           the longest master name that the field begins with is taken.
// A reply's Code is the request's with bit 0x01000000 set on success; a failure (unknown code, no such master,
// no initialisation) answers the plain code with no body.
//
// Usage: dotnet ErpEngine.dll [--port N]   (default 8010). Prints "listening on 127.0.0.1:<port>" when ready.
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

int port = args.Length == 2 && args[0] == "--port" ? int.Parse(args[1]) : 8010;
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");
Console.Out.Flush();
while (true)
{
    var client = listener.AcceptTcpClient();
    client.NoDelay = true;
    new Thread(() => Serve(client)) { IsBackground = true }.Start();
}

static void Serve(TcpClient client)
{
    const uint Ok = 0x01000000;
    string connection = null;
    try
    {
        using (client)
        {
            var stream = client.GetStream();
            while (ReadExact(stream, 20) is byte[] header)
            {
                uint code = BitConverter.ToUInt32(header, 12);
                byte[] body = ReadExact(stream, BitConverter.ToInt32(header, 16)) ?? throw new EndOfStreamException();
                byte[] answer = null;
                try
                {
                    switch (code)
                    {
                        case 2:
                            connection = Text(Encoding.UTF8.GetString(body, 4, 200));
                            answer = [];
                            break;
                        case 63 when connection != null:
                            answer = Encoding.UTF8.GetBytes(TagNames(connection));
                            break;
                        case 64 when connection != null:
                            string children = Children(connection, BitConverter.ToInt32(body, 0), body[8..]);
                            answer = children == null ? null : Encoding.UTF8.GetBytes(children);
                            break;
                    }
                }
                catch (Exception e) when (e is SqlException or InvalidOperationException or ArgumentException)
                {
                    Console.Error.WriteLine($"code {code}: {e.Message}");
                }
                var reply = new byte[20 + (answer?.Length ?? 0)];
                Array.Copy(header, reply, 12);
                BitConverter.GetBytes(answer == null ? code : code | Ok).CopyTo(reply, 12);
                BitConverter.GetBytes(answer?.Length ?? 0).CopyTo(reply, 16);
                answer?.CopyTo(reply, 20);
                stream.Write(reply);
            }
        }
    }
    catch (Exception e) when (e is IOException or EndOfStreamException or ObjectDisposedException) { }
}

static byte[] ReadExact(Stream stream, int count)
{
    var buffer = new byte[count];
    for (int read = 0, n; read < count; read += n)
        if ((n = stream.Read(buffer, read, count - read)) == 0)
            return read == 0 ? null : throw new EndOfStreamException();
    return buffer;
}

static string Text(string padded) => padded.Split('\0')[0];

static List<object[]> Query(string connection, string sql, params object[] values)
{
    using var conn = new SqlConnection(connection);
    using var command = new SqlCommand(sql, conn);
    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
    conn.Open();
    using var reader = command.ExecuteReader();
    var rows = new List<object[]>();
    while (reader.Read())
    {
        var row = new object[reader.FieldCount];
        reader.GetValues(row);
        rows.Add(row);
    }
    return rows;
}

static string TagNames(string connection)
{
    var tags = Query(connection, "select iTagId, sName, bFaTag, bInvTag from cCore_Tags order by iTagId");
    int Tag(int flag) => tags.Where(t => Convert.ToBoolean(t[flag])).Select(t => Convert.ToInt32(t[0])).FirstOrDefault();
    var data = string.Join(",", tags.Select(t => $"{{\"N\":{System.Text.Json.JsonSerializer.Serialize((string)t[1])},\"I\":{t[0]}}}"));
    return $"{{\"FaTag\":{Tag(2)},\"InvTag\":{Tag(3)},\"NoTags\":{tags.Count},\"TagData\":[{data}]}}";
}

/// <summary>The id of the tag's master named in the field, or its descendants as &lt;H I="id"/&gt;…; null when there is none.</summary>
static string Children(string connection, int tagId, byte[] field)
{
    var tag = Query(connection, "select sName from cCore_Tags where iTagId = @p0", tagId).FirstOrDefault();
    if (tag == null || !Regex.IsMatch((string)tag[0], @"^\w+$")) return null;
    string table = "mCore_" + tag[0];
    var masters = Query(connection, $"select iMasterId, sName from {table}");
    string text = field.Length >= 200 ? Text(Encoding.Unicode.GetString(field)) : Encoding.UTF8.GetString(field);
    var master = field.Length >= 200
        ? masters.FirstOrDefault(m => string.Equals(m[1] as string, text, StringComparison.OrdinalIgnoreCase))
        : masters.Where(m => m[1] is string name && name.Length > 0 && text.StartsWith(name, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(m => ((string)m[1]).Length).FirstOrDefault();
    if (master == null) return null;
    var ids = new List<int>();
    var parents = new Queue<int>([Convert.ToInt32(master[0])]);
    while (parents.Count > 0)
        foreach (var child in Query(connection, $"select iMasterId from {table} where iParentId = @p0", parents.Dequeue()))
        {
            ids.Add(Convert.ToInt32(child[0]));
            parents.Enqueue(ids[^1]);
        }
    return ids.Count == 0 ? master[0].ToString() : string.Concat(ids.Select(id => $"<H I=\"{id}\"/>"));
}

// Stand-in for SQL Server, used because SQL Server cannot be had here: a TDS 7.4 server on
// 127.0.0.1 that runs the T-SQL it receives (lightly rewritten, see TSql.cs) on SQLite files.
//
// Usage: dotnet SqlServer.dll [--port N] [--data DIR] [--schema FILE]
//   --port    TCP port on 127.0.0.1                 (default 14330)
//   --data    folder holding one <database>.db file per database (default ./data, created if missing)
//   --schema  T-SQL script run when a database file is first created
//             (default src/App_Data/Schema.sql; if the file is missing, new databases start empty)
// Relative paths are taken from the current directory. Prints "listening on 127.0.0.1:<port>" when ready.
using System.Net;
using System.Net.Sockets;

var port = 14330;
var dataDir = "data";
var schema = Path.Combine("src", "App_Data", "Schema.sql");
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--port": port = int.Parse(args[i + 1]); break;
        case "--data": dataDir = args[i + 1]; break;
        case "--schema": schema = args[i + 1]; break;
        default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
    }
}
if (args.Length % 2 != 0) { Console.Error.WriteLine("usage: SqlServer [--port N] [--data DIR] [--schema FILE]"); return 2; }

System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
SQLitePCL.Batteries_V2.Init();
var databases = new Databases(Path.GetFullPath(dataDir), Path.GetFullPath(schema));

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");
Console.Out.Flush();

int spid = 50;
while (true)
{
    var client = listener.AcceptTcpClient();
    client.NoDelay = true;
    var session = new Session(client, databases, (ushort)Interlocked.Increment(ref spid));
    new Thread(session.Run) { IsBackground = true }.Start();
}

// Stand-in for the ERP server (not rebuilt here) at the FocusServer setting, to which VelmeTra's
// AIResult.ExecuteMethod posts each fulfilment result as JSON at /HCM/ProcessFulfillmentData.
// It writes each posted body, one a line, to the --out file (emptied when it starts) and answers {"status":1};
// other requests get 404.
//
// Usage: dotnet ErpServer.dll --port N --out FILE. Prints "listening on 127.0.0.1:<port>" when ready.
using System.Net;
using System.Text;

int port = 8020;
string output = "fulfilment-posts.txt";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--out") output = args[i + 1];
}
File.WriteAllText(output, "");
var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"listening on 127.0.0.1:{port}");
Console.Out.Flush();
var gate = new object();
while (true)
{
    var context = listener.GetContext();
    var request = context.Request;
    int status = 404;
    byte[] answer = [];
    if (request.HttpMethod == "POST" && request.Url.AbsolutePath.Equals("/HCM/ProcessFulfillmentData", StringComparison.OrdinalIgnoreCase))
    {
        string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
        lock (gate) File.AppendAllText(output, body.Replace("\r", "").Replace("\n", " ") + "\n");
        status = 200;
        answer = Encoding.UTF8.GetBytes("{\"status\":1}");
        context.Response.ContentType = "application/json";
    }
    context.Response.StatusCode = status;
    context.Response.OutputStream.Write(answer);
    context.Response.Close();
}

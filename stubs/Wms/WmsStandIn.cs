// Stands in for the WMS the module reports to: an HTTP listener on 127.0.0.1 that prints each
// request's path and body and answers {"code":"1","msg":"success","data":<the request body>}.
// Usage: dotnet run --project stubs/Wms -- [port]   (default 5180)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Wms
{
    public static class WmsStandIn
    {
        public static async Task Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5180;
            var listener = Start(port, Console.Out);
            Console.WriteLine($"WMS stand-in listening on http://127.0.0.1:{port}/");
            await Task.Delay(-1);
            listener.Stop();
        }

        /// <summary>
        /// Starts answering on 127.0.0.1:port in the background; each request is written to log.
        /// </summary>
        public static HttpListener Start(int port, TextWriter log)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                    lock (log) log.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath} {body}");
                    JToken data;
                    try { data = string.IsNullOrEmpty(body) ? JValue.CreateNull() : JToken.Parse(body); }
                    catch (JsonReaderException) { data = body; }
                    var answer = Encoding.UTF8.GetBytes(new JObject { ["code"] = "1", ["msg"] = "success", ["data"] = data }.ToString(Formatting.None));
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });
            return listener;
        }
    }
}

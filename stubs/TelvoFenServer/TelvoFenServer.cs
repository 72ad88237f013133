// Stand-in for the maker's web services, which can't be had: the download site that leaves the
// InstallerCookie in the browser, authenticateSession that answers the install configuration,
// collectInstallerData that keeps the installer's reports, and the files the installer downloads.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;

namespace TelvoFenServer
{
    public class TelvoFenServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder = AppContext.BaseDirectory;

        // The sessions issued by the download site: sessionid to authid
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();

        // Every report that collectInstallerData received, as its form fields
        public ConcurrentQueue<NameValueCollection> Reports { get; } = new ConcurrentQueue<NameValueCollection>();

        public TelvoFenServer(string prefix)
        {
            this.listener.Prefixes.Add(prefix);
        }

        public void Start()
        {
            this.listener.Start();
            Task.Run(this.Listen);
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private async Task Listen()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;

                try
                {
                    context = await this.listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                _ = Task.Run(() => this.Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest request = context.Request;
                string path = request.Url.AbsolutePath;

                if (request.HttpMethod == "GET" && path == "/")
                {
                    this.IssueSession(context);
                }
                else if (request.HttpMethod == "POST" && path == "/authenticateSession")
                {
                    this.AuthenticateSession(context, ReadForm(request));
                }
                else if (request.HttpMethod == "POST" && path == "/collectInstallerData")
                {
                    NameValueCollection report = ReadForm(request);
                    this.Reports.Enqueue(report);
                    Console.WriteLine("report: " + report);
                    Send(context, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
                }
                else if (request.HttpMethod == "GET" && path.StartsWith("/files/"))
                {
                    string file = Path.Combine(this.folder, "files", Path.GetFileName(path));

                    if (File.Exists(file))
                    {
                        Send(context, 200, "application/octet-stream", File.ReadAllBytes(file));
                    }
                    else
                    {
                        Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("No such file"));
                    }
                }
                else if (request.HttpMethod == "GET" && path == "/thankyou")
                {
                    Send(context, 200, "text/html", Encoding.UTF8.GetBytes("<html><body>Thank you for installing.</body></html>"));
                }
                else
                {
                    Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
                }
            }
            catch (Exception exception)
            {
                // The installer closes its first download request without reading it
                Console.WriteLine("request failed: " + exception.Message);
            }
        }

        // The download site: a new session, left in the browser as the InstallerCookie
        private void IssueSession(HttpListenerContext context)
        {
            string sessionId = Guid.NewGuid().ToString("N");
            string authId = Guid.NewGuid().ToString("N");
            int.TryParse(context.Request.QueryString["browser"], out int browserId);

            this.sessions[sessionId] = authId;

            // Persistent, so that wininet in the installer's process finds it
            context.Response.Headers.Add("Set-Cookie", "InstallerCookie=sessionid=" + sessionId + "&authid=" + authId +
                "&browserid=" + browserId + "; Path=/; Expires=" + DateTime.UtcNow.AddDays(1).ToString("R"));

            Send(context, 200, "text/html", Encoding.UTF8.GetBytes("<html><body>Your download is ready: start the installer.</body></html>"));
        }

        // The install configuration, for a session that the download site issued
        private void AuthenticateSession(HttpListenerContext context, NameValueCollection form)
        {
            string sessionId = form["SessionId"] ?? string.Empty;

            if (!this.sessions.TryGetValue(sessionId, out string authId) || authId != form["AuthId"])
            {
                Send(context, 403, "text/plain", Encoding.UTF8.GetBytes("Unknown session"));
                return;
            }

            JsonNode configuration = JsonNode.Parse(File.ReadAllText(Path.Combine(this.folder, "configuration.json")));
            configuration["MainProgram"]["Id"] = form["Product"];
            configuration["User"]["SessionId"] = sessionId;
            configuration["User"]["AuthId"] = authId;
            configuration["Config"]["InstallerSessionId"] = Guid.NewGuid().ToString("N");

            Send(context, 200, "application/json", Encoding.UTF8.GetBytes(configuration.ToJsonString()));
        }

        private static NameValueCollection ReadForm(HttpListenerRequest request)
        {
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return HttpUtility.ParseQueryString(reader.ReadToEnd());
            }
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}

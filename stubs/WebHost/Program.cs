// Stand-in for IIS (shared/DESIGN.md 4): a small HTTP/1.1 server that feeds HttpRuntime.ProcessRequest through its
// own HttpWorkerRequest in an ASP.NET application domain, so Global.asax, HttpModules, routing, Web API's web host
// and HttpContext.Current work as under IIS. Debian's xsp4 does not run on Mono 6.8.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Sockets;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    // Usage: mono WebHost.exe --port 8080 --address 127.0.0.1 --root DIR
    public static class Program
    {
        public static int Main(string[] args)
        {
            string root = Directory.GetCurrentDirectory(), address = "127.0.0.1"; int port = 8080;
            for (int i = 0; i < args.Length - 1; i++)
            {
                if (args[i] == "--root") root = args[++i];
                else if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--address") address = args[++i];
            }
            root = Path.GetFullPath(root);
            // the agent type must be loadable inside the ASP.NET AppDomain (ApplicationBase=root, PrivateBinPath=bin)
            var self = typeof(Program).Assembly.Location;
            var target = Path.Combine(root, "bin", Path.GetFileName(self));
            if (!string.Equals(Path.GetFullPath(self), target, StringComparison.Ordinal)) File.Copy(self, target, true);

            var prefix = $"http://{address}:{port}/";
            while (true)
            {
                var agent = (Agent)ApplicationHost.CreateApplicationHost(typeof(Agent), "/", root);
                agent.Start(prefix, root);
                Console.WriteLine($"WebHost listening on {prefix} root={root}");
                // When ASP.NET unloads the AppDomain (bin/Web.config change), start a new one.
                while (agent.IsAlive()) Thread.Sleep(1000);
                Console.WriteLine("AppDomain unloaded, restarting");
            }
        }
    }

    public class Agent : MarshalByRefObject
    {
        private TcpListener listener;
        private string root;
        private volatile bool alive = true;

        public override object InitializeLifetimeService() => null;
        public bool IsAlive() { try { return alive; } catch { return false; } }

        public void Start(string prefix, string physicalRoot)
        {
            root = physicalRoot;
            var u = new Uri(prefix);
            listener = new TcpListener(IPAddress.Parse(u.Host), u.Port);
            listener.Start();
            AppDomain.CurrentDomain.DomainUnload += (s, e) => { alive = false; try { listener.Stop(); } catch { } };
            Task.Run(LoopAsync);
        }

        private async Task LoopAsync()
        {
            while (alive)
            {
                TcpClient c;
                try { c = await listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch { break; }
                _ = Task.Run(() => ConnectionAsync(c));
            }
        }

        private async Task ConnectionAsync(TcpClient client)
        {
            using (client)
            {
                client.NoDelay = true;
                var stream = new BufferedStream(client.GetStream());
                while (true)
                {
                    RawRequest req;
                    try { req = await RawRequest.ReadAsync(stream, (IPEndPoint)client.Client.RemoteEndPoint, (IPEndPoint)client.Client.LocalEndPoint).ConfigureAwait(false); }
                    catch (Exception ex) { Console.Error.WriteLine("WebHost bad request: " + ex.Message); return; }
                    if (req == null) return; // connection closed
                    var wr = new RawWorkerRequest(req, stream, root);
                    HttpRuntime.ProcessRequest(wr);
                    await wr.Completion.ConfigureAwait(false);
                    if (wr.WebSocketCallback != null)
                    {
                        await RunWebSocketAsync(req, stream, wr).ConfigureAwait(false);
                        return;
                    }
                    if (!wr.KeepAlive) return;
                }
            }
        }

        private static readonly Func<Stream, bool, string, TimeSpan, WebSocket> CreateFromStream = BindCreateFromStream();
        private static Func<Stream, bool, string, TimeSpan, WebSocket> BindCreateFromStream()
        {
            // public on Mono >= 6 (netstandard2.1 API), absent from the net48 reference assemblies
            var m = typeof(WebSocket).GetMethod("CreateFromStream", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static, null,
                new[] { typeof(Stream), typeof(bool), typeof(string), typeof(TimeSpan) }, null);
            return m == null ? null : (Func<Stream, bool, string, TimeSpan, WebSocket>)Delegate.CreateDelegate(typeof(Func<Stream, bool, string, TimeSpan, WebSocket>), m);
        }

        private static async Task RunWebSocketAsync(RawRequest req, Stream stream, RawWorkerRequest wr)
        {
            var key = req.Headers["Sec-WebSocket-Key"];
            var accept = Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            var sb = new StringBuilder("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n");
            if (!string.IsNullOrEmpty(wr.WebSocketSubProtocol)) sb.Append("Sec-WebSocket-Protocol: " + wr.WebSocketSubProtocol + "\r\n");
            foreach (var h in wr.ResponseHeaders) // headers the handler set before accepting (e.g. api version header)
                if (!h.Key.StartsWith("X-AspNet", StringComparison.OrdinalIgnoreCase) && h.Key.StartsWith("X-", StringComparison.OrdinalIgnoreCase)) sb.Append(h.Key + ": " + h.Value + "\r\n");
            sb.Append("\r\n");
            var bytes = Encoding.ASCII.GetBytes(sb.ToString());
            await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
            await stream.FlushAsync().ConfigureAwait(false);
            var ws = CreateFromStream(stream, true, wr.WebSocketSubProtocol, TimeSpan.FromSeconds(30));
            try { await wr.WebSocketCallback(new RawWebSocketContext(req, ws)).ConfigureAwait(false); }
            catch (Exception ex) { Console.Error.WriteLine("WebHost websocket callback failed: " + ex); }
            finally { ws.Dispose(); }
        }
    }

    public class RawRequest
    {
        public string Method, RawUrl, Version, Path, Query;
        public NameValueCollection Headers = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public IPEndPoint Remote, Local;

        private static async Task<string> ReadLineAsync(Stream s)
        {
            var b = new List<byte>(128); var one = new byte[1];
            while (true)
            {
                if (await s.ReadAsync(one, 0, 1).ConfigureAwait(false) == 0) return b.Count == 0 ? null : Encoding.ASCII.GetString(b.ToArray());
                if (one[0] == (byte)'\n') break;
                if (one[0] != (byte)'\r') b.Add(one[0]);
                if (b.Count > 65536) throw new InvalidDataException("header line too long");
            }
            return Encoding.ASCII.GetString(b.ToArray());
        }

        private static async Task ReadExactAsync(Stream s, byte[] buf, int off, int len)
        {
            while (len > 0) { int n = await s.ReadAsync(buf, off, len).ConfigureAwait(false); if (n == 0) throw new EndOfStreamException(); off += n; len -= n; }
        }

        public static async Task<RawRequest> ReadAsync(Stream s, IPEndPoint remote, IPEndPoint local)
        {
            var first = await ReadLineAsync(s).ConfigureAwait(false);
            if (first == null) return null;
            var parts = first.Split(' ');
            if (parts.Length != 3) throw new InvalidDataException("bad request line: " + first);
            var r = new RawRequest { Method = parts[0], RawUrl = parts[1], Version = parts[2], Remote = remote, Local = local };
            string line;
            while (!string.IsNullOrEmpty(line = await ReadLineAsync(s).ConfigureAwait(false)))
            {
                int i = line.IndexOf(':');
                if (i > 0) r.Headers.Add(line.Substring(0, i).Trim(), line.Substring(i + 1).Trim());
            }
            int q = r.RawUrl.IndexOf('?');
            r.Path = Uri.UnescapeDataString(q < 0 ? r.RawUrl : r.RawUrl.Substring(0, q));
            r.Query = q < 0 ? "" : r.RawUrl.Substring(q + 1);
            // Unlike IIS, no 100 Continue is sent for Expect: 100-continue. A client that waits
            // for it sends its body only when its own wait runs out.
            if (long.TryParse(r.Headers["Content-Length"], out var len) && len > 0)
            {
                r.Body = new byte[len]; await ReadExactAsync(s, r.Body, 0, (int)len).ConfigureAwait(false);
            }
            else if ((r.Headers["Transfer-Encoding"] ?? "").IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var ms = new MemoryStream();
                while (true)
                {
                    var sizeLine = await ReadLineAsync(s).ConfigureAwait(false);
                    int size = Convert.ToInt32(sizeLine.Split(';')[0].Trim(), 16);
                    if (size == 0) { while (!string.IsNullOrEmpty(await ReadLineAsync(s).ConfigureAwait(false))) { } break; }
                    var chunk = new byte[size]; await ReadExactAsync(s, chunk, 0, size).ConfigureAwait(false); ms.Write(chunk, 0, size);
                    await ReadLineAsync(s).ConfigureAwait(false);
                }
                r.Body = ms.ToArray();
                r.Headers.Remove("Transfer-Encoding");
                r.Headers["Content-Length"] = r.Body.Length.ToString();
            }
            return r;
        }
    }

    public class RawWebSocketContext : WebSocketContext
    {
        private readonly RawRequest req; private readonly WebSocket ws;
        public RawWebSocketContext(RawRequest req, WebSocket ws) { this.req = req; this.ws = ws; }
        public override Uri RequestUri => new Uri("ws://" + (req.Headers["Host"] ?? "localhost") + req.RawUrl);
        public override NameValueCollection Headers => req.Headers;
        public override string Origin => req.Headers["Origin"];
        public override IEnumerable<string> SecWebSocketProtocols => (req.Headers["Sec-WebSocket-Protocol"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        public override string SecWebSocketVersion => req.Headers["Sec-WebSocket-Version"];
        public override string SecWebSocketKey => req.Headers["Sec-WebSocket-Key"];
        /// <summary>
        /// The WebSocket context ASP.NET gives under IIS carries the request's cookies and user.
        /// This one has an empty cookie collection and is never authenticated.
        /// </summary>
        public override CookieCollection CookieCollection => new CookieCollection();
        public override System.Security.Principal.IPrincipal User => null; // capture HttpContext.User before accepting
        public override bool IsAuthenticated => false;
        public override bool IsLocal => IPAddress.IsLoopback(req.Remote.Address);
        /// <summary>
        /// Only plain HTTP is served. Secure connections are always reported false here, and by
        /// IsSecure and the HTTPS server variable too.
        /// </summary>
        public override bool IsSecureConnection => false;
        public override WebSocket WebSocket => ws;
    }

    // Bridges an HttpListenerContext into the System.Web pipeline (Cassini-style).
    // Implements IServiceProvider so application code can reach the listener context and
    // register a WebSocket callback using only BCL types:
    //   GetService(typeof(HttpListenerContext)) -> HttpListenerContext
    //   GetService(typeof(Action<Func<WebSocketContext, Task>>)) -> acceptor
    public class RawWorkerRequest : HttpWorkerRequest, IServiceProvider
    {
        private readonly RawRequest req;
        private readonly Stream stream;
        private readonly string root;
        private int bodyPos;
        private readonly string path;
        private readonly string query;
        private readonly MemoryStream body = new MemoryStream();
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private int status = 200;
        private string statusDescription = "OK";

        public Func<WebSocketContext, Task> WebSocketCallback { get; private set; }
        public string WebSocketSubProtocol { get; set; }
        public Task Completion => tcs.Task;

        public IEnumerable<KeyValuePair<string, string>> ResponseHeaders => headers;
        public bool KeepAlive { get; private set; }

        public RawWorkerRequest(RawRequest req, Stream stream, string root)
        {
            this.req = req; this.stream = stream;
            this.root = root.EndsWith("/") ? root : root + "/";
            path = req.Path; query = req.Query;
            var conn = req.Headers["Connection"] ?? "";
            KeepAlive = req.Version == "HTTP/1.1" ? conn.IndexOf("close", StringComparison.OrdinalIgnoreCase) < 0 : conn.IndexOf("keep-alive", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        object IServiceProvider.GetService(Type t)
        {
            if (t == typeof(Action<Func<WebSocketContext, Task>>))
                return new Action<Func<WebSocketContext, Task>>(cb => WebSocketCallback = cb);
            return null;
        }

        public override string GetUriPath() => path;
        public override string GetQueryString() => query;
        public override byte[] GetQueryStringRawBytes() => Encoding.UTF8.GetBytes(query);
        public override string GetRawUrl() => req.RawUrl;
        public override string GetHttpVerbName() => req.Method;
        public override string GetHttpVersion() => req.Version;
        public override string GetRemoteAddress() => req.Remote.Address.ToString();
        public override int GetRemotePort() => req.Remote.Port;
        public override string GetLocalAddress() => req.Local.Address.ToString();
        public override int GetLocalPort() => req.Local.Port;
        public override string GetServerName() => (req.Headers["Host"] ?? "localhost").Split(':')[0];
        /// <summary>
        /// Only one application, at the site root, is hosted, whereas IIS can host several under
        /// virtual paths.
        /// </summary>
        public override string GetAppPath() => "/";
        public override string GetAppPathTranslated() => root;
        public override string GetFilePath() => path;
        public override string GetFilePathTranslated() => MapPath(path);
        /// <summary>
        /// Path info is always empty here. Where IIS splits the part of a URL after a mapped file
        /// into path info, the whole path reaches ASP.NET as the file path.
        /// </summary>
        public override string GetPathInfo() => "";
        public override string MapPath(string virtualPath) =>
            Path.Combine(root, (virtualPath ?? "").TrimStart('/', '~').Replace('/', Path.DirectorySeparatorChar));
        public override bool IsSecure() => false;
        public override string GetProtocol() => "HTTP";

        public override string GetKnownRequestHeader(int index) => req.Headers[GetKnownRequestHeaderName(index)];
        public override string GetUnknownRequestHeader(string name) => req.Headers[name];
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (string k in req.Headers.AllKeys)
                if (GetKnownRequestHeaderIndex(k) < 0) list.Add(new[] { k, req.Headers[k] });
            return list.ToArray();
        }
        /// <summary>
        /// IIS fills many server variables. Here every name except HTTPS and SERVER_SOFTWARE gives
        /// an empty string.
        /// </summary>
        public override string GetServerVariable(string name)
        {
            switch (name)
            {
                case "HTTPS": return "off";
                case "SERVER_SOFTWARE": return "WebHost";
                default: return "";
            }
        }

        public override byte[] GetPreloadedEntityBody() => null;
        public override bool IsEntireEntityBodyIsPreloaded() => false;
        public override int ReadEntityBody(byte[] buffer, int size) => ReadEntityBody(buffer, 0, size);
        public override int ReadEntityBody(byte[] buffer, int offset, int size)
        {
            int n = Math.Min(size, req.Body.Length - bodyPos);
            Buffer.BlockCopy(req.Body, bodyPos, buffer, offset, n); bodyPos += n; return n;
        }

        public override void SendStatus(int statusCode, string desc) { status = statusCode; statusDescription = desc; }
        public override void SendKnownResponseHeader(int index, string value) => headers.Add(new KeyValuePair<string, string>(GetKnownResponseHeaderName(index), value));
        public override void SendUnknownResponseHeader(string name, string value) => headers.Add(new KeyValuePair<string, string>(name, value));
        public override void SendResponseFromMemory(byte[] data, int length) => body.Write(data, 0, length);
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var fs = File.OpenRead(filename)) { fs.Seek(offset, SeekOrigin.Begin); var b = new byte[length]; int n = fs.Read(b, 0, b.Length); body.Write(b, 0, n); }
        }
        /// <summary>
        /// Sending a response from a file handle is not supported here. File responses must come
        /// through the overload that takes a file name.
        /// </summary>
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) => throw new NotSupportedException();
        /// <summary>
        /// Flushing does nothing. The whole response is held in memory and written once, with a
        /// Content-Length, at EndOfRequest. Unlike IIS, nothing reaches the client early, and a
        /// streamed response arrives only when it ends.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }
        // Mono's HttpRuntime ends a request that fails before the application runs it (Application_Start threw) with its
        // error page and CloseConnection, without EndOfRequest.
        public override void CloseConnection() { KeepAlive = false; EndOfRequest(); }

        public override void EndOfRequest()
        {
            if (tcs.Task.IsCompleted) return;
            try
            {
                if (WebSocketCallback == null) WriteResponse();
            }
            catch (Exception ex) { Console.Error.WriteLine("WebHost write failed: " + ex); }
            finally { tcs.TrySetResult(true); }
        }

        private void WriteResponse()
        {
            var sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(status).Append(' ').Append(string.IsNullOrEmpty(statusDescription) ? HttpWorkerRequest.GetStatusDescription(status) : statusDescription).Append("\r\n");
            foreach (var h in headers)
            {
                switch (h.Key.ToLowerInvariant())
                {
                    case "content-length": case "transfer-encoding": case "connection": case "keep-alive": break;
                    default: sb.Append(h.Key).Append(": ").Append(h.Value).Append("\r\n"); break;
                }
            }
            sb.Append("Server: WebHost\r\nDate: ").Append(DateTime.UtcNow.ToString("R")).Append("\r\n");
            sb.Append("Content-Length: ").Append(body.Length).Append("\r\n");
            sb.Append(KeepAlive ? "Connection: keep-alive\r\n" : "Connection: close\r\n").Append("\r\n");
            var head = Encoding.ASCII.GetBytes(sb.ToString());
            stream.Write(head, 0, head.Length);
            if (body.Length > 0 && req.Method != "HEAD") stream.Write(body.GetBuffer(), 0, (int)body.Length);
            stream.Flush();
        }
    }
}

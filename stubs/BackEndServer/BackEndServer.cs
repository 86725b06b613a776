// Stand-in for the game's back-end server (replay upload/download/rating), written from the game's callers; not the real server.
using System;
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace BackEndStandIn
{
    /// <summary>
    /// Answers the game's form POSTs (field op selects gt, sr, ud, rr, gr or gb) at one endpoint,
    /// with the tag replies the Cmd* classes parse, and keeps replays in memory while it runs.
    /// </summary>
    public class BackEndServer : IDisposable
    {
        /// <summary>Most entries gb returns: the list screen has one label per entry, set in its
        /// scene, and overflows with more; 10 is this stand-in's guess.</summary>
        public int MaxBest { get; set; } = 10;
        public string Url { get; private set; }

        private class Replay
        {
            public string Name, Player, Data, Dif;
            public volatile string Desc;
            public long Order, Votes, Stars;
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Replay> replays = new ConcurrentDictionary<string, Replay>();
        private readonly ConcurrentDictionary<string, bool> tokens = new ConcurrentDictionary<string, bool>();
        private long counter;

        private BackEndServer() { }

        /// <summary>Starts listening on http://127.0.0.1:{port}/; port 0 picks a free one.</summary>
        public static BackEndServer Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var server = new BackEndServer { Url = "http://127.0.0.1:" + p + "/" };
                server.listener.Prefixes.Add(server.Url);
                try { server.listener.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { server.listener.Close(); continue; }
                Task.Run(server.AcceptLoop);
                return server;
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int p = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return p;
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        private async Task AcceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; } // stopped
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            string body, type = "text/plain; charset=utf-8";
            int status = 200;
            try
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    string text;
                    using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
                    body = Answer(HttpUtility.ParseQueryString(text));
                }
                else
                {
                    string name = ctx.Request.QueryString["replay"];
                    type = "text/html; charset=utf-8";
                    body = "<!DOCTYPE html><html><body><p>" + (name == null ? "Back-end stand-in"
                        : "Replay " + WebUtility.HtmlEncode(name)
                          + (replays.ContainsKey(name) ? "" : " (not found)")) + "</p></body></html>";
                }
            }
            catch (Exception e)
            {
                status = 500;
                body = "<err>ERR_SERVER</err>";
                Console.Error.WriteLine(e);
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { ctx.Response.Abort(); } // client went away
        }

        private static string Err(string code) { return "<err>" + code + "</err>"; }

        /// <summary>Names and descriptions go back inside tags and between separators, so angle
        /// brackets are dropped (a stored "&lt;err&gt;" would turn every gb reply into an error).</summary>
        private static string Clean(string s)
        {
            return (s ?? "").Replace("<", "").Replace(">", "");
        }

        private string Answer(NameValueCollection f)
        {
            string op = f["op"];
            if (op == "gt")
            {
                string tk = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                tokens[tk] = true;
                return "<tk>" + tk + "</tk>";
            }
            if (op == "gb")
                return "<rep>" + string.Concat(replays.Values
                    .Select(x => { lock (x) return new { x, v = x.Votes, s = x.Stars }; })
                    .OrderByDescending(e => e.v == 0 ? 0.0 : (double)e.s / e.v) // average stars
                    .ThenByDescending(e => e.v).ThenByDescending(e => e.x.Order)
                    .Take(MaxBest)
                    .Select(e => e.x.Name + "<psep>" + e.x.Desc + "<psep>" + e.x.Player + "<psep>" + e.x.Dif + "<repsep>"))
                    + "</rep>";
            if (op != "sr" && op != "ud" && op != "rr" && op != "gr")
                return Err("ERR_UNKNOWN_OP");
            if (f["tk"] == null || !tokens.ContainsKey(f["tk"]))
                return Err("ERR_BAD_TOKEN");

            if (op == "sr")
            {
                // Base64 has no spaces: a '+' that reached us unencoded was decoded to ' '.
                string data = (f["data"] ?? "").Replace(' ', '+');
                if (data.Length == 0) return Err("ERR_NO_DATA");
                int dif;
                long n = Interlocked.Increment(ref counter);
                var rep = new Replay
                {
                    Name = "rep_" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() + "_" + n + RandomNumberGenerator.GetInt32(1000000).ToString("D6") + ".ff",
                    Player = Clean(f["pn"]), Desc = Clean(f["rd"]), Data = data, Order = n,
                    Dif = int.TryParse(f["df"], out dif) && dif >= 1 && dif <= 3 ? dif.ToString() : "1",
                };
                replays[rep.Name] = rep;
                return "<surl>" + Url + "?replay=" + Uri.EscapeDataString(rep.Name) + "</surl><sr>" + rep.Name + "</sr>";
            }

            Replay found;
            if (f["fn"] == null || !replays.TryGetValue(f["fn"], out found))
                return Err("ERR_FILE_NOT_FOUND");
            switch (op)
            {
                case "ud":
                    found.Desc = Clean(f["rd"]);
                    return "<ud>OK</ud>";
                case "rr":
                    int st;
                    if (!int.TryParse(f["st"], out st) || st < 1 || st > 5) return Err("ERR_BAD_STARS");
                    lock (found) { found.Votes++; found.Stars += st; }
                    return "<rr>OK</rr>";
                default: // gr: the data exactly as saved (Base64); the caller maps df to a name
                    return "<gr>" + found.Data + "</gr><df>" + found.Dif + "</df>";
            }
        }
    }
}

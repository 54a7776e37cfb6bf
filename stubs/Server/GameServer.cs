// Stands in for the game server: socket and HTTP listeners on 127.0.0.1 and the package format.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using GameRanking.Pack;
using ProtoBuf;

namespace Server
{
    /// <summary>
    /// A request package is [int32 LE head length][protobuf MessagePack][UTF-8 "k=v&amp;k=v"]; a reply
    /// is [int32 LE head length][protobuf ResponsePack][body]. On the socket each package is framed
    /// by its int32 LE length; over HTTP it is the POST body and the response body.
    /// </summary>
    public partial class GameServer
    {
        public int SocketPort { get; private set; }
        public int HttpPort { get; private set; }
        /// <summary>Handlers by action id; each runs while Sync is held.</summary>
        public readonly Dictionary<int, Action<Request, BodyWriter>> Handlers = new Dictionary<int, Action<Request, BodyWriter>>();
        public readonly object Sync = new object();
        /// <summary>Gets a line per request when set (the program prints them).</summary>
        public Action<string> Log;
        /// <summary>Files served on GET by their path: the images the replies name.</summary>
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        private TcpListener tcp;
        private HttpListener http;
        private readonly List<TcpClient> connections = new List<TcpClient>();

        public GameServer()
        {
            AddHandlers();
        }

        public void Start(int socketPort, int httpPort)
        {
            tcp = new TcpListener(IPAddress.Loopback, socketPort);
            tcp.Start();
            SocketPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            if (httpPort == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            http.Start();
            HttpPort = httpPort;
            new Thread(AcceptSockets) { IsBackground = true, Name = "Server socket" }.Start();
            new Thread(AcceptHttp) { IsBackground = true, Name = "Server http" }.Start();
        }

        public void Stop()
        {
            tcp?.Stop();
            http?.Close();
            lock (connections)
            {
                connections.ForEach(c => c.Dispose());
                connections.Clear();
            }
        }

        private void AcceptSockets()
        {
            while (true)
            {
                TcpClient c;
                try { c = tcp.AcceptTcpClient(); }
                catch (Exception) { return; }
                lock (connections) connections.Add(c);
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient c)
        {
            Session session = new Session();
            try
            {
                NetworkStream stream = c.GetStream();
                byte[] len = new byte[4];
                while (true)
                {
                    stream.ReadExactly(len, 0, 4);
                    byte[] package = new byte[BinaryPrimitives.ReadInt32LittleEndian(len)];
                    stream.ReadExactly(package, 0, package.Length);
                    byte[] reply = Handle(package, session);
                    byte[] frame = new byte[4 + reply.Length];
                    BinaryPrimitives.WriteInt32LittleEndian(frame, reply.Length);
                    reply.CopyTo(frame, 4);
                    stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception) { }
            lock (connections) connections.Remove(c);
            c.Dispose();
        }

        private void AcceptHttp()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = http.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => ServeHttp(ctx));
            }
        }

        private void ServeHttp(HttpListenerContext ctx)
        {
            if (ServeFile(ctx))
            {
                return;
            }
            try
            {
                MemoryStream ms = new MemoryStream();
                ctx.Request.InputStream.CopyTo(ms);
                byte[] reply = Handle(ms.ToArray(), null);
                ctx.Response.ContentType = "application/octet-stream";
                ctx.Response.ContentLength64 = reply.Length;
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            catch (Exception)
            {
                ctx.Response.StatusCode = 400;
            }
            try { ctx.Response.Close(); } catch (Exception) { }
        }

        /// <summary>
        /// GET of a file this server serves (the announced release, the images its replies name), from
        /// the start the Range header asks ("bytes=N-"); false for other requests.
        /// </summary>
        private bool ServeFile(HttpListenerContext ctx)
        {
            Release release = Release;
            string path = ctx.Request.Url.AbsolutePath;
            byte[] file = release != null && path == "/update/" + release.FileName ? release.File : Files.GetValueOrDefault(path);
            if (ctx.Request.HttpMethod != "GET" || file == null)
            {
                return false;
            }
            string range = ctx.Request.Headers["Range"];
            Match m = Regex.Match(range ?? string.Empty, @"^bytes=(\d+)-$");
            long from = m.Success ? long.Parse(m.Groups[1].Value) : 0;
            Log?.Invoke("GET " + path + (m.Success ? " " + range : ""));
            try
            {
                if (from >= file.Length)
                {
                    ctx.Response.StatusCode = 416;
                    ctx.Response.Headers["Content-Range"] = "bytes */" + file.Length;
                }
                else
                {
                    if (file == release?.File)
                    {
                        lock (ReleaseReads) ReleaseReads.Add(from);
                    }
                    if (m.Success)
                    {
                        ctx.Response.StatusCode = 206;
                        ctx.Response.Headers["Content-Range"] = "bytes " + from + "-" + (file.Length - 1) + "/" + file.Length;
                    }
                    ctx.Response.ContentType = "application/octet-stream";
                    ctx.Response.ContentLength64 = file.Length - from;
                    for (int at = (int)from; at < file.Length; at += 16384)
                    {
                        ctx.Response.OutputStream.Write(file, at, Math.Min(16384, file.Length - at));
                        if (file == release?.File) Thread.Sleep(ReleaseBlockMs);
                    }
                }
                ctx.Response.Close();
            }
            catch (Exception)
            {
                ctx.Response.Abort();
            }
            return true;
        }

        /// <summary>
        /// Answers one request package (session: the socket connection's, null over HTTP).
        /// </summary>
        public byte[] Handle(byte[] package, Session session)
        {
            int headLen = BinaryPrimitives.ReadInt32LittleEndian(package);
            MessagePack head = Serializer.Deserialize<MessagePack>(new MemoryStream(package, 4, headLen));
            Request req = new Request { Head = head, Session = session, Params = new Dictionary<string, string>(StringComparer.Ordinal) };
            foreach (string pair in Encoding.UTF8.GetString(package, 4 + headLen, package.Length - 4 - headLen).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                req.Params[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            ResponsePack resp = new ResponsePack { MsgId = head.MsgId, ActionId = head.ActionId, St = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            BodyWriter body = new BodyWriter();
            lock (Sync)
            {
                Action<Request, BodyWriter> handler;
                try
                {
                    if (!Handlers.TryGetValue(head.ActionId, out handler))
                    {
                        throw new ActionError(404, "unknown action");
                    }
                    handler(req, body);
                }
                catch (Exception e)
                {
                    ActionError ae = e as ActionError;
                    resp.ErrorCode = ae != null ? ae.Code : 500;
                    resp.ErrorInfo = e.Message;
                    body = new BodyWriter();
                }
            }
            Log?.Invoke(head.ActionId + " #" + head.MsgId + (session == null ? " http " : " socket ") + string.Join("&", req.Params.Select(kv => kv.Key + "=" + kv.Value)) + (resp.ErrorCode != 0 ? " -> error " + resp.ErrorCode + " " + resp.ErrorInfo : ""));
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[4], 0, 4);
            Serializer.Serialize(ms, resp);
            byte[] b = body.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(ms.GetBuffer(), (int)ms.Length - 4);
            ms.Write(b, 0, b.Length);
            return ms.ToArray();
        }
    }

    /// <summary>One request: its head, its key/value pairs, its socket session (null over HTTP).</summary>
    public class Request
    {
        public MessagePack Head;
        public Dictionary<string, string> Params;
        public Session Session;

        public string Str(string key)
        {
            string v;
            return Params.TryGetValue(key, out v) ? v : null;
        }

        public int Int(string key)
        {
            int v;
            return int.TryParse(Str(key), out v) ? v : 0;
        }
    }

    /// <summary>A socket connection, bound to its user by 3002.</summary>
    public class Session
    {
        public User User;
    }

    /// <summary>Thrown by a handler: the reply carries Code as ErrorCode and no body.</summary>
    public class ActionError : Exception
    {
        public readonly int Code;

        public ActionError(int code, string message) : base(message)
        {
            Code = code;
        }
    }
}

/*
 * Takes each request through a main-thread queue and sends it either as an HTTP POST on a pool
 * thread or as a length-prefixed frame. Frames are written in order by one chain of background
 * tasks over a single TCP connection, which a dedicated reader thread drains. Network threads only
 * put replies and errors into a concurrent inbox. Pump drains the inbox, matches each reply to its
 * pending request by the MsgId in its parsed head, decodes it and calls back, then flushes queued
 * sends and heartbeats. A generation counter, bumped by Reset, makes work started before the reset
 * drop its results.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// 网络: sends Action&lt;id&gt; over HTTP (POST of the package) or the socket (packages framed by an
/// int32 LE length). Replies are decoded and called back on the main thread by the "Net" object's
/// Update: at the earliest in the frame after the one that sent them, never inside Send.
/// A failed request (status != 0, no connection) is logged and gets no callback.
/// </summary>
public class Net
{
    public static readonly Net Instance = new Net();
    /// <summary>Seconds of real time between heartbeats.</summary>
    public static double HeartbeatSeconds = 30;
    /// <summary>
    /// One client serves every HTTP send. A request that exceeds 10 seconds is cancelled and comes
    /// back as an error reply.
    /// </summary>
    private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    private class Request { public GameAction Action; public Action<ActionResult> Callback; }
    /// <summary>
    /// Data holds a received package, or Error is set and Data is null. MsgId is the request's id
    /// for HTTP replies and failed sends, and 0 for socket reads and a lost connection.
    /// </summary>
    private struct Reply { public int MsgId; public byte[] Data; public string Error; }

    private readonly Dictionary<int, Request> pending = new Dictionary<int, Request>();
    /// <summary>
    /// Send and Pump add to this list, and only Pump runs and empties it, so nothing leaves before
    /// the next Pump.
    /// </summary>
    private readonly List<System.Action> outbox = new List<System.Action>();
    /// <summary>
    /// Filled by reader threads, HTTP tasks and socket writes, and drained only by Pump.
    /// </summary>
    private readonly ConcurrentQueue<Reply> inbox = new ConcurrentQueue<Reply>();
    private readonly CustomHeadFormater formater = new CustomHeadFormater();
    private readonly object sync = new object();
    private readonly Stopwatch heartbeatClock = new Stopwatch();
    /// <summary>
    /// Each transmission captures this value. Enqueue and Write ignore work carrying an older
    /// value.
    /// </summary>
    private int generation;
    private TcpClient client;
    private string clientUrl;
    /// <summary>
    /// Tail of the socket write chain: each socket send continues from it, so frames go out one at
    /// a time in queue order.
    /// </summary>
    private Task sending = Task.CompletedTask;
    /// <summary>
    /// Stays null until ReBuildHearbeat is called, and Reset clears it, so no heartbeat goes out
    /// before that call or after a reset.
    /// </summary>
    private byte[] heartbeat;
    private NetPump pump;

    public void Send(int actionId, Action<ActionResult> callback = null, ActionParam actionParam = null, bool showLoading = true, bool byHttp = false)
    {
        // The class is looked up by name in this assembly: actionId 1005 finds a top-level class
        // named Action1005. A namespaced class is not found, and the send is logged and dropped.
        Type type = typeof(Net).Assembly.GetType("Action" + actionId);
        if (type == null)
        {
            Debug.LogError("Net: no class Action" + actionId);
            return;
        }
        // Needs a public parameterless constructor. Each send gets a fresh action, so one reply's
        // decoded fields never mix with another's.
        GameAction action = (GameAction)Activator.CreateInstance(type);
        // Incremented before BuildPackage, which copies NetWriter.MsgId into the head. Counting
        // from 0, the first id is 1, which differs from the 0 used by heartbeats.
        int msgId = ++NetWriter.MsgId;
        byte[] data = action.BuildPackage(actionParam);
        pending[msgId] = new Request { Action = action, Callback = callback };
        string url = byHttp ? NetWriter.HttpUrl : NetWriter.SocketUrl;
        // The url is captured now, so changing NetWriter's URLs afterwards does not redirect this
        // request.
        outbox.Add(() => Transmit(url, byHttp, msgId, data));
        if (pump == null)
        {
            pump = new GameObject("Net").AddComponent<NetPump>();
        }
    }

    public void Send<T>(int actionId, Action<T> callback, ActionParam actionParam) where T : ActionResult
    {
        // Wraps the typed callback in a cast. If the result is not a T, Handle catches and logs
        // the InvalidCastException. This overload always sends over the socket.
        Send(actionId, callback == null ? null : (Action<ActionResult>)(r => callback((T)r)), actionParam, true, false);
    }

    /// <summary>
    /// Takes the heartbeat package (current session) and sends it every HeartbeatSeconds over the socket.
    /// </summary>
    public void ReBuildHearbeat()
    {
        // Built once and reused for every beat, so call this again after the session changes.
        heartbeat = formater.BuildHearbeatPackage();
        heartbeatClock.Restart();
    }

    /// <summary>
    /// Closes the socket, forgets pending requests, the heartbeat and the session (for tests).
    /// </summary>
    public static void Reset()
    {
        Net n = Instance;
        // Taking the lock lets any Write in progress finish first. After the bump, older writes,
        // readers and HTTP tasks drop what they produce.
        lock (n.sync)
        {
            n.generation++;
            n.Close();
        }
        // Writes already chained still run, but they return at once because their generation is
        // old.
        n.sending = Task.CompletedTask;
        n.pending.Clear();
        n.outbox.Clear();
        n.inbox.Clear();
        n.heartbeat = null;
        if (n.pump != null)
        {
            // Unity destroys the object at the end of the frame, so its Update may still call Pump
            // this frame. Clearing pump makes that call return.
            UnityEngine.Object.Destroy(n.pump.gameObject);
        }
        n.pump = null;
        NetWriter.MsgId = 0;
        NetWriter.SessionID = null;
        NetWriter.UserID = 0;
        NetWriter.resetData();
    }

    internal void Pump(NetPump caller)
    {
        if (caller != pump)
        {
            return;
        }
        Reply reply;
        // Replies are handled before the outbox is flushed, so a request sent in this Pump can
        // only be answered in a later one.
        while (inbox.TryDequeue(out reply))
        {
            Handle(reply);
        }
        if (heartbeat != null && heartbeatClock.Elapsed.TotalSeconds >= HeartbeatSeconds)
        {
            heartbeatClock.Restart();
            byte[] hb = heartbeat;
            string url = NetWriter.SocketUrl;
            // Heartbeats use id 0 and have no pending entry, so their replies and failures get no
            // callback.
            outbox.Add(() => Transmit(url, false, 0, hb));
        }
        // Sends queued by callbacks in the loop above go out in this same flush.
        System.Action[] now = outbox.ToArray();
        outbox.Clear();
        foreach (System.Action transmit in now)
        {
            transmit();
        }
    }

    private void Handle(Reply reply)
    {
        int actionId = 0;
        try
        {
            // Failed sends and HTTP errors drop their own request. A lost connection carries MsgId
            // 0, which matches no request.
            if (reply.Error != null)
            {
                pending.Remove(reply.MsgId);
                Debug.LogError(reply.Error);
                return;
            }
            PackageHead head;
            byte[] body;
            Request request;
            if (!formater.TryParse(reply.Data, out head, out body))
            {
                Debug.LogError("Net: unreadable package");
                return;
            }
            actionId = head.ActionId;
            // Replies whose MsgId has no pending request, such as 0 or an id already answered, are
            // dropped without a log.
            if (head.ActionId == 1 || !pending.TryGetValue(head.MsgId, out request))
            {
                return;
            }
            // Removed before the status check, so a request is answered at most once.
            pending.Remove(head.MsgId);
            if (head.StatusCode != 0)
            {
                Debug.LogError("Net: Action" + head.ActionId + " failed (" + head.StatusCode + "): " + head.Description);
                return;
            }
            // DecodePackage and the callback run on the main thread. An exception in either is
            // logged below with the head's action id.
            request.Action.Decode(body);
            if (request.Callback != null)
            {
                request.Callback(request.Action.GetResponseData());
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Net: Action" + actionId + ": " + e);
        }
    }

    private void Transmit(string url, bool byHttp, int msgId, byte[] data)
    {
        int gen = generation;
        if (byHttp)
        {
            // HTTP sends run in parallel, so their replies can arrive in any order; only the
            // socket path keeps order.
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage resp = await http.PostAsync(url, new ByteArrayContent(data)))
                    {
                        // A non-2xx status becomes an error reply, and the body is read only on
                        // success.
                        resp.EnsureSuccessStatusCode();
                        Enqueue(gen, msgId, await resp.Content.ReadAsByteArrayAsync(), null);
                    }
                }
                catch (Exception e)
                {
                    Enqueue(gen, msgId, null, "Net: HTTP " + url + ": " + e.Message);
                }
            });
            return;
        }
        // ContinueWith runs whatever the previous write's outcome, and Write catches its own
        // errors, so one failure never stalls the frames after it.
        sending = sending.ContinueWith(t => Write(url, msgId, data, gen), TaskScheduler.Default);
    }

    private void Enqueue(int gen, int msgId, byte[] data, string error)
    {
        if (gen == generation)
        {
            inbox.Enqueue(new Reply { MsgId = msgId, Data = data, Error = error });
        }
    }

    private void Write(string url, int msgId, byte[] data, int gen)
    {
        lock (sync)
        {
            if (gen != generation)
            {
                return;
            }
            try
            {
                // Reconnects when there is no connection or the url has changed. Closing the old
                // socket first makes its reader end without reporting a loss.
                if (client == null || url != clientUrl)
                {
                    Close();
                    // Splits the url at its last colon: "host:9001" gives the host and port 9001.
                    // A missing or bad port throws and is reported as this request's error.
                    int colon = url.LastIndexOf(':');
                    TcpClient c = new TcpClient();
                    // Waits up to 5 seconds while holding the lock, so every other socket write
                    // waits too. A refused connection surfaces through its inner exception's
                    // message.
                    if (!c.ConnectAsync(url.Substring(0, colon), int.Parse(url.Substring(colon + 1))).Wait(5000))
                    {
                        c.Dispose();
                        throw new TimeoutException("connect timed out");
                    }
                    client = c;
                    clientUrl = url;
                    new Thread(() => Read(c, url, gen)) { IsBackground = true, Name = "Net reader" }.Start();
                }
                // A 10-byte package becomes a 14-byte frame starting 0A 00 00 00.
                byte[] frame = new byte[4 + data.Length];
                BinaryPrimitives.WriteInt32LittleEndian(frame, data.Length);
                data.CopyTo(frame, 4);
                client.GetStream().Write(frame, 0, frame.Length);
            }
            catch (Exception e)
            {
                // The connection is dropped so that the next write reconnects; only this request
                // fails.
                Close();
                Enqueue(gen, msgId, null, "Net: socket " + url + ": " + (e.InnerException ?? e).Message);
            }
        }
    }

    private void Read(TcpClient c, string url, int gen)
    {
        try
        {
            NetworkStream stream = c.GetStream();
            byte[] len = new byte[4];
            while (true)
            {
                stream.ReadExactly(len, 0, 4);
                byte[] data = new byte[BinaryPrimitives.ReadInt32LittleEndian(len)];
                stream.ReadExactly(data, 0, data.Length);
                // MsgId 0 here, because Handle matches socket replies by the MsgId inside the
                // package.
                Enqueue(gen, 0, data, null);
            }
        }
        catch (Exception e)
        {
            lock (sync)
            {
                // This connection was closed on purpose (by Reset, a reconnect or a write
                // failure), so no loss is reported.
                if (client != c)
                {
                    return;
                }
                Close();
            }
            Enqueue(gen, 0, null, "Net: connection to " + url + " lost: " + e.Message);
        }
    }

    /// <summary>
    /// Every caller shown holds sync. Disposing the client makes its reader thread fail and exit.
    /// </summary>
    private void Close()
    {
        if (client != null)
        {
            client.Dispose();
            client = null;
            clientUrl = null;
        }
    }
}

/// <summary>
/// Runs Net's queue on the main thread once a frame.
/// </summary>
internal class NetPump : MonoBehaviour
{
    void Update()
    {
        // Runs once per frame on the main thread, and every callback comes from this call.
        Net.Instance.Pump(this);
    }
}

/*
 * Builds a request package in the shared Instance from a head buffer plus either raw body bytes or
 * accumulated escaped key=value pairs. PostData joins them behind a 4-byte little-endian head
 * length. Once SetBodyData has set a non-null body, PostData ignores any pairs written afterwards.
 * resetData clears head, body and pairs between requests. The URL, session and user fields are
 * plain statics set by their setters.
 */
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Text;

/// <summary>
/// 请求打包: [int32 LE head length][protobuf MessagePack head][body], the body being the
/// written pairs as UTF-8 "k=v&amp;k=v" (escaped), or the bytes given to SetBodyData.
/// </summary>
public class NetWriter
{
    public static readonly NetWriter Instance = new NetWriter();
    public static int MsgId;
    public static string SessionID;
    public static ulong UserID;
    public static string SocketUrl { get; private set; }
    public static string HttpUrl { get; private set; }

    private byte[] head = new byte[0];
    private byte[] body;
    private readonly StringBuilder pairs = new StringBuilder();

    public static void resetData()
    {
        Instance.head = new byte[0];
        Instance.body = null;
        Instance.pairs.Clear();
    }

    public static void SetUrl(string url) { SocketUrl = url; }
    public static void setHttpUrl(string url) { HttpUrl = url; }
    public static void setSocketUrl(string url) { SocketUrl = url; }
    public static void setUserID(ulong userId) { UserID = userId; }
    public static void setSessionID(string sessionId) { SessionID = sessionId; }

    public void SetHeadBuffer(byte[] buffer)
    {
        head = buffer ?? new byte[0];
    }

    public void SetBodyData(byte[] data)
    {
        body = data;
        pairs.Clear();
    }

    public void writeString(string key, string val)
    {
        if (pairs.Length > 0) pairs.Append('&');
        // Example: key "a b" with value "x&y" appends a%20b=x%26y, so an & or = inside the data
        // cannot split a pair.
        pairs.Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(val ?? string.Empty));
    }

    public void writeInt32(string key, int val)
    {
        writeString(key, val.ToString(CultureInfo.InvariantCulture));
    }

    public byte[] PostData()
    {
        byte[] data = body ?? Encoding.UTF8.GetBytes(pairs.ToString());
        // Example: a 3-byte head and a 5-byte body give 12 bytes: 03 00 00 00, then the head, then
        // the body.
        byte[] package = new byte[4 + head.Length + data.Length];
        BinaryPrimitives.WriteInt32LittleEndian(package, head.Length);
        Buffer.BlockCopy(head, 0, package, 4, head.Length);
        Buffer.BlockCopy(data, 0, package, 4 + head.Length, data.Length);
        return package;
    }
}

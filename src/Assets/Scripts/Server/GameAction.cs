/*
 * Base for every protocol message. BuildPackage stamps the shared NetWriter id, session and user
 * into Head, writes the protobuf head through SetActionHead, lets the subclass write its fields,
 * and returns the bytes. Decode later hands the reply body to DecodePackage, after which
 * GetResponseData returns the result.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using GameRanking.Pack;

/// <summary>
/// 协议基类: Action&lt;id&gt; writes its request in SendParameter and reads its reply in DecodePackage.
/// </summary>
public abstract class GameAction
{
    public int ActionId;
    public PackageHead Head;

    protected GameAction(int actionId)
    {
        ActionId = actionId;
        Head = new PackageHead();
        Head.ActionId = actionId;
    }

    protected abstract void SendParameter(NetWriter writer, ActionParam actionParam);

    protected abstract void DecodePackage(NetReader reader);

    public abstract ActionResult GetResponseData();

    /// <summary>
    /// Writes the protobuf MessagePack head from Head, as BaseAction does.
    /// </summary>
    protected virtual void SetActionHead(NetWriter writer)
    {
        MessagePack msgHeader = new MessagePack();
        msgHeader.MsgId = Head.MsgId;
        msgHeader.ActionId = ActionId;
        msgHeader.SessionId = Head.SessionId;
        msgHeader.UserId = Head.UserId;
        writer.SetHeadBuffer(ZyGames.Framework.Common.Serialization.ProtoBufUtils.Serialize(msgHeader, true));
        writer.SetBodyData(null);
    }

    /// <summary>
    /// Head must be filled before SetActionHead reads it. A null parameter set is replaced with an
    /// empty one, so the subclass's Get calls return defaults.
    /// </summary>
    internal byte[] BuildPackage(ActionParam actionParam)
    {
        Head.MsgId = NetWriter.MsgId;
        Head.SessionId = NetWriter.SessionID;
        Head.UserId = (int)NetWriter.UserID;
        NetWriter writer = new NetWriter();
        SetActionHead(writer);
        SendParameter(writer, actionParam ?? new ActionParam());
        return writer.PostData();
    }

    internal void Decode(byte[] body)
    {
        DecodePackage(new NetReader(body));
    }

    /// <summary>
    /// Returns whole seconds since the Unix epoch. A Local or Unspecified DateTime is converted
    /// using the local offset.
    /// </summary>
    protected long ConvertDateTimeInt(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// Returns the lowercase 32-character hex MD5 of the UTF-8 bytes; null hashes the same as an
    /// empty string.
    /// </summary>
    protected string MD5Encrypt(string text)
    {
        return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty))).ToLowerInvariant();
    }
}

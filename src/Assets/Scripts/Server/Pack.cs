using ProtoBuf;

namespace GameRanking.Pack
{
    /// <summary>
    /// 请求包头 (protobuf)
    /// </summary>
    [ProtoContract]
    public class MessagePack
    {
        [ProtoMember(1)] public int MsgId;
        [ProtoMember(2)] public int ActionId;
        [ProtoMember(3)] public string SessionId;
        [ProtoMember(4)] public int UserId;
    }

    /// <summary>
    /// 响应包头 (protobuf); ErrorCode 0 is success.
    /// </summary>
    [ProtoContract]
    public class ResponsePack
    {
        [ProtoMember(1)] public int ErrorCode;
        [ProtoMember(2)] public int MsgId;
        [ProtoMember(3)] public string ErrorInfo;
        [ProtoMember(4)] public int ActionId;
        [ProtoMember(5)] public string St;
    }

    /// <summary>
    /// JSON response (CustomHeadFormater's string path).
    /// </summary>
    public class ResponseBody
    {
        public int StateCode;
        public string StateDescription;
        public object Data;
    }
}

// Stand-in for the ZyGames framework's ProtoBufUtils, on top of the real protobuf-net (not the real framework).
using System.IO;
using ProtoBuf;

namespace ZyGames.Framework.Common.Serialization
{
    public static class ProtoBufUtils
    {
        /// Plain protobuf bytes; isCompress is accepted and ignored so the server can read them with protobuf-net as they are.
        public static byte[] Serialize(object obj, bool isCompress = false)
        {
            using var ms = new MemoryStream();
            Serializer.NonGeneric.Serialize(ms, obj);
            return ms.ToArray();
        }
        public static T Deserialize<T>(byte[] data)
        {
            using var ms = new MemoryStream(data ?? new byte[0]);
            return Serializer.Deserialize<T>(ms);
        }
    }
}

/*
 * Parses server responses in two formats and builds heartbeat packets. The string overload
 * deserializes JSON into a ResponseBody, maps its state code and description into a PackageHead
 * and returns Data as the body. The byte overload reads a 4-byte length prefix, protobuf-decodes
 * that many bytes as a ResponsePack header and returns the rest as the body. BuildHearbeatPackage
 * serializes a MessagePack with action ID 1 through the shared NetWriter and resets the writer
 * afterwards.
 */
using System;
using GameRanking.Pack;

namespace Assets.Scripts.Server
{
    /// <summary>
    /// 数据包转换，兼容Json当Protobuf包
    /// </summary>
    public class CustomHeadFormater : IHeadFormater
    {
        public bool TryParse(string data, NetworkType type, out PackageHead head, out object body)
        {
            body = null;
            head = null;
            try
            {
                ResponseBody response = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseBody>(data);
                if (response == null)
                {
                    return false;
                }
                head = new PackageHead();
                head.StatusCode = response.StateCode;
                head.Description = response.StateDescription;
                body = response.Data;
                return true;
            }
            catch (Exception) { }

            return false;
        }

        public bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes)
        {
            bodyBytes = null;
            head = null;
            var pos = 0;
            if (data == null || data.Length < 4)
            {
                return false;
            }
            // Example: a 10-byte array with prefix 3 leaves pos at 4, passes the check because 3
            // is not more than 6, copies header bytes 4 to 6 and returns bytes 7 to 9 as a 3-byte
            // body.
            var len = GetInt(data, ref pos);
            // Negative lengths and lengths running past the array are rejected, so BlockCopy stays
            // in range.
            if (len < 0 || len > data.Length - pos)
            {
                return false;
            }
            byte[] headBytes = new byte[len];
            Buffer.BlockCopy(data, pos, headBytes, 0, headBytes.Length);
            pos += len;
            ResponsePack responsePack = ZyGames.Framework.Common.Serialization.ProtoBufUtils.Deserialize<ResponsePack>(headBytes);
            head = new PackageHead();
            head.StatusCode = responsePack.ErrorCode;
            head.MsgId = responsePack.MsgId;
            head.Description = responsePack.ErrorInfo;
            head.ActionId = responsePack.ActionId;
            head.StrTime = responsePack.St;
            var bodyLen = data.Length - pos;
            if (bodyLen > 0)
            {
                bodyBytes = new byte[bodyLen];
                Buffer.BlockCopy(data, pos, bodyBytes, 0, bodyLen);
            }
            else
            {
                // On success an empty body comes back as a zero-length array, not null.
                bodyBytes = new byte[0];
            }
            return true;
        }
        public byte[] BuildHearbeatPackage()
        {
            NetWriter writer = NetWriter.Instance;
            MessagePack msgHeader = new MessagePack();
            msgHeader.MsgId = NetWriter.MsgId;
            msgHeader.ActionId = 1;
            msgHeader.SessionId = NetWriter.SessionID;
            msgHeader.UserId = (int)NetWriter.UserID;

            byte[] headBuffer = ZyGames.Framework.Common.Serialization.ProtoBufUtils.Serialize(msgHeader, true);

            writer.SetHeadBuffer(headBuffer);
            writer.SetBodyData(new byte[0]);

            var data = writer.PostData();
            // The shared writer is reset only after PostData has returned its bytes.
            NetWriter.resetData();
            return data;
        }

        private int GetInt(byte[] data, ref int pos)
        {
            // BitConverter uses the machine's byte order, which is little-endian on common
            // platforms.
            int ret = BitConverter.ToInt32(data, pos);
            pos = pos + 4;
            return ret;
        }

    }
}

// Stands in for the game server's reply writer: the mirror of the client's NetReader.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Server
{
    /// <summary>
    /// Reply body: int32 LE, string (int32 byte length + UTF-8), bool as a byte, float LE, date (int64 LE unix seconds), records
    /// led by their int32 byte length.
    /// </summary>
    public class BodyWriter
    {
        private readonly MemoryStream ms = new MemoryStream();

        public BodyWriter Int(int v)
        {
            Span<byte> b = stackalloc byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(b, v);
            ms.Write(b);
            return this;
        }

        public BodyWriter String(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            Int(b.Length);
            ms.Write(b, 0, b.Length);
            return this;
        }

        public BodyWriter Bool(bool v)
        {
            ms.WriteByte(v ? (byte)1 : (byte)0);
            return this;
        }

        public BodyWriter Float(float v)
        {
            Span<byte> b = stackalloc byte[4];
            BinaryPrimitives.WriteSingleLittleEndian(b, v);
            ms.Write(b);
            return this;
        }

        public BodyWriter Date(DateTime v)
        {
            Span<byte> b = stackalloc byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(b, new DateTimeOffset(v).ToUnixTimeSeconds());
            ms.Write(b);
            return this;
        }

        public BodyWriter Record(Action<BodyWriter> fill)
        {
            BodyWriter record = new BodyWriter();
            fill(record);
            byte[] b = record.ToArray();
            Int(b.Length);
            ms.Write(b, 0, b.Length);
            return this;
        }

        public byte[] ToArray()
        {
            return ms.ToArray();
        }
    }
}

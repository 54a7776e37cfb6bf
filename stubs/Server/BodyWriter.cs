// Stands in for the game server's reply writer: the mirror of the client's NetReader.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Server
{
    /// <summary>
    /// Reply body: int32 LE, string (int32 byte length + UTF-8), byte, float LE, DateTime (int64 LE
    /// unix seconds), and records (int32 byte length, then the record's fields).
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

        public BodyWriter Byte(int v)
        {
            ms.WriteByte((byte)v);
            return this;
        }

        public BodyWriter Float(float v)
        {
            Span<byte> b = stackalloc byte[4];
            BinaryPrimitives.WriteSingleLittleEndian(b, v);
            ms.Write(b);
            return this;
        }

        public BodyWriter DateTime(System.DateTime t)
        {
            Span<byte> b = stackalloc byte[8];
            BinaryPrimitives.WriteInt64LittleEndian(b, new DateTimeOffset(t).ToUnixTimeSeconds());
            ms.Write(b);
            return this;
        }

        public BodyWriter Record(Action<BodyWriter> fill)
        {
            BodyWriter r = new BodyWriter();
            fill(r);
            byte[] b = r.ToArray();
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

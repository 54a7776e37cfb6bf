// Stands in for the game server's reply writer: the mirror of the client's NetReader.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

namespace Server
{
    /// <summary>
    /// Reply body: int32 LE, string (int32 byte length + UTF-8), byte, record (int32 byte length + its fields).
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

        public BodyWriter Byte(bool v)
        {
            ms.WriteByte(v ? (byte)1 : (byte)0);
            return this;
        }

        public BodyWriter Record(Action<BodyWriter> fields)
        {
            BodyWriter record = new BodyWriter();
            fields(record);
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

/*
 * Reads a binary response body front to back through one cursor, pos. Every typed getter pulls its
 * bytes through Take, which checks bounds and then advances. recordBegin reads a record's length
 * and pushes the record's end offset. The matching recordEnd pops that offset and jumps there,
 * skipping any fields left unread. Calls must therefore pair, with the innermost record closed
 * first.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 响应体读取, in order: int32 LE, string (int32 byte length + UTF-8), byte, float (LE),
/// DateTime (int64 unix seconds); records start with their int32 byte length.
/// </summary>
public class NetReader
{
    private readonly byte[] data;
    private int pos;
    private readonly Stack<int> recordEnds = new Stack<int>();

    public NetReader(byte[] data)
    {
        this.data = data ?? new byte[0];
    }

    private ReadOnlySpan<byte> Take(int n)
    {
        // Example: with pos 10, n 4 and 12 bytes of data, this throws and leaves pos at 10.
        if (n < 0 || pos + n > data.Length)
        {
            throw new IndexOutOfRangeException("NetReader: read past the end of the body at " + pos);
        }
        pos += n;
        return new ReadOnlySpan<byte>(data, pos - n, n);
    }

    public int getInt() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }

    public byte getByte() { return Take(1)[0]; }

    public float getFloat() { return BinaryPrimitives.ReadSingleLittleEndian(Take(4)); }

    public string readString()
    {
        int len = getInt();
        return len <= 0 ? string.Empty : Encoding.UTF8.GetString(Take(len));
    }

    public DateTime getDateTime()
    {
        return DateTimeOffset.FromUnixTimeSeconds(BinaryPrimitives.ReadInt64LittleEndian(Take(8))).LocalDateTime;
    }

    public void recordBegin()
    {
        int len = getInt();
        recordEnds.Push(pos + len);
    }

    public void recordEnd()
    {
        pos = recordEnds.Pop();
    }
}

/*
 * Wraps a dictionary so requests can be built by key and read back typed, converting between
 * common primitive types when the stored type differs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 请求参数 / 返回结果: a case-sensitive key/value store; a missing key reads as null or default(T).
/// </summary>
public class ActionParam
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);

    public ActionParam()
    {
    }

    public ActionParam(object value)
    {
    }

    public object this[string key]
    {
        get { object v; return values.TryGetValue(key, out v) ? v : null; }
        set { values[key] = value; }
    }

    /// <summary>
    /// Stored "5" read as int gives 5, stored 5 read as string gives "5", and a missing key read as
    /// int gives 0. Any other mismatch ends in a cast that throws InvalidCastException.
    /// </summary>
    public T Get<T>(string key)
    {
        object v = this[key];
        if (v == null)
        {
            return default(T);
        }
        if (v is T)
        {
            return (T)v;
        }
        Type t = typeof(T);
        if (v is IConvertible && (t == typeof(int) || t == typeof(string) || t == typeof(bool) || t == typeof(long) || t == typeof(float)))
        {
            // Uses the invariant culture, so "1.5" reads as 1.5 on every device. Text that is not
            // a number throws FormatException.
            return (T)Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
        return (T)v;
    }
}

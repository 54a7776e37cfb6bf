/*
 * Lets models notify listeners. Subclasses call DispatchValueUpdateEvent with a key and the old
 * and new values, and the call does nothing when there are no subscribers. Destroy drops every
 * subscriber at once.
 */
using System;

/// <summary>
/// 数据模型基类：数值变化时派发 ValueUpdateEvent
/// </summary>
public class BaseModel
{
    public event EventHandler<ValueUpdateEventArgs> ValueUpdateEvent;

    protected void DispatchValueUpdateEvent(ValueUpdateEventArgs args)
    {
        if (ValueUpdateEvent != null)
        {
            ValueUpdateEvent(this, args);
        }
    }

    public virtual void Destroy()
    {
        ValueUpdateEvent = null;
    }
}

public class ValueUpdateEventArgs : EventArgs
{
    public string key;
    public object oldValue;
    public object newValue;
}

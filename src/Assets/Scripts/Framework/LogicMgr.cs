/*
 * Keeps one lazily created instance per logic type. The first GetLogic<T> builds a T with its
 * parameterless constructor and stores it, and every later call returns that same object, which is
 * never removed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 逻辑管理：每种逻辑一个实例
/// </summary>
public class LogicMgr
{
    private static LogicMgr mInstance;
    private Dictionary<Type, object> logics = new Dictionary<Type, object>();

    public static LogicMgr GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new LogicMgr();
        }
        return mInstance;
    }

    public T GetLogic<T>() where T : new()
    {
        object logic;
        if (!logics.TryGetValue(typeof(T), out logic))
        {
            logic = new T();
            logics.Add(typeof(T), logic);
        }
        return (T)logic;
    }
}

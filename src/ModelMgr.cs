/*
 * Lazy singleton that caches one BaseModel per type. GetModel creates a missing model with its
 * parameterless constructor. Clear calls Destroy on every cached model and empties the cache.
 * Destroy also drops the dictionary and resets the flag, so the next GetInstance builds a fresh
 * manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class ModelMgr
{
    protected static ModelMgr mInstance;
    static bool hasInstance = false;
    Dictionary<string,BaseModel> dictionary;
    ModelMgr()
    {
        dictionary = new Dictionary<string, BaseModel>();
    }

    public static ModelMgr GetInstance()
    {
        if (hasInstance == false)
        {
            mInstance = new ModelMgr();
            hasInstance = true;
        }
	    return mInstance;
    }

    public T GetModel<T>() where T:BaseModel
    {
        Type t = typeof(T);
        // Keys are simple type names without namespace, so same-named types in different
        // namespaces share one slot.
        if (dictionary.ContainsKey(t.Name))
        {
            return dictionary[t.Name] as T;
        }
        else
        {
            Debug.Log("AddModelToCache:"+t.Name);
            T model = Activator.CreateInstance(t) as T;
            dictionary.Add(t.Name, model);
            return model;
        }
    }

    public void Destroy()
    {
        Clear();
        dictionary = null;
        hasInstance = false;
    }

    public void Clear()
    {
        foreach (BaseModel model in dictionary.Values)
        {
            model.Destroy();
        }
        dictionary.Clear();
    }
}

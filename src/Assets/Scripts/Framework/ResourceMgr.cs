/*
 * Loads assets by Resources path and can keep them. A cached path is returned from the cache even
 * when isCache is false, and a failed (null) load is never cached, so it is retried on every call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源管理：从 Resources 加载，可缓存加载过的资源
/// </summary>
public class ResourceMgr
{
    private static ResourceMgr mInstance;
    private Dictionary<string, Object> cache = new Dictionary<string, Object>();

    public static ResourceMgr GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ResourceMgr();
        }
        return mInstance;
    }

    public Object Create(string resPath, bool isCache)
    {
        Object res;
        if (!cache.TryGetValue(resPath, out res))
        {
            res = Resources.Load(resPath);
            if (isCache && res != null)
            {
                cache[resPath] = res;
            }
        }
        return res;
    }

    public GameObject CreateGameObject(string resPath, bool isCache)
    {
        // A missing asset makes Instantiate throw, and an asset that is not a GameObject gives
        // null.
        return Object.Instantiate(Create(resPath, isCache)) as GameObject;
    }
}

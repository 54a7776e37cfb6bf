/*
 * Keeps a single scene. SwitchingScene destroys the current scene's UI, creates an object under UI
 * Root/Scene, attaches the SceneBase subclass named exactly like the SceneType member, and then
 * initializes it with the arguments.
 */
using System;
using UnityEngine;

/// <summary>
/// 场景管理：同一时间只有一个场景
/// </summary>
public class SceneMgr
{
    private static SceneMgr mInstance;
    private SceneBase current;

    public static SceneMgr GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new SceneMgr();
        }
        return mInstance;
    }

    public void SwitchingScene(SceneType type, params object[] args)
    {
        if (current != null)
        {
            current.DestroyUI();
        }
        GameObject go = new GameObject(type.ToString());
        // GameObject.Find returns null when UI Root/Scene is absent, which makes this line throw.
        go.transform.parent = GameObject.Find("UI Root/Scene").transform;
        Type sceneClass = typeof(SceneMgr).Assembly.GetType(type.ToString());
        current = go.AddComponent(sceneClass) as SceneBase;
        current.InitUI(args);
    }
}

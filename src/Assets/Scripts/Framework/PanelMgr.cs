/*
 * Opens panels by enum name. ShowPanel first closes any panel open under that name, then creates a
 * fresh object on the panel layer, attaches the component class named like the enum member,
 * records it and runs InitUI with the arguments. HidePanel drops the record and destroys the
 * panel, so reopening always builds a new instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 面板管理：面板放在面板层上，按打开时的名字保存，关闭后再打开重新创建
/// </summary>
public class PanelMgr
{
    public enum PanelMaskSytle
    {
        None,
        BlackAlpha,
    }

    public enum PanelShowStyle
    {
        Nomal,
        CenterScaleBigNomal,
    }

    private static PanelMgr mInstance;
    private Dictionary<PanelName, PanelBase> panels = new Dictionary<PanelName, PanelBase>();

    public static PanelMgr GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new PanelMgr();
        }
        return mInstance;
    }

    public void ShowPanel(PanelName name, params object[] args)
    {
        HidePanel(name);
        GameObject go = new GameObject(name.ToString());
        go.transform.parent = LayerBase.GetLayer(LayerType.Panel).transform;
        // The enum member must match a top-level PanelBase subclass in this assembly; otherwise
        // the lines below throw.
        Type panelClass = typeof(PanelMgr).Assembly.GetType(name.ToString());
        PanelBase panel = go.AddComponent(panelClass) as PanelBase;
        panel.shownName = name;
        // Recorded before InitUI so that a panel closing itself during initialization is found and
        // removed.
        panels[name] = panel;
        panel.InitUI(args);
    }

    public void HidePanel(PanelName name)
    {
        PanelBase panel;
        if (panels.TryGetValue(name, out panel))
        {
            panels.Remove(name);
            if (panel != null)
            {
                panel.DestroyUI();
            }
        }
    }
}

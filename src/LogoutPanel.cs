/*
 * A confirmation panel. On init it routes every BoxCollider under its skin to ButtonClick, where
 * BtnCancel closes the panel and BtnOK quits the application. OnInitFront and OnInitSkinFront give
 * PanelMgr the panel name, the BlackAlpha mask, the CenterScaleBigNomal show style and the skin
 * prefab path. The other lifecycle overrides only call the base.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

public class LogoutPanel : PanelBase
{
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.LogoutPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/LogoutPanel");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
    }

    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        base.OnDestroyFront();
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);

        ButtonClick(target);
    }


    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    /// <summary>
    /// Assigning onClick with = replaces any handler already on a collider, so running this again
    /// does not stack duplicate handlers.
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        BoxCollider[] cs = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in cs)
        {
            UIEventListener listener = UIEventListener.Get(c.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// Buttons are matched by GameObject name only. A collider with any other name does nothing.
    /// </summary>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        else if (click.name.Equals("BtnOK"))
        {
            Application.Quit();
        }
    }

    private void LogoutReturn(ActionResult action)
    {
    }

    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
}

/*
 * After registration, shows a tip panel with the password passed as the first init argument, and
 * closes it when BtnOK is clicked. OnInitFront and OnInitSkinFront give PanelMgr the panel name,
 * the BlackAlpha mask, the CenterScaleBigNomal show style and a skin path under Game/Login.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

public class RegisterTipsPanel : PanelBase
{
    private string _title;
    private string _desc;
    private string _updateUrl;
    private int _result;

    protected override void OnInitFront()
    {
       base.OnInitFront();
        _type = PanelName.RegisterTipsPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Login/RegisterTipsPanel");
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
    /// sceneArgs must hold at least one element, or indexing it throws. That element's ToString
    /// value is written after the fixed prefix into the DescPanel/Desc label.
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        string pwd=sceneArgs[0].ToString();
        UILabel title = skinTransform.Find("DescPanel/Desc").GetComponent<UILabel>();
        title.text = "您的密码是："+pwd;
        // Every collider under the skin is routed to ButtonClick, which ignores every name except
        // BtnOK.
        BoxCollider[] cs = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in cs)
        {
            UIEventListener listener = UIEventListener.Get(c.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnOK"))
        {
            Close();
        }
    }

    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
}

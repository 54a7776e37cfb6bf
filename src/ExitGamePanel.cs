/*
 * Confirmation dialog for leaving the game. Clicks on collider children go to ButtonClick. Cancel
 * closes the dialog. OK sends logout request 1060, calls DCAccount.logout and then quits the
 * application straight away, without waiting for the server's reply. The reply callback
 * LogoutReturn has an empty body.
 */
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip.Compression;
using UnityEngine;

public class ExitGamePanel : PanelBase
{

    public ExitGamePanel() { }

    #region 生命周期
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.ExitGamePanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/ExitGamePanel");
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
    #endregion

    #region 功能函数
    private void InitData(params object[] sceneArgs)
    {
        BoxCollider[] childList = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in childList)
        {
            UIEventListener listener = UIEventListener.Get(box.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        else if (click.name.Equals("BtnOK"))
        {
            //退出登录
            Net.Instance.Send(1060, LogoutReturn, null);
            // Send only queues the request. Quit follows in the same click, so nothing here
            // depends on LogoutReturn having run.
            DCAccount.logout();
            Application.Quit();
        }
    }
    /// <summary>
    /// This callback is only the handler that Send requires, and it ignores the reply.
    /// </summary>
    void LogoutReturn(ActionResult action)
    {
        
    }
    /// <summary>
    /// Waits the given number of seconds and then closes the panel; it runs only if started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
    #endregion
}

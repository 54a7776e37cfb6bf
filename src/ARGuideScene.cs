/*
 * Shows the AR guide screen and records the guide as done once its OK button is pressed. OnInit
 * wires every BoxCollider under the skin to ButtonClick. On BtnOK, ButtonClick writes the
 * ARGuideFlag preference and sends request 2008. SetGuideFlagResponse then switches to the AR
 * ready scene.
 */
using System;
using UnityEngine;

/// <summary>
/// AR 指引
/// </summary>
public class ARGuideScene : SceneBase
{
    #region Public Method
    public ARGuideScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.ARGuideScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Guide/ARGuideScene");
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
        // InitData reads skinTransform, so the skin must already exist once base.OnInit has
        // returned.
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }
    #endregion

    #region Private Method
    /// <summary>
    /// 初始化
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        BoxCollider[] collider = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in collider)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// 按钮控制
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        //点击 Ok 将 ARGuideFlag 设置为 1
        if (click.name.Equals("BtnOK"))
        {
            // The local flag is written before the request is sent, so it stays set even if no
            // reply arrives.
            PlayerPrefs.SetString("ARGuideFlag", "1");

            //发送网络请求
            Net.Instance.Send(2008, SetGuideFlagResponse);
        }
    }

    /// <summary>
    /// 引导完成回应
    /// </summary>
    /// <param name="action"></param>
    private void SetGuideFlagResponse(ActionResult action)
    {
        // The switch happens for any reply, including a null one, because the result is never
        // read.
        SceneMgr.GetInstance().SwitchingScene(SceneType.ARReadyScene);
    }
    #endregion
}

/*
 * End screen of the training guide. Either of its two buttons returns the player to the car barn
 * and sends request 2008. OnInit attaches listeners to every BoxCollider under the skin.
 */
using System;
using UnityEngine;

/// <summary>
/// 训练指引结束页面
/// </summary>
public class TrainingGuideEndScene : SceneBase
{
    #region Public Method
    public TrainingGuideEndScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.TrainingGuideEndScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Guide/TrainingGuideEndScene");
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
        // Needs skinTransform to be ready once base.OnInit returns, since InitData searches it for
        // colliders.
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }
    #endregion

    #region Private Method
    /// <summary>
    /// 初始化数据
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
        //继续训练按钮，完成新手引导
        if (click.name.Equals("BtnTraining"))
        {
            // The scene switch is made before the request and does not wait for it. The reply
            // handler is empty, so the result is ignored.
            SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene); 
            //发送网络请求
            Net.Instance.Send(2008, SetGuideFlagResponse);
        }

        //激活赛车，完成新手引导
        else if (click.name.Equals("BtnActiveCar"))
        {
            // Does the same as BtnTraining; the two buttons differ only in name.
            SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene);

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
        
    }
    #endregion
}

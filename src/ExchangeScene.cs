/*
 * Acts as the exchange hub screen. BtnClose returns to the main scene, BtnActiveGold sends request
 * 2001, and BtnNewPack opens the code-redeem panel. OnInit attaches listeners to every BoxCollider
 * under the skin. ExchangeGoldResponse shows the server's desc text as a tip.
 */
using Assets.Scripts.Server.Game.VO;
using UnityEngine;


public class ExchangeScene : SceneBase
{
  
    public ExchangeScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.ExchangeScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Exchange/ExchangeScene");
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
        // Runs after base.OnInit, so skinTransform must be ready by then for the collider search.
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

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
        // Each branch returns right away, so at most one action runs per click.
        if (click.name.Equals("BtnClose"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
            return;
        }
        else if (click.name.Equals("BtnActiveGold"))
        {
            // No parameters are attached to this request.
            Net.Instance.Send(2001, ExchangeGoldResponse);
            return;
        }
        else if (click.name.Equals("BtnNewPack"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.NewPackPanel);
            return;
        }
    }

    private void ExchangeGoldResponse(ActionResult action)
    {
        if (action == null)
        { //踢账号下线则response会返回null
            return;
        }
        // The tip text alone reports the outcome.
        string desc = action.Get<string>("desc");     

        // The scene stays open after the tip, so the button can be pressed again.
        LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips(desc);
    }

    #endregion
}

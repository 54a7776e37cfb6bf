/*
 * Binds a click handler to every collider in its skin and switches to the main scene when the
 * object named BtnGame is clicked. The binding happens in OnInitDone, after the base class has
 * finished initialising, rather than in OnInit.
 */
using UnityEngine;
using Assets.Scripts.Server.Game.DTO;

public class SortScene : SceneBase
{
    private UIInput account;
    private UIInput pwd;

    #region 必要的过程

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.SortScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Sort/SortScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
        InitData();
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
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }
    #endregion

    #region private

    private void InitData()
    {
        // Every collider found here is bound to ButtonClick. Clicks on objects with any name other
        // than BtnGame pass through with no effect.
        BoxCollider[] BoxColliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider BoxCollider in BoxColliders)
        {
            UIEventListener listener = UIEventListener.Get(BoxCollider.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnGame"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
    }
    #endregion   //private
}

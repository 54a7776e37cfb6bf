/*
 * A menu scene driven by the SceneBase lifecycle: OnInitFront tags the scene type, OnInitSkinFront
 * names the skin to load, and OnInitDone wires the button handlers. Clicks reach ButtonClick
 * through OnClick and through UIEventListener handlers on the skin's collider children, and most
 * button names lead to a scene switch.
 */
using UnityEngine;

public class MoreScene : SceneBase
{

    UIInput account;
    UIInput pwd;

    public MoreScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.MoreScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/More/MoreScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();

        // InitData reads skinTransform, so it runs only after the base init has finished.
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
    private void InitData()
    {

        // Every child carrying a BoxCollider gets ButtonClick as its onClick, replacing any
        // handler it had; buttons are told apart later by GameObject name.
        BoxCollider[] mColliders = skinTransform.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider mBoxCollider in mColliders)
        {
            UIEventListener mEventListener = UIEventListener.Get(mBoxCollider.gameObject);
            mEventListener.onClick = ButtonClick;

        }

    }


    /// <summary>
    /// Matching is by exact GameObject name; an unlisted name does nothing. BtnBack and BtnOK both
    /// return to MainScene, while BtnMore reloads this same scene type.
    /// </summary>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnBack"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        else if (click.name.Equals("BtnOK"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        else if (click.name.Equals("BtnSort"))
        {
        }
        else if (click.name.Equals("BtnMore"))
        {
            //更多
            SceneMgr.GetInstance().SwitchingScene(SceneType.MoreScene);
        }
        else if (click.name.Equals("BtnEditRole"))
        {
            //创建角色
            SceneMgr.GetInstance().SwitchingScene(SceneType.EditRoleScene);
        }
    }

}

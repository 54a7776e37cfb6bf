/*
 * Modal panel over a black translucent mask that asks whether to leave. BtnOK quits the
 * application, while BtnCancel closes only this panel. InitData hooks every BoxCollider under the
 * skin to ButtonClick, which dispatches on the clicked object's name.
 */
using UnityEngine;
using Assets.Scripts.Game.Model;

public class UpdateCancelPanel : PanelBase
{
    #region 重写父类
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.UpdateCancelPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Version/UpdateCancelPanel");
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

    #region 自定义方法
    private void InitData(params object[] sceneArgs)
    {
        BoxCollider[] btns = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in btns)
        {
            UIEventListener listener = UIEventListener.Get(b.gameObject);
            // Assigning onClick replaces any handler already set on that listener instead of
            // adding another.
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// 按钮点击事件监听
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnOK"))
        {
            // Application.Quit is ignored in the Unity editor, so this branch only takes effect in
            // a built player.
            Application.Quit();
        }
        else if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
    }
    #endregion
}

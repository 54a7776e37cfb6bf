/*
 * A pop-up for picking a city: clicking any labelled entry copies its text into the UILabel passed
 * as the first open argument, runs the optional callback from the second argument, and closes.
 * Cancel, or a clicked object without a UILabel, closes the panel without changing anything.
 */
using UnityEngine;

public class CityPanel : PanelBase
{
    
    UILabel cityLabel;
    System.Action callBack;
    public CityPanel()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        this._type = PanelName.CityPanel;
        this._maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        this._showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();

        SetMainSkinPath("Game/CreateRole/CityPanel");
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

        this.ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);

        this.InitData(sceneArgs);
    }

    //刷新数据（显示出来时）
    public override void OnShowed()
    {
        base.OnShowed();

    }


    // 初始化界面
    void InitData(params object[] sceneArgs)
    {
        // Any failure reading the arguments, such as none passed or a wrong type, is ignored and
        // leaves the fields as they were.
        try
        {
            cityLabel = (UILabel)sceneArgs[0];
            if (sceneArgs.Length > 1)
            {
                callBack = (System.Action)sceneArgs[1];
            }
        }
        catch (System.Exception)
        {
        }

        // 委托事件
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider collider in colliders)
        {
            UIEventListener uiEventListener = UIEventListener.Get(collider.gameObject);
            uiEventListener.onClick = ButtonClick;
        }

    }

    // 点击按钮
    void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            this.Close();
        }
        else
        {
            UILabel t = click.gameObject.GetComponent<UILabel>();

            if (t == null) {
                this.Close();
                return;
            }
            // The label is updated before the callback runs, so the callback can read the chosen
            // city from it.
            cityLabel.text = t.text;

            if (callBack != null) {
                callBack();
            }
            this.Close();
        }

    }
}

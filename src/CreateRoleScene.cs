/*
 * Runs the create-role form: the player types a nickname and picks a sex and a province, and the
 * scene sends these with a session key to the server. OnInit stores the key from the first scene
 * argument. OnInitDone finds the form widgets and wires every BoxCollider to ButtonClick. BtnStart
 * checks the fields and sends request 1005, and CreateRoleResponse then either shows an error tip
 * or moves to the main scene. BtnCancel returns to the login scene without sending anything.
 */
using Assets.Scripts.Server.Game.VO;
using System;
using UnityEngine;

/// <summary>
/// 创建角色场景
/// </summary>
public class CreateRoleScene : SceneBase
{
    /// <summary>
    /// 昵称输入框
    /// </summary>
    UIInput nameInput;
    /// <summary>
    /// 省份
    /// </summary>
    UILabel CityLabel;

    /// <summary>
    /// 男 UNcheck
    /// </summary>
    UIToggle boyCheck;

    /// <summary>
    /// 女 Uncheck
    /// </summary>
    UIToggle girlCheck;

    /// <summary>
    /// SingleSssion
    /// </summary>
    string SSKey;

    /// <summary>
    /// Sent as Sex: 1 for boy, 0 otherwise. It is recomputed from boyCheck on every BtnStart press.
    /// </summary>
    int sex = 1;

    public CreateRoleScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.CreateRoleScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/CreateRole/CreateRoleScene");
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
        // The key is taken before base.OnInit, so it is set before any work the base call starts.
        // A call with no arguments, or with a null first argument, throws here.
        SSKey = sceneArgs[0].ToString();
        base.OnInit(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    #region Private Method

    /// <summary>
    /// 初始化
    /// </summary>
    void InitData()
    {
        nameInput = skinTransform.Find("NameInput").GetComponent<UIInput>();
        CityLabel = skinTransform.Find("CityLabel").GetComponent<UILabel>();

        boyCheck = skinTransform.Find("BoyCheck").GetComponent<UIToggle>();
        girlCheck = skinTransform.Find("GirlCheck").GetComponent<UIToggle>();

        // On MobileType 1 both toggles are shown and BoyIcon is hidden. On any other value they
        // keep the state the skin was built with.
        if (GameSetting.Instance.MobileType == 1)		//平板
        {
            boyCheck.gameObject.SetActive(true);
            girlCheck.gameObject.SetActive(true);
            skinTransform.Find("BoyIcon").GetComponent<UISprite>().gameObject.SetActive(false);
        }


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
    void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnStart"))
        {
            string nick = nameInput.value;
            string city = CityLabel.text;

            // Sex is 0 whenever the boy toggle is unchecked, even if the girl toggle is unchecked
            // too.
            if (boyCheck.isChecked) sex = 1;
            else sex = 0;

            // Both an empty field and the placeholder text are rejected. A name made only of
            // spaces passes through to the server.
            if (nick == "请输入昵称" || string.Empty.Equals(nick))
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请输入昵称");
                return;
            }

            if (city == "请输入省份")
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请输入省份");
                return;
            }

            ActionParam action = new ActionParam();
            action["UserName"] = nick;
            action["Sex"] = sex;
            action["City"] = city;
            action["SSKey"] = SSKey;

            Net.Instance.Send(1005, CreateRoleResponse, action);
        }
        if (click.name.Equals("BtnCity"))
        {
            // The label itself is handed to the city panel. BtnStart later reads its text as the
            // city and rejects the placeholder text.
            PanelMgr.GetInstance().ShowPanel(PanelName.CityPanel, CityLabel);
        }

        if (click.name.Equals("BtnBoy"))
        {
            boyCheck.Set(true);
            girlCheck.Set(false);
        }

        if (click.name.Equals("BtnGirl"))
        {
            boyCheck.Set(false);
            girlCheck.Set(true);
        }
        if (click.name.Equals("BtnCancel"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
        }
    }

    private void CreateRoleResponse(ActionResult action)
    {
        // Result 1 means a length error and 2 means the name is taken. Every other value,
        // including 0, is treated as success.
        int result = action.Get<int>("result");

        if (result == 1)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("昵称只能在1~12个字符之间！");
        }
        else if (result == 2)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("昵称已被使用！");
        }
        else
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
    }
    #endregion
}

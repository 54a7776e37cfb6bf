/*
 * Profile editor for the current user. InitData fills the id, nickname, sex, city and head icon
 * from UserModel and routes clicks from collider children to ButtonClick. BtnSave copies the
 * edited values into temporary fields and sends request 1006. EditRoleResponse writes those values
 * into UserModel only when the server returns 1. Other buttons open the password panel or the city
 * panel, or switch to the icon scene and close this panel afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EditRolePanel : PanelBase
{

    private UILabel userID;
    private UIInput nameInput;
    private UIPopupList sexPopup;
    private UILabel cityLabel;
    private UISprite headIconImg;
    // What Save sent, stored in the model once the server accepts it.
    private string nickNameTmp;
    private int sexTmp;
    private string cityTmp;
    public EditRolePanel() { }

    #region 生命周期
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.EditRolePanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/EditRolePanel");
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
        userID = skinTransform.Find("UserID").GetComponent<UILabel>();
        nameInput = skinTransform.Find("NameInput").GetComponent<UIInput>();
        sexPopup = skinTransform.Find("SexInput").GetComponent<UIPopupList>();
        cityLabel = skinTransform.Find("CityLabel").GetComponent<UILabel>();
        headIconImg = skinTransform.Find("HeadIconImg").GetComponent<UISprite>();
        UserModel model = ModelMgr.GetInstance().GetModel<UserModel>();
        userID.text = model.userId.ToString();
        nameInput.value = model.nickName;
        // Sex is stored as an int: 1 shows "男", and any other value shows "女".
        sexPopup.value = model.sex == 1 ? "男" : "女";
        cityLabel.text = model.city;
        headIconImg.spriteName = model.icon;

        // The SexInput object is switched on here only when MobileType is 1; otherwise it keeps
        // its state from the prefab.
        if (GameSetting.Instance.MobileType == 1)
        {
            skinTransform.Find("SexInput").GetComponent<UISprite>().gameObject.SetActive(true);
        }

        BoxCollider[] childList = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in childList)
        {
            UIEventListener listener = UIEventListener.Get(box.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    private void ButtonClick(GameObject click)
    {
        // This logs the literal text "click.name", not the name of the clicked object.
        Debug.Log("click.name");
        // These are separate ifs, not else-ifs, but at most one name can match, so at most one
        // branch runs per click.
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        if (click.name.Equals("BtnEditIcon"))
        {            
            SceneMgr.GetInstance().SwitchingScene(SceneType.IconScene);
            // The scene switch starts first, and the panel closes half a second later through
            // DelayClose.
            StartCoroutine(DelayClose(0.5f));            
        }
        if (click.name.Equals("BtnSave"))
        {
            ActionParam action = new ActionParam();
            nickNameTmp = nameInput.value;
            // Reading back only recognises "男" as 1. Any other popup value saves as 0, so a stored
            // sex other than 0 or 1 becomes 0 after a save.
            sexTmp = "男".Equals(sexPopup.value) ? 1 : 0;
            // The city is read from the label rather than an input, because the city panel
            // receives this label and is the only place the value is edited.
            cityTmp = cityLabel.text;
            action["NickName"] = nickNameTmp;
            action["Sex"] = sexTmp;
            action["City"] = cityTmp;
            Net.Instance.Send(1006, EditRoleResponse, action);

        }
        if (click.name.Equals("BtnEditPassword"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.EditPasswordPanel);
        }
        if (click.name.Equals("BtnCity"))
        {
            // cityLabel is passed as an argument to the city panel.
            PanelMgr.GetInstance().ShowPanel(PanelName.CityPanel, cityLabel);
        }
    }
    private void EditRoleResponse(ActionResult action)
    {
        // This reply uses the key "Result" with a capital R. A value of 1 updates the model, 2
        // means the nickname is already taken, and anything else is a generic failure that leaves
        // the model unchanged.
        int result = action.Get<int>("Result");
        if (result == 1)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("修改成功");
            UserModel model = ModelMgr.GetInstance().GetModel<UserModel>();
            model.nickName = nickNameTmp;
            model.sex = sexTmp;
            model.city = cityTmp;
        }
        else if (result == 2)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("昵称已被使用！");
        }
        else
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("修改失败，请您重试！");
        }
    }
    /// <summary>
    /// Closes the panel after a delay; BtnEditIcon starts it with 0.5 seconds.
    /// </summary>
    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
    #endregion
}

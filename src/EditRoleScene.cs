/*
 * Lets the player change nickname and sex, prefilled from the user model, and writes the change
 * back only after the server confirms it. InitData finds the input and four check-state objects,
 * picks Boy or Girl from the stored sex, and wires every BoxCollider to ButtonClick. BtnOK copies
 * the current values into the temporary fields and sends request 1006. EditRoleResponse copies
 * those same values into the model when Result is 1.
 */
using System;
using UnityEngine;


public class EditRoleScene : SceneBase
{
    /// <summary>
    /// 昵称输入框
    /// </summary>
    UIInput nameInput;

    GameObject boyNoCheck;

    GameObject boyCheck;

    GameObject girlNoCheck;

    GameObject girlCheck;

    /// <summary>
    /// 昵称暂存
    /// </summary>
    string nickNameTmp;

    /// <summary>
    /// 性别暂存
    /// </summary>
    int sexTmp;

    /// <summary>
    /// Set by Boy (1) and Girl (0) together with the check objects, which keeps it in step with
    /// what is shown.
    /// </summary>
    int sex = 1;

    public EditRoleScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.EditRoleScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/EditRole/EditRoleScene");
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

    #region Private Method

    /// <summary>
    /// 初始化
    /// </summary>
    void InitData()
    {
        nameInput = skinTransform.Find("NameInput").GetComponent<UIInput>();
        boyNoCheck = skinTransform.Find("BoyNoCheck").gameObject;
        boyCheck = skinTransform.Find("BoyCheck").gameObject;
        girlNoCheck = skinTransform.Find("GirlNoCheck").gameObject;
        girlCheck = skinTransform.Find("GirlCheck").gameObject;

        UserModel user = ModelMgr.GetInstance().GetModel<UserModel>();
        int userSex = user.sex;
        nameInput.value = user.nickName;

        // Any stored sex other than 1 shows the girl state and sets sex to 0.
        if (userSex == 1)
        {
            Boy();
        }
        else
        {
            Girl();
        }

        BoxCollider[] collider = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in collider)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// 按钮点击控制
    /// </summary>
    /// <param name="click"></param>
    void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnOK"))
        {
            string nickName = nameInput.value;
            ActionParam param = new ActionParam();

            // The response handler reads these copies rather than the input, so edits made while
            // the request is in flight do not reach the model.
            nickNameTmp = nickName;
            sexTmp = sex;

            param["NickName"] = nickName;
            param["Sex"] = sex;
            Net.Instance.Send(1006, EditRoleResponse, param);
        }

        if (click.name.Equals("BtnCancel"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MoreScene);
        }

        // BtnBoy and BtnGirl only change the on-screen choice; nothing is sent until BtnOK.
        if (click.name.Equals("BtnBoy"))
        {
            Boy();
        }
        else if (click.name.Equals("BtnGirl"))
        {
            Girl();
        }
    }

    /// <summary>
    /// Shows the checked boy object and the unchecked girl object and hides the other two; Girl
    /// does the mirror image.
    /// </summary>
    void Boy()
    {
        boyCheck.SetActive(true);
        boyNoCheck.SetActive(false);

        girlCheck.SetActive(false);
        girlNoCheck.SetActive(true);
        sex = 1;
    }

    void Girl()
    {
        girlCheck.SetActive(true);
        girlNoCheck.SetActive(false);

        boyCheck.SetActive(false);
        boyNoCheck.SetActive(true);
        sex = 0;
    }

    /// <summary>
    /// 修改昵称返回
    /// </summary>
    /// <param name="action"></param>
    private void EditRoleResponse(ActionResult action)
    {
        // Only Result 1 counts as success. Any other value leaves the model unchanged and shows a
        // retry tip.
        int result = action.Get<int>("Result");

        if (result == 1)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("修改成功");

            UserModel user = ModelMgr.GetInstance().GetModel<UserModel>();
            user.nickName = nickNameTmp;
            user.sex = sexTmp; 
        }
        else
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("修改失败，请您重试！");
        }
    }
    #endregion
}

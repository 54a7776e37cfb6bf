/*
 * Dialog for changing the account password. OnInit calls InitData, which finds the three inputs,
 * clears them and routes clicks on every child with a BoxCollider to ButtonClick; the OnClick
 * override also forwards to ButtonClick. BtnOK validates the inputs and sends request 1040 with
 * the old and new passwords. The new value waits in the password field until UpdatePasswordReturn
 * handles the reply, which either shows an error tip or stores the password and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EditPasswordPanel : PanelBase
{

    private UIInput PasswordInput;
    private UIInput PasswordInputNew;
    private UIInput PasswordInputNew2;

    private string password;

    public EditPasswordPanel() { }

    #region 生命周期
    protected override void OnInitFront()
    {
        base.OnInitFront();
        // Type, mask and show style are set in OnInitFront, before the skin path is set in
        // OnInitSkinFront.
        _type = PanelName.EditPasswordPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/EditPasswordPanel");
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
        // Find looks up direct children by exact name, so these names must match the prefab at
        // Game/Main/EditPasswordPanel.
        PasswordInput = skinTransform.Find("PasswordInput").GetComponent<UIInput>();
        PasswordInputNew = skinTransform.Find("PasswordInputNew").GetComponent<UIInput>();
        PasswordInputNew2 = skinTransform.Find("PasswordInputNew2").GetComponent<UIInput>();

        // The inputs start empty on each InitData call, so earlier entries are not shown again.
        PasswordInput.value = string.Empty;
        PasswordInputNew.value = string.Empty;
        PasswordInputNew2.value = string.Empty;


        // Assigning onClick replaces any earlier handler on each collider's object, so only
        // ButtonClick responds to clicks here.
        BoxCollider[] childList = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in childList)
        {
            UIEventListener listener = UIEventListener.Get(box.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    private void ButtonClick(GameObject click)
    {
        // Checks run in order and stop at the first failure: missing old password, then missing
        // new password, then a mismatch. Once the new password is non-empty, a mismatch also
        // catches an empty confirmation.
        if (click.name.Equals("BtnOK"))
        {
            if (PasswordInput.value == string.Empty)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入原密码！");
            }
            else if (PasswordInputNew.value == string.Empty)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入新密码！");
            }
            else if (PasswordInputNew2.value != PasswordInputNew.value)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("两次输入的密码不一致！");
            }
            else
            {
                // The new password is kept in a field so that the reply callback can store the
                // exact value that was sent.
                password = PasswordInputNew.value;
                ActionParam action = new ActionParam();
                action["Pwd"] = PasswordInput.value;
                action["NewPassword"] = password;
                try
                {
                    // The try block only catches exceptions that Send throws while sending; a
                    // failure reported in the reply reaches UpdatePasswordReturn instead.
                    Net.Instance.Send(1040, UpdatePasswordReturn, action);
                }
                catch (System.Exception ex)
                {
                    LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips(ex.Message);
                }
            }
        }
        else if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
    }

    private void UpdatePasswordReturn(ActionResult action)
    {
        // The key here is lower-case "result". Only 0 counts as a wrong old password, and any
        // other value is treated as success.
        int result = action.Get<int>("result");
        if (result == 0)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("原密码错误！");
        }
        else
        {           
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("修改成功！");
            // The stored password is replaced only after the server confirms, with the one sent.
            GameSetting.Instance.Password = password;
            Close();
        }
    }
    /// <summary>
    /// Coroutine that closes the panel after the given number of seconds; it has to be started with
    /// StartCoroutine.
    /// </summary>
    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
    #endregion
}

/*
 * Modal panel for redeeming a code, opened with a BlackAlpha mask and the CenterScaleBigNomal show
 * style. When BtnActivate is pressed it reads the code from SNCodeInput and sends it with request
 * 2000. NewPackResponse shows the server's desc as a tip, and BtnCancel closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.VO;
using UnityEngine;


public class NewPackPanel : PanelBase
{
    public NewPackPanel()
    {
    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.NewPackPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Exchange/NewPackPanel");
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
        // InitData wires every BoxCollider under the skin to ButtonClick, so skinTransform must
        // exist once base.OnInit returns.
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    #region Private Method

    /// <summary>
    /// 加载数据
    /// </summary>
    /// <param name="sceneArgs"></param>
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
    /// 按钮点击
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        else if (click.name.Equals("BtnActivate"))
        {
            NewPackRequest();
        }
    }

    private void NewPackRequest()
    {
        // The input is looked up on each press rather than cached, so the current text is read
        // every time.
        UIInput input = skinTransform.Find("SNCodeInput").GetComponent<UIInput>();
        string code = input.value;

        // Null or empty codes stop here with a tip. A code made only of spaces is sent as it is.
        if (string.IsNullOrEmpty(code))
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请您输入兑换码");
            return;
        }

        ActionParam param = new ActionParam();
        param["codes"] = code;

        Net.Instance.Send(2000, NewPackResponse, param);
    }

    private void TestAction(ActionResult action)
    {
    }

    private void NewPackResponse(ActionResult action)
    {
        if (action == null)
        { //踢账号下线则response会返回null
            return;
        }
        string desc = action.Get<string>("desc");

        // The panel stays open after the reply, whether or not the code was accepted.
        LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips(desc);        
    }

    private IEnumerator DelayClose(float time)
    {
        // WaitForSeconds counts scaled time, so this wait stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(time);
        Close();
    }

    #endregion
}

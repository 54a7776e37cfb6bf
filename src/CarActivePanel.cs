/*
 * Lets the player enter an activation code for one car. The opener passes the car item ID plus
 * three buttons and a description label from its own UI. Pressing BtnActivate sends the ID and
 * code as request 7004, and CarActiveResponse handles the reply. On success it flips the opener's
 * buttons, records the activation in CarBarnMgr and the shop item model, and closes after one
 * second; failure codes only show a tip.
 */
using UnityEngine;
using System;
using GameRanking.Pack;
using System.Collections;
using System.Collections.Generic;

public class CarActivePanel : PanelBase
{
	public CarActivePanel() { }
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.CarActivePanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }
    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/CarBarn/CarActivePanel");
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

    /// <summary>
    /// Set from the opener's arguments; the three buttons and the label belong to the opener's UI
    /// and are changed only on a successful activation.
    /// </summary>
    private int carItemID;
    private GameObject BtnHide;
    private GameObject BtnShow;
    private GameObject BtnStrong;
    private UILabel carDesc;
    public override void OnInit(params System.Object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    private void InitData(params System.Object[] sceneArgs)
    {
        // Arguments are read in order and any failed cast or missing index is swallowed: with only
        // two arguments, carItemID and BtnHide are set while BtnShow, BtnStrong and carDesc stay
        // null, which the null checks in CarActiveResponse tolerate.
        try {
            carItemID = (int)sceneArgs[0];
            BtnHide = (GameObject)sceneArgs[1];
            BtnShow = (GameObject)sceneArgs[2];
            BtnStrong = (GameObject)sceneArgs[3];
            carDesc = (UILabel)sceneArgs[4];
        }catch(Exception){}
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (Collider collider in colliders)
        {
            UIEventListener listener = UIEventListener.Get(collider.gameObject);
            listener.onClick = ButtonClick;
        }

    }

    void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        else if (click.name.Equals("BtnActivate"))
        {//发送请求
            CarActiveRequest();
        }
    }

    private void CarActiveRequest()
    {
        // An empty code shows a tip and sends nothing.
        UIInput SNCodeInput = skinTransform.Find("SNCodeInput").GetComponent<UIInput>();
        string SNCode = SNCodeInput.value;
        if(string.IsNullOrEmpty(SNCode)){
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请您输入激活码");
            return;
        }
        ActionParam action = new ActionParam();
        action["itemID"] = carItemID;
        action["SNCode"] = SNCode;
        Net.Instance.Send(7004, CarActiveResponse, action, true, false);
    }

    //汽车激活请求返回处理
    private void CarActiveResponse(ActionResult action)
    {
        // A null reply changes nothing and leaves the panel open.
        if (action == null)
        {
            return;
        }
        int result = action.Get<int>("Result");
        // Result 1 is success; 2 to 6 each show their own tip; any other code shows nothing and
        // leaves the panel open.
        if (result == 1)
        {
            if(BtnHide!=null){
                BtnHide.SetActive(false);
            }
            if (BtnShow != null)
            {
                BtnShow.SetActive(true);
            }
            if (BtnStrong != null)
            {
                BtnStrong.SetActive(true);
            }
            if (carDesc != null) { 
                carDesc.width = 240; 
            }
            //修改数据并发出消息通知
            CarBarnMgr.GetInstance().doActive(carItemID);
            ModelMgr.GetInstance().GetModel<ShopItemListModel>().UpdateCarActive(carItemID);
            //提示
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("恭喜您，激活成功！");
            // Closes one second later rather than at once, keeping the panel open while the
            // success tip shows.
            StartCoroutine(DelayClose(1f));
        }else{
            if (result == 2)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请您输入正确的激活码");
            }
            if (result == 3)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("激活码已被使用");
            }
            if (result == 4)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("您已经拥有该类型汽车");
            }
            if (result == 5)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("网络连接错误");
            }
            if (result == 6)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("不是该车的激活码");
            }
        }
    }

    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }

}

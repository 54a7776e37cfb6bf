/*
 * Runs the upgrade screen for the current car's three upgradable attributes, shown as UltTime,
 * UltSpeed and RasieTotal. OnInit calls InitData, which caches the labels, subscribes to UserModel
 * gold changes and sends request 7050 for the car's upgrade details. CarStrongDetailResponse then
 * reveals the panel and fills each attribute either with its current and next level, price and
 * enabled button, or with its max-level view. A button click disables that button's collider and
 * sends request 7051. Its reply either reloads the details after a delay, re-enables the buttons,
 * or reloads at once. OnDestroyFront removes the gold subscription that InitData added.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.VO;

/// <summary>
/// A SceneBase subclass whose lifecycle overrides run in the base class's order; its state lives in
/// the cached labels, the UserModel reference and the current CarEntity.
/// </summary>
public class StrongScene : SceneBase
{
    #region 成员变量
    /// <summary>
    /// 加载提示
    /// </summary>
    private UILabel TipLabel;

    /// <summary>
    /// 车的头像
    /// </summary>
    private UISprite carIconImg;

    /// <summary>
    /// 金币数量
    /// </summary>
    private UILabel Gold;

    /// <summary>
    /// 用户数据
    /// </summary>
    private UserModel userModel;

    /// <summary>
    /// 车辆数据
    /// </summary>
    private CarEntity carEntity;

    /// <summary>
    /// UI
    /// </summary>
    //时间
    private UILabel UltTimeLV;
    private UILabel UltTime;
    private UILabel UltTimeLVMax;
    private UILabel UltTimeMax;

    private UILabel NextUltTimeLV;
    private UILabel NextUltTime;
    private UILabel NextUltTimePrice;
    //速度
    private UILabel UltSpeedLV;
    private UILabel UltSpeed;
    private UILabel UltSpeedLVMax;
    private UILabel UltSpeedMax;

    private UILabel NextUltSpeedLV;
    private UILabel NextUltSpeed;
    private UILabel NextUltSpeedPrice;
    //总里程
    private UILabel RasieTotalLV;
    private UILabel RasieTotal;
    private UILabel RasieTotalLVMax;
    private UILabel RasieTotalMax;

    private UILabel NextRasieTotalLV;
    private UILabel NextRasieTotal;
    private UILabel NextRasieTotalPrice;

    #endregion

    //缓存类库
    static Dictionary<string, int> dz;

    #region 皮肤初始化
    protected override void OnInitFront()
    {
        base.OnInitFront();
        // Identifies this scene to the scene system; the close button switches away to
        // SceneType.CarBarnScene.
        _type = SceneType.StrongScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        // All Find paths in InitData and the response handlers are relative to skinTransform and
        // must match this skin's hierarchy, or Find returns null and the chained GetComponent call
        // throws.
        SetMainSkinPath("Game/Strong/StrongScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
    }
    #endregion

    #region 销毁处理
    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        // userModel is set only once InitData has run, so the check lets the scene be destroyed
        // before init; unsubscribing stops gold events from reaching labels of a destroyed scene.
        if (userModel != null)
        {
            userModel.ValueUpdateEvent -= OnValueUpdateEventArgs;
            userModel = null;
        }
        base.OnDestroyFront();
    }
    #endregion

    #region 按钮事件分发
    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        // Sends base-handled clicks to the same name-based dispatcher that InitData attaches to
        // the colliders.
        ButtonClick(target);
    }
    #endregion

    #region 初始化UI和数据
    //初始化数据
    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="sceneArgs"></param>
    private void InitData(params object[] sceneArgs)
    {
        // The current car must be non-null: its id is used in the sprite name and in both server
        // requests.
        carEntity = CarBarnMgr.GetInstance().currentCarEntity();
        carEntity.carGameObject = null;

        // The stats panel stays hidden, with TipLabel showing, until a non-null detail response
        // arrives.
        skinTransform.Find("Panel").gameObject.SetActive(false);

        //UI主题
        TipLabel = skinTransform.Find("PanelContainer/TipsLabel").GetComponent<UILabel>();
        TipLabel.gameObject.SetActive(true);

        //Gold
        Gold = skinTransform.Find("Panel/TotalPanel/Gold").GetComponent<UILabel>();
        Gold = skinTransform.Find("Panel/TotalPanel/Gold").GetComponent<UILabel>();

        //CarImg
        carIconImg = skinTransform.Find("Panel/CarImg").GetComponent<UISprite>();
        // The sprite name is the car id plus "CM", so car id 3 uses sprite "3CM".
        carIconImg.spriteName = carEntity.id + "CM";

        //Model的ValueUpdate
        UserModel userM = ModelMgr.GetInstance().GetModel<UserModel>();
        // The field keeps this reference so OnDestroyFront can remove the same handler.
        userM.ValueUpdateEvent += OnValueUpdateEventArgs;
        userModel = userM;
        Gold.text = userM.gold.ToString();

        //添加监听
        BoxCollider[] btns = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider btn in btns)
        {
            UIEventListener listener = UIEventListener.Get(btn.gameObject);
            listener.onClick = ButtonClick;
        }

        // Each attribute has a normal row (current level and value, next level and value, price)
        // and a max row (level and value). The detail response shows one row and hides the other.
        UltTimeLV = skinTransform.Find("Panel/UltTime/UltTime/UltTimeLV").GetComponent<UILabel>();
        UltTime = skinTransform.Find("Panel/UltTime/UltTime/UltTime").GetComponent<UILabel>();

        UltTimeLVMax = skinTransform.Find("Panel/UltTime/UltTimeMax/UltTimeLVMax").GetComponent<UILabel>();
        UltTimeMax = skinTransform.Find("Panel/UltTime/UltTimeMax/UltTimeMax").GetComponent<UILabel>();

        NextUltTimeLV = skinTransform.Find("Panel/UltTime/UltTime/NextUltTimeLV").GetComponent<UILabel>();
        NextUltTime = skinTransform.Find("Panel/UltTime/UltTime/NextUltTime").GetComponent<UILabel>();
        NextUltTimePrice = skinTransform.Find("Panel/UltTime/UltTime/NextUltTimePrice").GetComponent<UILabel>();

        //速度
        UltSpeedLV = skinTransform.Find("Panel/UltSpeed/UltSpeed/UltSpeedLV").GetComponent<UILabel>();
        UltSpeed = skinTransform.Find("Panel/UltSpeed/UltSpeed/UltSpeed").GetComponent<UILabel>();

        UltSpeedLVMax = skinTransform.Find("Panel/UltSpeed/UltSpeedMax/UltSpeedLVMax").GetComponent<UILabel>();
        UltSpeedMax = skinTransform.Find("Panel/UltSpeed/UltSpeedMax/UltSpeedMax").GetComponent<UILabel>();

        NextUltSpeedLV = skinTransform.Find("Panel/UltSpeed/UltSpeed/NextUltSpeedLV").GetComponent<UILabel>();
        NextUltSpeed = skinTransform.Find("Panel/UltSpeed/UltSpeed/NextUltSpeed").GetComponent<UILabel>();
        NextUltSpeedPrice = skinTransform.Find("Panel/UltSpeed/UltSpeed/NextUltSpeedPrice").GetComponent<UILabel>();

        //里程
        RasieTotalLV = skinTransform.Find("Panel/RasieTotal/RasieTotal/RasieTotalLV").GetComponent<UILabel>();
        RasieTotal = skinTransform.Find("Panel/RasieTotal/RasieTotal/RasieTotal").GetComponent<UILabel>();

        RasieTotalLVMax = skinTransform.Find("Panel/RasieTotal/RasieTotalMax/RasieTotalLVMax").GetComponent<UILabel>();
        RasieTotalMax = skinTransform.Find("Panel/RasieTotal/RasieTotalMax/RasieTotalMax").GetComponent<UILabel>();

        NextRasieTotalLV = skinTransform.Find("Panel/RasieTotal/RasieTotal/NextRasieTotalLV").GetComponent<UILabel>();
        NextRasieTotal = skinTransform.Find("Panel/RasieTotal/RasieTotal/NextRasieTotal").GetComponent<UILabel>();
        NextRasieTotalPrice = skinTransform.Find("Panel/RasieTotal/RasieTotal/NextRasieTotalPrice").GetComponent<UILabel>();

        // Sent last, because its response writes into every label looked up above.
        CarStrongDetailRequest();
    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// 按钮响应函数
    /// </summary>
    /// <param name="click">点击的按钮</param>
    private void ButtonClick(GameObject click)
    {
        // Dispatch goes by GameObject name, so renaming a button in the skin silently disconnects
        // it.
        if (click.name.Equals("BtnClose"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene);
        }
        else if (click.name.Equals("BtnStrongUltTime"))
        {
            // Disabling the collider blocks repeat taps while the request is in flight. The detail
            // response re-enables it below max level, and a result of 2 re-enables it directly.
            skinTransform.Find("Panel/UltTime/UltTime/BtnStrongUltTime").GetComponent<BoxCollider>().enabled = false;
            // strongType follows the button order: 1 for UltTime, 2 for UltSpeed, 3 for
            // RasieTotal.
            DoCarStrongRequest(1);
        }
        else if (click.name.Equals("BtnStrongUltSpeed"))
        {
            skinTransform.Find("Panel/UltSpeed/UltSpeed/BtnStrongUltSpeed").GetComponent<BoxCollider>().enabled = false;
            DoCarStrongRequest(2);
        }
        else if (click.name.Equals("BtnStrongRasieTotal"))
        {
            skinTransform.Find("Panel/RasieTotal/RasieTotal/BtnStrongRasieTotal").GetComponent<BoxCollider>().enabled = false;
            DoCarStrongRequest(3);
        }
    }
    #endregion
    #region 升级相关
    /// <summary>
    /// 强化请求
    /// </summary>
    private void DoCarStrongRequest(int strongType)
    {
        // Request 7051 carries the car id and the attribute code, and its reply goes to
        // DoCarStrongResponse.
        ActionParam data = new ActionParam();
        data["carItemID"] = carEntity.id;
        data["strongType"] = strongType;
        Net.Instance.Send<ActionResult>
                (7051, DoCarStrongResponse, data);
    }

    /// <summary>
    /// 强化响应
    /// </summary>
    /// <param name="action"></param>
    private void DoCarStrongResponse(ActionResult action)
    {
        // On a null reply nothing runs, so the pressed button stays disabled until details are
        // reloaded.
        if (action != null)
        {
            int result = action.Get<int>("Result");
            // Any other Result reloads the details, which enable the buttons below the top level.
            if (result == 1)
            {
                // Waits one second before reloading the details.
                StartCoroutine(DelayCarStrongDetailRequest());
                // The reply carries only Result: 1008 reloads UserModel, whose gold change updates the labels.
                Net.Instance.Send(1008, null, null, true, false);
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("升级成功！");
            }
            else if (result == 2)
            {
                //重新启用按钮
                skinTransform.Find("Panel/UltTime/UltTime/BtnStrongUltTime").GetComponent<BoxCollider>().enabled = true;
                skinTransform.Find("Panel/UltSpeed/UltSpeed/BtnStrongUltSpeed").GetComponent<BoxCollider>().enabled = true;
                skinTransform.Find("Panel/RasieTotal/RasieTotal/BtnStrongRasieTotal").GetComponent<BoxCollider>().enabled = true;
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("钻石不足，升级失败！");
            }
            else
            {
                CarStrongDetailRequest();
            }
        }
    }
    #endregion
    #region 车辆详情
    /// <summary>
    /// 请求车辆强化详情
    /// </summary>
    private void CarStrongDetailRequest()
    { 
        // Request 7050 asks only for the car id's details. Its reply refills the whole panel and
        // re-enables the buttons of attributes below max level.
        ActionParam data = new ActionParam();
        data["carItemID"] = carEntity.id;
        Net.Instance.Send<ActionResult>
                (7050, CarStrongDetailResponse, data);
    }

    /// <summary>
    /// Runs through StartCoroutine, so it stops if this scene's object is destroyed or deactivated
    /// first.
    /// </summary>
    private IEnumerator DelayCarStrongDetailRequest()
    {
        yield return new WaitForSeconds(1f);
        CarStrongDetailRequest();
    }

    /// <summary>
    /// 响应车辆强化详情
    /// </summary>
    /// <param name="action"></param>
    private void CarStrongDetailResponse(ActionResult action)
    {
        // On a null reply the panel stays hidden and the tip turns into a retry message.
        if (action == null)
        {
            TipLabel.text = "网络连接失败，请重试！";
        }
        else
        {
            skinTransform.Find("Panel").gameObject.SetActive(true);
            TipLabel.gameObject.SetActive(false);
            // This value must be present in a non-null reply; every branch below reads its fields.
            CarStrongVO carStrongVO = action.Get<CarStrongVO>("CarStrongVO");
            // A next level of 0 marks the attribute as maxed. For example, NextUltTimeLv 0 with
            // UltTimeLv 10 shows only the max row, with level 10.
            if (carStrongVO.NextUltTimeLv != 0)
            {
                skinTransform.Find("Panel/UltTime/UltTime").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltTime/Desc").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltTime/UltTimeMax").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltTime/MaxDesc").gameObject.SetActive(false);
                UltTimeLV.text = carStrongVO.UltTimeLv.ToString();
                // The current time is cut to one decimal by ChangeDataToD, while the next time is
                // rounded. UltTime 2.56 shows "2.5s", but NextUltTime 2.56 would show "2.6s".
                UltTime.text = ChangeDataToD(carStrongVO.UltTime.ToString()) + "s";
                NextUltTimeLV.text = carStrongVO.NextUltTimeLv.ToString();
                NextUltTime.text = Math.Round(carStrongVO.NextUltTime, 1) + "s";
                NextUltTimePrice.text = carStrongVO.NextUltTimePrice.ToString();
                // Re-enables the button that was disabled on click, now that fresh data and a
                // price are shown.
                skinTransform.Find("Panel/UltTime/UltTime/BtnStrongUltTime").GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                skinTransform.Find("Panel/UltTime/UltTime").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltTime/Desc").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltTime/UltTimeMax").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltTime/MaxDesc").gameObject.SetActive(true);
                UltTimeLVMax.text = carStrongVO.UltTimeLv.ToString();
                UltTimeMax.text = ChangeDataToD(carStrongVO.UltTime.ToString()) + "s";
            }

            if (carStrongVO.NextUltSpeedLv != 0)
            {
                skinTransform.Find("Panel/UltSpeed/UltSpeed").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltSpeed/Desc").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltSpeed/UltSpeedMax").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltSpeed/MaxDesc").gameObject.SetActive(false);
                UltSpeedLV.text = carStrongVO.UltSpeedLv.ToString();
                // Math.Round with 0 digits uses round-half-to-even, so 12.5 shows as "12m/s" and
                // 13.5 as "14m/s".
                UltSpeed.text = Math.Round(carStrongVO.UltSpeed, 0) + "m/s";
                NextUltSpeedLV.text = carStrongVO.NextUltSpeedLv.ToString();
                NextUltSpeed.text = Math.Round(carStrongVO.NextUltSpeed, 0) + "m/s";
                NextUltSpeedPrice.text = carStrongVO.NextUltSpeedPrice.ToString();
                skinTransform.Find("Panel/UltSpeed/UltSpeed/BtnStrongUltSpeed").GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                skinTransform.Find("Panel/UltSpeed/UltSpeed").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltSpeed/Desc").gameObject.SetActive(false);
                skinTransform.Find("Panel/UltSpeed/UltSpeedMax").gameObject.SetActive(true);
                skinTransform.Find("Panel/UltSpeed/MaxDesc").gameObject.SetActive(true);
                UltSpeedLVMax.text = carStrongVO.UltSpeedLv.ToString();
                UltSpeedMax.text = Math.Round(carStrongVO.UltSpeed, 0) + "m/s";

            }

            if (carStrongVO.NextRasieTotalLv != 0)
            {
                skinTransform.Find("Panel/RasieTotal/RasieTotal").gameObject.SetActive(true);
                skinTransform.Find("Panel/RasieTotal/Desc").gameObject.SetActive(true);
                skinTransform.Find("Panel/RasieTotal/RasieTotalMax").gameObject.SetActive(false);
                skinTransform.Find("Panel/RasieTotal/MaxDesc").gameObject.SetActive(false);
                RasieTotalLV.text = carStrongVO.RasieTotalLv.ToString();
                // RasieTotal is a fraction shown as a whole percentage: 0.257 becomes 25.7, which
                // rounds to "26%".
                RasieTotal.text = Math.Round(carStrongVO.RasieTotal * 100, 0) + "%";
                NextRasieTotalLV.text = carStrongVO.NextRasieTotalLv.ToString();
                NextRasieTotal.text = Math.Round(carStrongVO.NextRasieTotal * 100, 0) + "%";
                NextRasieTotalPrice.text = carStrongVO.NextRasieTotalPrice.ToString();
                skinTransform.Find("Panel/RasieTotal/RasieTotal/BtnStrongRasieTotal").GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                Debug.Log(carStrongVO.RasieTotal);
                skinTransform.Find("Panel/RasieTotal/RasieTotal").gameObject.SetActive(false);
                skinTransform.Find("Panel/RasieTotal/Desc").gameObject.SetActive(false);
                skinTransform.Find("Panel/RasieTotal/RasieTotalMax").gameObject.SetActive(true);
                skinTransform.Find("Panel/RasieTotal/MaxDesc").gameObject.SetActive(true);
                RasieTotalLVMax.text = carStrongVO.RasieTotalLv.ToString();
                RasieTotalMax.text = Math.Round(carStrongVO.RasieTotal * 100, 0) + "%";
            }
        }
    }
    #endregion
   
    /// <summary>
    /// Only the UserModel.GOLD key updates the UI; any other key falls through the switch
    /// unchanged.
    /// </summary>
    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        switch (v.key)
        {
            case UserModel.GOLD:
                Gold.text = v.newValue.ToString();
                break;
        }
    }
    //截取小数点后一位
    private string ChangeDataToD(string strData)
    {
        // Truncates rather than rounds. "3.14159" has its dot at index 1, so Substring(0, 3) gives
        // "3.1". A string with no "." comes back whole, which includes a culture that writes a
        // comma as the decimal separator.
        int dot = strData.IndexOf(".");
        if (dot < 0)
        {
            return strData;
        }
        return strData.Substring(0, dot + 2);
    }
    /// <summary>
    /// Thin wrapper over SetActive(false).
    /// </summary>
    private void HideGameObject(GameObject c)
    {
        c.SetActive(false);
    }
    /// <summary>
    /// Thin wrapper over SetActive(true).
    /// </summary>
    private void ShowGameObject(GameObject c)
    {
        c.SetActive(true);
    }

}

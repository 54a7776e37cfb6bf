/*
 * Shows the Gold, ActiveCar, Score and Sign task rows and lets the player claim the next level of
 * each. OnInit finds the row widgets under the skin, routes every collider click to ButtonClick
 * and asks the server for task details with action 8100. TaskDetailResponse then fills labels,
 * sliders, honor sprites and button states from the returned UserTaskVO. A claim button disables
 * its own collider and sends action 8101 with a task type from 1 to 4. TaskLvRaiseResponse reloads
 * the details, one second later on success or at once otherwise, and that reload re-applies each
 * button's state through SetBtnValue.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Server.Game.VO;
using System.Collections.Generic;
using System;

public class TaskScene : SceneBase
{

    private UISprite carIconImg;
    private UILabel Gold;
    private UserModel userModel;
    private UserTaskVO userTaskVO;

    #region UI变量
    private UILabel GoldDesc;
    private UILabel GoldRateDesc;
    private UISlider GoldRate;
    private UILabel GoldAward;
    private UISprite GoldHonor;
    private UISprite BtnGold;


    private UILabel ActiveCarDesc;
    private UILabel ActiveCarRateDesc;
    private UISlider ActiveCarRate;
    private UILabel ActiveCarAward;
    private UISprite ActiveCarHonor;
    private UISprite BtnActiveCar;

    private UILabel ScoreDesc;
    private UILabel ScoreRateDesc;
    private UISlider ScoreRate;
    private UILabel ScoreAward;
    private UISprite ScoreHonor;
    private UISprite BtnScore;

    private UILabel SignDesc;
    private UILabel SignRateDesc;
    private UISlider SignRate;
    private UILabel SignAward;
    private UISprite SignHonor;
    private UISprite BtnSign;
    #endregion




    #region 重写SceneBase方法
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.TaskScene;

    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Task/TaskScene");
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
        // Unsubscribing before the base teardown keeps the model from calling
        // OnValueUpdateEventArgs on a destroyed scene. The null check makes a repeated call, or a
        // scene whose model was never set, do nothing.
        if (userModel != null)
        {
            userModel.ValueUpdateEvent -= new EventHandler<ValueUpdateEventArgs>(OnValueUpdateEventArgs);
            userModel = null;
        }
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
        // Each path is relative to the loaded skin. Transform.Find returns null for a missing
        // child, so a renamed node makes GetComponent throw a NullReferenceException here.
        GoldDesc = skinTransform.Find("Panel/Gold/GoldDesc").GetComponent<UILabel>();
        GoldRateDesc = skinTransform.Find("Panel/Gold/GoldRateDesc").GetComponent<UILabel>();
        GoldRate = skinTransform.Find("Panel/Gold/GoldRate").GetComponent<UISlider>();
        GoldAward = skinTransform.Find("Panel/Gold/GoldAward").GetComponent<UILabel>();
        GoldHonor = skinTransform.Find("Panel/Gold/GoldHonor").GetComponent<UISprite>();
        BtnGold = skinTransform.Find("Panel/Gold/BtnGold").GetComponent<UISprite>();


        ActiveCarDesc = skinTransform.Find("Panel/ActiveCar/ActiveCarDesc").GetComponent<UILabel>();
        ActiveCarRateDesc = skinTransform.Find("Panel/ActiveCar/ActiveCarRateDesc").GetComponent<UILabel>();
        ActiveCarRate = skinTransform.Find("Panel/ActiveCar/ActiveCarRate").GetComponent<UISlider>();
        ActiveCarAward = skinTransform.Find("Panel/ActiveCar/ActiveCarGoldAward").GetComponent<UILabel>();
        ActiveCarHonor = skinTransform.Find("Panel/ActiveCar/ActiveCarHonor").GetComponent<UISprite>();
        BtnActiveCar = skinTransform.Find("Panel/ActiveCar/BtnActiveCar").GetComponent<UISprite>();

        ScoreDesc = skinTransform.Find("Panel/Score/ScoreDesc").GetComponent<UILabel>();
        ScoreRateDesc = skinTransform.Find("Panel/Score/ScoreRateDesc").GetComponent<UILabel>();
        ScoreRate = skinTransform.Find("Panel/Score/ScoreRate").GetComponent<UISlider>();
        ScoreAward = skinTransform.Find("Panel/Score/ScoreGoldAward").GetComponent<UILabel>();
        ScoreHonor = skinTransform.Find("Panel/Score/ScoreHonor").GetComponent<UISprite>();
        BtnScore = skinTransform.Find("Panel/Score/BtnScore").GetComponent<UISprite>();

        SignDesc = skinTransform.Find("Panel/Sign/SignDesc").GetComponent<UILabel>();
        SignRateDesc = skinTransform.Find("Panel/Sign/SignRateDesc").GetComponent<UILabel>();
        SignRate = skinTransform.Find("Panel/Sign/SignRate").GetComponent<UISlider>();
        SignAward = skinTransform.Find("Panel/Sign/SignGoldAward").GetComponent<UILabel>();
        SignHonor = skinTransform.Find("Panel/Sign/SignHonor").GetComponent<UISprite>();
        BtnSign = skinTransform.Find("Panel/Sign/BtnSign").GetComponent<UISprite>();

        // Every BoxCollider under the skin gets ButtonClick as its click handler, not only the
        // four claim buttons. Colliders whose names match no branch there are ignored.
        BoxCollider[] btns = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in btns)
        {
            UIEventListener listener = UIEventListener.Get(b.gameObject);
            listener.onClick = ButtonClick;
        }

        // The request is sent after every widget field is assigned, so TaskDetailResponse always
        // has its targets.
        TaskDetailRequest();
    }

    /// <summary>
    /// 按钮点击事件监听
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        // Dispatch is by GameObject name, so renaming a button node in the skin detaches it from
        // its action.
        if (click.name.Equals("BtnClose"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        else if (click.name.Equals("BtnGold"))
        {
            (skinTransform.Find("Panel/Gold/BtnGold").GetComponent<BoxCollider>()).enabled = false;
            // Disabling the collider first stops repeated taps from sending several claims. The
            // button is enabled again only when a later detail response passes status 1 to
            // SetBtnValue. Task types 1 to 4 map to the Gold, ActiveCar, Score and Sign rows.
            TaskLvRaiseRequest(1);
        }
        else if (click.name.Equals("BtnActiveCar"))
        {
            (skinTransform.Find("Panel/ActiveCar/BtnActiveCar").GetComponent<BoxCollider>()).enabled = false;
            TaskLvRaiseRequest(2);
        }
        else if (click.name.Equals("BtnScore"))
        {
            (skinTransform.Find("Panel/Score/BtnScore").GetComponent<BoxCollider>()).enabled = false;
            TaskLvRaiseRequest(3);
        }
        else if (click.name.Equals("BtnSign"))
        {
            (skinTransform.Find("Panel/Sign/BtnSign").GetComponent<BoxCollider>()).enabled = false;
            TaskLvRaiseRequest(4);
        }

    }
    #endregion

    #region 协议相关
    /// <summary>
    /// 获取任务详细信息
    /// </summary>
    private void TaskDetailRequest()
    {
        ActionParam param = new ActionParam();
        Net.Instance.Send(8100, TaskDetailResponse, param, true, false);
    }

    /// <summary>
    /// Used after a successful claim, so the follow-up detail request goes out one second later
    /// instead of at once.
    /// </summary>
    IEnumerator DelayTaskDetailRequest()
    {
        yield return new WaitForSeconds(1f);
        TaskDetailRequest();
    }

    /// <summary>
    /// 接受任务详细信息
    /// </summary>
    /// <param name="action"></param>
    private void TaskDetailResponse(ActionResult action)
    {
        // A null result leaves every widget as it was, including any claim button that a click
        // disabled.
        if (action == null)
        {
            return;
        }

        // The response must carry a UserTaskVO under this key. The four blocks below read the same
        // kinds of fields for each row.
        userTaskVO = action.Get<UserTaskVO>("UserTaskVO");
        GoldDesc.text = userTaskVO.NGoldDesc;
        GoldAward.text = "" + userTaskVO.NGoldAward;
        GoldRateDesc.text = userTaskVO.GoldRate;
        // The honor sprite is chosen by level; for example, a GoldLv of 3 selects the sprite named
        // AWARD3.
        GoldHonor.spriteName = "AWARD" + userTaskVO.GoldLv;
        // The rate is a progress string such as 3/10. It is shown as text and also turned into a
        // slider fraction.
        SetSliderValue(GoldRate, userTaskVO.GoldRate);
        SetBtnValue(BtnGold, userTaskVO.GoldLvStatus);

        // Status 2 hides the description group and the award label. Nothing in this class shows
        // them again, so they stay hidden while the scene lives, even if a later response reports
        // another status.
        if (userTaskVO.GoldLvStatus == 2)
        {
            skinTransform.Find("Panel/Gold/Desc/Dim").GetComponent<UISprite>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Gold/Desc/Desc").GetComponent<UILabel>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Gold/Desc/Desc2").GetComponent<UILabel>().gameObject.SetActive(false);
            GoldAward.gameObject.SetActive(false);
        }


        // The ActiveCar, Score and Sign rows repeat the Gold steps with their own fields and
        // nodes.
        ActiveCarDesc.text =userTaskVO.NActiveCarDesc;
        ActiveCarAward.text = "" + userTaskVO.NActiveCarGoldAward;

        ActiveCarRateDesc.text = userTaskVO.ActiveCarRate;
        ActiveCarHonor.spriteName = "AWARD" + userTaskVO.ActiveCarLv;
        SetSliderValue(ActiveCarRate, userTaskVO.ActiveCarRate);
        SetBtnValue(BtnActiveCar, userTaskVO.ActiveCarLvStatus);

        if (userTaskVO.ActiveCarLvStatus == 2)
        {
            skinTransform.Find("Panel/ActiveCar/Desc/Dim").GetComponent<UISprite>().gameObject.SetActive(false);
            skinTransform.Find("Panel/ActiveCar/Desc/Desc").GetComponent<UILabel>().gameObject.SetActive(false);
            skinTransform.Find("Panel/ActiveCar/Desc/Desc2").GetComponent<UILabel>().gameObject.SetActive(false);
            ActiveCarAward.gameObject.SetActive(false);
        }


        ScoreDesc.text = userTaskVO.NScoreDesc;
        ScoreAward.text = "" + userTaskVO.NScoreGoldAward;

        ScoreRateDesc.text = userTaskVO.ScoreRate;
        ScoreHonor.spriteName = "AWARD" + userTaskVO.ScoreLv;
        SetSliderValue(ScoreRate, userTaskVO.ScoreRate);
        SetBtnValue(BtnScore, userTaskVO.ScoreLvStatus);

        if (userTaskVO.ScoreLvStatus == 2)
        {
            skinTransform.Find("Panel/Score/Desc/Dim").GetComponent<UISprite>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Score/Desc/Desc").GetComponent<UILabel>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Score/Desc/Desc2").GetComponent<UILabel>().gameObject.SetActive(false);
            ScoreAward.gameObject.SetActive(false);
        }


        SignDesc.text = userTaskVO.NSignDesc;
        SignAward.text = "" + userTaskVO.NSignGoldAward;

        SignRateDesc.text = userTaskVO.SignRate;
        SignHonor.spriteName = "AWARD" + userTaskVO.SignLv;
        SetSliderValue(SignRate, userTaskVO.SignRate);
        SetBtnValue(BtnSign, userTaskVO.SignLvStatus);

        if (userTaskVO.SignLvStatus == 2)
        {
            skinTransform.Find("Panel/Sign/Desc/Dim").GetComponent<UISprite>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Sign/Desc/Desc").GetComponent<UILabel>().gameObject.SetActive(false);
            skinTransform.Find("Panel/Sign/Desc/Desc2").GetComponent<UILabel>().gameObject.SetActive(false);
            SignAward.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 发送领取请求
    /// </summary>
    private void TaskLvRaiseRequest(int taskType)
    {
        ActionParam param = new ActionParam();
        // taskType is the only parameter of action 8101 and selects the row whose level is raised.
        param["taskType"] = taskType;
        Net.Instance.Send(8101, TaskLvRaiseResponse, param, true, false);
    }

    /// <summary>
    /// 领取结果
    /// </summary>
    /// <param name="action"></param>
    private void TaskLvRaiseResponse(ActionResult action)
    {
        if (action != null)
        {
            // Result 1 is success and 2 is a refusal. Any other value shows no tip but still
            // triggers the immediate reload below.
            int result = action.Get<int>("Result");
            if (result == 1)
            {
                // The coroutine runs on this scene's own component, so it stops if the scene
                // object is destroyed within that second.
                StartCoroutine(DelayTaskDetailRequest());
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("领取成功！");
            }
            else if (result == 2)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("领取失败！");
            }
            // A refused claim reloads the tasks, which enables its button again.
            if (result != 1) TaskDetailRequest();
        }

    }
    #endregion


    #region 公共方法

    /// <summary>
    /// 设置按钮的样式
    /// </summary>
    private void SetBtnValue(UISprite btn,int status)
    {
        // Statuses 0 and 2 leave the button disabled, each with its own sprite, while status 1
        // enables it for claiming. Any other value leaves both the sprite and the collider
        // untouched.
        if (status == 0)
        {
            btn.spriteName = "NN12_6";
            btn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
        if (status == 1)
        {
            btn.spriteName = "NN12_5";
            btn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        if (status == 2)
        {
            Debug.Log("最高荣耀");
            btn.spriteName = "NN12_7";
            btn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// 设置滑动条显示值
    /// </summary>
    /// <param name="rate">进度值</param>
    private void SetSliderValue(UISlider s, string rate)
    {
        // A null rate, or one that does not split into exactly two parts, empties the slider.
        if (rate == null)
        {
            s.value = 0;
            return;
        }
        string[] line = rate.Split('/');
        if (line.Length != 2)
        {
            s.value = 0;
            return;
        }
        // For 3/10 this gives 3 / 10 = 0.3. float.Parse throws a FormatException if either part is
        // not a number, as in a/b.
        float process = float.Parse(line[0]);
        float total = float.Parse(line[1]);
        s.value = process / total;
    }

    /// <summary>
    /// A gold update writes the new value into the Gold label; all other keys are ignored.
    /// </summary>
    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        switch (v.key)
        {
            case "gold":
                Gold.text = v.newValue.ToString();
                break;
            default:
                break;
        }
    }

    private string ChangeDataToD(string strData)
    {
        // Keeps the text up to and including one character after the first dot, so 12.345 becomes
        // 12.3. With no dot, IndexOf returns -1 and only the first character is kept.
        return strData.Substring(0, strData.IndexOf(".") + 2);
    }

    private void HideGameObject(GameObject c)
    {
        c.SetActive(false);
    }

    private void ShowGameObject(GameObject c)
    {
        c.SetActive(true);
    }
    #endregion
}

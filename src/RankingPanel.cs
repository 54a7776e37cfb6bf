/*
 * A ranking panel that asks the server, with message 9201, for one page of ten entries and lays
 * them out as clones of a template row. Three filters build each request: rankingType from the
 * sort buttons, timeType from the All/Month/Week buttons, and city read from CityLabel, which the
 * country, province and other-city buttons change. Each filter click updates its button sprites or
 * check overlays and sends a fresh request. Each reply destroys the previous clones, builds new
 * ones and shows the player's own place.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class RankingPanel : PanelBase
{
    /// <summary>
    /// city is overwritten from CityLabel.text every time a request is sent, so the label, not this
    /// field, holds the real area filter.
    /// </summary>
    private string city = "All";
    private string timeType = "All";
    /// <summary>
    /// Starts at 1. ButtonClick sets 1 for BtnUnlimitSort and 3 for BtnGoldSort.
    /// </summary>
    private int rankingType = 1;
    UISprite BtnUnlimitSort;
    UISprite BtnUnlimitSortCheck;
    UISprite BtnLimitSort;
    UISprite BtnLimitSortCheck;
    UISprite BtnGoldSort;
    UISprite BtnGoldSortCheck;

    UISprite BtnALL;
    UISprite BtnMonth;
    UISprite BtnWeek;

    UISprite BtnContry;
    UISprite BtnProvince;
    UISprite BtnOther;
    UILabel CityLabel;
    /// <summary>
    /// The last list received from the server, replaced on each reply.
    /// </summary>
    private List<RankingServerData> mRankingList;
    /// <summary>
    /// Row clones created by ShowItemList. DestroyMoveList removes them before each new list is
    /// shown.
    /// </summary>
    private List<GameObject> mNowMoveListItem;
    #region sprite

    private const string SPRITENAME_OF_CONTRY_CHECK = "NN515_20";
    private const string SPRITENAME_OF_CONTRY_NO_CHECK = "NN515_17";
    private const string SPRITENAME_OF_PROVINCE_CHECK = "NN515_18";
    private const string SPRITENAME_OF_PROVINCE_NO_CHECK = "NN515_15";
    private const string SPRITENAME_OF_OTHER_CHECK = "NN515_19";
    private const string SPRITENAME_OF_OTHER_NO_CHECK = "NN515_16";
    private const string SPRITENAME_OF_ALL_CHECK = "NN515_2";
    private const string SPRITENAME_OF_ALL_NO_CHECK = "NN515_1";
    private const string SPRITENAME_OF_MONTH_CHECK = "NN515_6";
    private const string SPRITENAME_OF_MONTH_NO_CHECK = "NN515_4";
    private const string SPRITENAME_OF_WEEK_CHECK = "NN515_3";
    private const string SPRITENAME_OF_WEEK_NO_CHECK = "NN515_5";
    #endregion
    /// <summary>
    /// The template row Item_0. It is cloned for each entry but never added to mNowMoveListItem, so
    /// DestroyMoveList leaves it in place.
    /// </summary>
    private GameObject mItem;

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.RankingPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/RankingPanel");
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

    /// <summary>
    /// Looks up the template and buttons by path, routes every collider to ButtonClick, then sends
    /// the first request with rankingType 1, timeType All and the city currently in the label.
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        mNowMoveListItem = new List<GameObject>();
        mItem = skinTransform.Find("ItemsPanel/Items/Item_0").gameObject;
        BtnUnlimitSort = skinTransform.Find("Btns/BtnUnlimitSort").GetComponent<UISprite>();
        BtnUnlimitSortCheck = skinTransform.Find("Btns/BtnUnlimitSortCheck").GetComponent<UISprite>();
        BtnLimitSort = skinTransform.Find("Btns/BtnLimitSort").GetComponent<UISprite>();
        BtnLimitSortCheck = skinTransform.Find("Btns/BtnLimitSortCheck").GetComponent<UISprite>();
        BtnGoldSort = skinTransform.Find("Btns/BtnGoldSort").GetComponent<UISprite>();
        BtnGoldSortCheck = skinTransform.Find("Btns/BtnGoldSortCheck").GetComponent<UISprite>();
        BtnALL = skinTransform.Find("Btns/BtnAll").GetComponent<UISprite>();
        BtnMonth = skinTransform.Find("Btns/BtnMonth").GetComponent<UISprite>();
        BtnWeek = skinTransform.Find("Btns/BtnWeek").GetComponent<UISprite>();
        BtnContry = skinTransform.Find("Btns/BtnContry").GetComponent<UISprite>();
        BtnProvince = skinTransform.Find("Btns/BtnProvince").GetComponent<UISprite>();
        BtnOther = skinTransform.Find("Btns/BtnOther").GetComponent<UISprite>();
        CityLabel = skinTransform.Find("CityLabel").GetComponent<UILabel>();
        BoxCollider[] cs = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in cs)
        {
            UIEventListener listener = UIEventListener.Get(c.gameObject);
            listener.onClick = ButtonClick;
        }
        SendRankingNetRequest();
    }

    private void RankingListReturn(ActionResult action)
    {
        // A null result is ignored, and the rows already on screen stay.
        if (action == null)
        {
            return;
        }
            mRankingList = action.Get<List<RankingServerData>>("list");
            // Old rows are removed before the new ones are laid out, so two lists never overlap.
            DestroyMoveList();
            this.ShowItemList(mRankingList, 1);
            int userRanking = action.Get<int>("userRanking");
            showUserRanking(userRanking);
    }

    void SendRankingNetRequest()
		{
            // The filter city comes from the label, so callers must set CityLabel before calling
            // this.
            city = CityLabel.text;
            ActionParam param = new ActionParam();
            param["rankingType"] = rankingType;
            // Always asks for the first page of ten entries. No further pages are requested
            // anywhere here.
            param["pageIndex"] = 0;
            param["pageSize"] = 10;
            param["city"] = this.city;
            param["timeType"] = this.timeType;
            Debug.Log("SendRankingNetRequest:" + this.city);
            Net.Instance.Send(9201, RankingListReturn, param, true, true);
    }

    /// <summary>
    /// Passed as the callback to CityPanel. It marks Other as selected and sends a request with
    /// whatever CityLabel holds at that point.
    /// </summary>
    private void ClickOther(){
        BtnOther.spriteName = SPRITENAME_OF_OTHER_CHECK;
		BtnContry.spriteName = SPRITENAME_OF_CONTRY_NO_CHECK;
		BtnProvince.spriteName = SPRITENAME_OF_PROVINCE_NO_CHECK;
        SendRankingNetRequest();
	}

    /// <summary>
    /// Puts the player's city from UserModel into CityLabel, so the request filters by that city.
    /// </summary>
    private void ClickProvince()
    {
        UserModel userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        CityLabel.text = userModel.city;
		BtnOther.spriteName = SPRITENAME_OF_OTHER_NO_CHECK;
		BtnContry.spriteName = SPRITENAME_OF_CONTRY_NO_CHECK;
		BtnProvince.spriteName = SPRITENAME_OF_PROVINCE_CHECK;
        SendRankingNetRequest();
    }

	private void ClickContry(){
        // Setting the label to "All" makes the request cover every city.
        CityLabel.text = "All";
		BtnOther.spriteName = SPRITENAME_OF_OTHER_NO_CHECK;
		BtnContry.spriteName = SPRITENAME_OF_CONTRY_CHECK;
		BtnProvince.spriteName = SPRITENAME_OF_PROVINCE_NO_CHECK;
        SendRankingNetRequest();
	}

	/// <summary>
	/// Each time button swaps sprites so exactly one of the three shows its checked sprite, then
	/// sends a request with the new timeType.
	/// </summary>
	private void ClickAll(){
        timeType = "All";
		BtnALL.spriteName = SPRITENAME_OF_ALL_CHECK;
		BtnMonth.spriteName = SPRITENAME_OF_MONTH_NO_CHECK;
		BtnWeek.spriteName = SPRITENAME_OF_WEEK_NO_CHECK;
        SendRankingNetRequest();
	}

	private void ClickMonth(){
        timeType = "Month";
		BtnALL.spriteName = SPRITENAME_OF_ALL_NO_CHECK;
		BtnMonth.spriteName = SPRITENAME_OF_MONTH_CHECK;
		BtnWeek.spriteName = SPRITENAME_OF_WEEK_NO_CHECK;
        SendRankingNetRequest();
	}

	private void ClickWeek(){
        timeType = "Week";
		BtnALL.spriteName = SPRITENAME_OF_ALL_NO_CHECK;
		BtnMonth.spriteName = SPRITENAME_OF_MONTH_NO_CHECK;
		BtnWeek.spriteName = SPRITENAME_OF_WEEK_CHECK;
        SendRankingNetRequest();
	}

    void showUserRanking(int userRanking)
    {
        UILabel youRankingTipLabel = skinTransform.Find("youRankingTipLabel").GetComponent<UILabel>();
        // Any nonzero place up to 200 is shown, for example 57 gives 第 57 位. A place of 0 or
        // anything above 200, such as 201, shows the not-listed text.
        if (userRanking != 0 && userRanking <= 200)
        {
            youRankingTipLabel.text = "您的排名：第 " + userRanking + " 位";
        }
        else
        {
            youRankingTipLabel.text = "您未上榜！";
        }
    }

    private void ShowItemList(List<RankingServerData> list, int type)
    {
        int index = 0;
        foreach (RankingServerData data in list)
        {
            // Each clone gets the template's parent, zero rotation and unit scale, and is named by
            // its row number.
            GameObject item = UnityEngine.Object.Instantiate(mItem) as GameObject;
            item.name = index.ToString();
            item.transform.parent = mItem.transform.parent;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Rows step down 80 units from y = 185: row 0 sits at 185, row 1 at 105 and row 9 at
            // -535.
            item.transform.localPosition = new Vector3(12, 185 - index * 80, 0);
            RankingItem items = item.GetComponent<RankingItem>();
            items.InitData(data, type);
            item.SetActive(true);
            index++;
            this.mNowMoveListItem.Add(item);
            Debug.Log("item.name:" + item.name);
        }
        // Re-wires all colliders so any on the new clones respond too. onClick is assigned, not
        // added, so buttons wired earlier still have one handler.
        BoxCollider[] cs = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in cs)
        {
            UIEventListener listener = UIEventListener.Get(c.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    private void DestroyMoveList()
    {
        foreach (GameObject item in mNowMoveListItem)
        {
            // Unity's Destroy takes effect at the end of the frame, while the list is cleared at
            // once so the next layout starts from an empty list.
            Destroy(item);
        }
        mNowMoveListItem.Clear();
    }

    /// <summary>
    /// Each sort button resets both sort pairs through HideAllBtns, shows its own check overlay,
    /// sets rankingType and sends a request. The time and area buttons call their Click methods.
    /// </summary>
    private void ButtonClick(GameObject click)
    {
        Debug.Log("click.name");
        if (click.name.Equals("BtnClose"))
        {
            Close();
        }
        else if (click.name.Equals("BtnOK"))
        {
            Application.Quit();
        }
        else if (click.name.Equals("BtnUnlimitSort"))
        {
            Debug.Log("BtnUnlimitSort");
            HideAllBtns();
            ShowGameObject(BtnUnlimitSortCheck);
            rankingType = 1;
            SendRankingNetRequest();
        }
        else if (click.name.Equals("BtnGoldSort"))
        {
            Debug.Log("BtnGoldSort");
            HideAllBtns();
            ShowGameObject(BtnGoldSortCheck);
            rankingType = 3;
            SendRankingNetRequest();
        }
        else if (click.name.Equals("BtnAll"))
        {
            ClickAll();
        }
        else if (click.name.Equals("BtnMonth"))
        {
        	ClickMonth();
        }else if(click.name.Equals("BtnWeek")){
        	ClickWeek();
    	}else if(click.name.Equals("BtnContry")){
    		ClickContry();
		}else if(click.name.Equals("BtnProvince")){
	        ClickProvince();
		}else if (click.name.Equals("BtnOther"))
        {
            // BtnOther sends no request here. CityPanel receives CityLabel and ClickOther, and the
            // request is sent only when that callback runs.
            System.Action act = ClickOther;
            PanelMgr.GetInstance().ShowPanel(PanelName.CityPanel, CityLabel,act);
        }

    }

    /// <summary>
    /// Despite its name, this shows both unchecked sort buttons and hides both check overlays,
    /// leaving a neutral state before one check overlay is shown.
    /// </summary>
    private void HideAllBtns()
    {
        ShowGameObject(BtnUnlimitSort);
        HideGameObject(BtnUnlimitSortCheck);
        ShowGameObject(BtnGoldSort);
        HideGameObject(BtnGoldSortCheck);
    }

    private void HideGameObject(UnityEngine.Component c)
    {
        c.gameObject.SetActive(false);
    }

    private void ShowGameObject(UnityEngine.Component c)
    {
        c.gameObject.SetActive(true);
    }

    IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }
}

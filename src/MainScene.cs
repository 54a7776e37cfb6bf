/*
 * Drives the main menu scene. Once the skin is loaded, InitData does the following: it asks the
 * server for lottery and button-visibility settings, fills the header widgets from the shared
 * UserModel and subscribes to its changes, and requests user info if none is loaded. It also
 * starts the NGUI camera's audio and routes every collider click to ButtonClick, which maps button
 * names to scene switches or panels. Model changes arrive through OnValueUpdateEventArgs until
 * OnDestroyFront unsubscribes. PlayerPrefs flags decide whether the lottery and visibility
 * requests are sent.
 */
using System;
using UnityEngine;

public class MainScene : SceneBase
{
    /// <summary>
    /// Header widgets, found by child name under skinTransform in InitData. They stay null until
    /// InitData runs.
    /// </summary>
    private UILabel exp;
    private UILabel Gold;
    private UILabel UserName;
    private UISprite HeadIconSprite;
    /// <summary>
    /// Kept so OnDestroyFront can remove the handler added in InitData. Null means nothing is
    /// subscribed.
    /// </summary>
    private UserModel userModel;
    private UISprite NewMailTips;

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.MainScene;
    }

	protected override void OnInitSkinFront () 
	{
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Main/MainScene");
	}

	/// <summary>
	/// InitData looks up children of skinTransform, so it must run after the base has finished
	/// loading the skin.
	/// </summary>
	protected override void OnInitDone () 
	{
        base.OnInitDone();
        InitData();
	}

	protected override void OnDestroyDone () 
	{
        base.OnDestroyDone();
	}

	protected override void OnDestroyFront()
	{
	    // Removing the handler stops the shared UserModel from calling into this scene after its
	    // widgets are gone. Clearing the field makes a second call do nothing.
	    if (userModel != null)
	    {
            userModel.ValueUpdateEvent -= new EventHandler<ValueUpdateEventArgs>(OnValueUpdateEventArgs);
            userModel = null;
	    }
	    base.OnDestroyFront();
	}

	protected override void OnClick (GameObject target)
	{
        base.OnClick(target);

        ButtonClick(target);
	}
    

	public override void OnInit (params object[] sceneArgs)
	{ 
        base.OnInit(sceneArgs);
	}

	public override void OnShowed()
	{
        base.OnShowed();
	}

    private void InitData()
    {
        // GetLotteryConfig and CheckBtnHide each decide from their own PlayerPrefs flag whether to
        // send a request.
        GetLotteryConfig();
        CheckBtnHide();
        exp = skinTransform.Find("exp").GetComponent<UILabel>();
        Gold = skinTransform.Find("Gold").GetComponent<UILabel>();
        UserName = skinTransform.Find("UserName").GetComponent<UILabel>();
        HeadIconSprite = skinTransform.Find("HeadIconSprite").GetComponent<UISprite>();
        NewMailTips = skinTransform.Find("NewMailTips").GetComponent<UISprite>();
        userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        // Subscribing first means any change the model reports from here on also reaches the
        // widgets, on top of the initial values written just below.
        userModel.ValueUpdateEvent += new EventHandler<ValueUpdateEventArgs>(OnValueUpdateEventArgs);
        Gold.text = userModel.gold.ToString();
        UserName.text = userModel.nickName;
        HeadIconSprite.spriteName = userModel.icon;
        // The mail tip shows for any count above zero. For example, 2 new mails show it and 0
        // hides it.
        if (userModel.newMailCount > 0)
        {
            Debug.Log("邮件："+userModel.newMailCount);
            NewMailTips.gameObject.SetActive(true);
        }
        else
        {
            NewMailTips.gameObject.SetActive(false);    
        }
        userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        // A userId of zero or less means no user info is loaded yet. In that case message 1008 is
        // sent and its reply fills gold, exp and icon; otherwise they are filled at once.
        if (userModel.userId <= 0)
        {
            Net.Instance.Send(1008, GetUserInfoResponse, null, true, false);
        }
        else
        {
            InitEnergyData();
        }
        // Plays the AudioSource on the object tagged NGUICamera only if it is not already playing,
        // so returning to this scene does not restart the music.
        AudioSource ad = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>();
        if (!ad.isPlaying)
        {
            ad.Play();
        }
        // Every BoxCollider under the skin gets ButtonClick. onClick is replaced, not added, so
        // handlers do not stack.
        BoxCollider[] cs = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider c in cs)
        {
            UIEventListener listener = UIEventListener.Get(c.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// Unity calls Update every frame. On Android the Escape key, which the back button sends,
    /// opens the exit panel.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        { PanelMgr.GetInstance().ShowPanel(PanelName.ExitGamePanel); }
    }

    /// <summary>
    /// Dispatches by the clicked GameObject's name. Most buttons switch scene through SceneMgr,
    /// while BtnSort, BtnUserName and BtnExit open panels. Unknown names are only logged.
    /// </summary>
    private void ButtonClick(GameObject click)
    {
        Debug.Log("GameObject.ClickName" + click.name);
        if (click.name.Equals("BtnGame"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene);
        }else if (click.name.Equals("BtnShop"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.ShopScene);
        }
        else if (click.name.Equals("BtnScan"))
        {
            // Only the stored string "0" for ARGuideFlag sends the player to the AR guide scene.
            // Every other value goes to the AR ready scene.
            if("0".Equals(PlayerPrefs.GetString("ARGuideFlag"))){
            SceneMgr.GetInstance().SwitchingScene(SceneType.ARGuideScene);
            }else{
				SceneMgr.GetInstance().SwitchingScene(SceneType.ARReadyScene);
			}
        }
        else if (click.name.Equals("BtnSort"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.RankingPanel);
        }
        else if (click.name.Equals("BtnSNS"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.SNSScene);
        }
        else if (click.name.Equals("BtnInfo"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.IconScene);
        }
        else if (click.name.Equals("BtnUserName"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.EditRolePanel);
        }
        else if (click.name.Equals("BtnExit"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.ExitGamePanel);
        }
        else if (click.name.Equals("BtnPackage"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.PackageScene);
        }
        else if (click.name.Equals("BtnSignIn"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.SignInScene);
        }
        else if (click.name.Equals("BtnTask"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.TaskScene);
        }else if (click.name.Equals("BtnExchange"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.ExchangeScene);
        }
    }

    /// <summary>
    /// Handles UserModel changes by key: gold, icon, name and NewMailCount each update their own
    /// widget, and any other key is ignored.
    /// </summary>
    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        switch (v.key)
        {
            case "gold":
                Gold.text = v.newValue.ToString();
                break;
            case "icon":
                if (v != null && v.newValue != null)
                {
                    HeadIconSprite.spriteName=v.newValue.ToString();
                }
                break;
            case "name":
                if (v != null && v.newValue != null)
                {
                    UserName.text =v.newValue.ToString();
                }
                break;

            case "NewMailCount":
                if (NewMailTips != null)
                {
                    // newValue is turned into a string and parsed as an int, so it must hold a
                    // whole number. For example, 3 shows the tip and 0 hides it.
                    if(v != null &&int.Parse(v.newValue.ToString())>0){
                        Debug.Log("邮件：" + v.newValue);
                         NewMailTips.gameObject.SetActive(true);   
                    }else{
                       NewMailTips.gameObject.SetActive(false);    
                    }   
                }
        	    break;
        }

    }

    /// <summary>
    /// The reply's content is not read. InitEnergyData re-reads the UserModel and returns without
    /// changes if it still has no positive userId.
    /// </summary>
    private void GetUserInfoResponse(ActionResult action)
    {
        InitEnergyData();
    }

    private void VersionUpdateCheck() 
    {
        if ("0".Equals(PlayerPrefs.GetString("UpdateTipsFlag")))
        {
            Net.Instance.Send((int)ProtoIndexes.S_CheckLocalVersion, VersionUpdateResponse, null, true, false);
        }
    }

    /// <summary>
    /// "UpdateTipsFlag" is read here as an int, but VersionUpdateResponse writes it as a string.
    /// PlayerPrefs keeps the two types apart, so the two methods do not see each other's value.
    /// </summary>
    private void CheckBtnHide() 
    {
        // Once the server has answered 1, that value is stored, so later visits show BtnShop,
        // BtnExchange and BtnSort without asking again. Any other stored value, including an unset
        // key, which reads as 0, sends message 1090.
        if (PlayerPrefs.GetInt("UpdateTipsFlag") == 1)
        {
            skinTransform.Find("BtnShop").GetComponent<UISprite>().gameObject.SetActive(true);
            skinTransform.Find("BtnExchange").GetComponent<UISprite>().gameObject.SetActive(true);
            skinTransform.Find("BtnSort").GetComponent<UISprite>().gameObject.SetActive(true);
        }
        else
        {
            Net.Instance.Send(1090, CheckBtnHideResponse, null, true, false);
        }
    }

    void VersionUpdateResponse(ActionResult action)
    {
        Debug.Log("versionUpdate:" + action["result"]);
        PlayerPrefs.SetString("UpdateTipsFlag", "1");
        int result = action.Get<int>("result");
        if (result != 0)
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.VersionUpdatePanel);
        }
    }

    /// <summary>
    /// Stores the server's result under UpdateTipsFlag as an int. Only 1 shows the three buttons.
    /// Any other result leaves them as the skin set them, and the next visit asks again.
    /// </summary>
    void CheckBtnHideResponse(ActionResult action)
    {
        int result = action.Get<int>("result");
        PlayerPrefs.SetInt("UpdateTipsFlag", result);
        if (result == 1)
        {
            skinTransform.Find("BtnShop").GetComponent<UISprite>().gameObject.SetActive(true);
            skinTransform.Find("BtnExchange").GetComponent<UISprite>().gameObject.SetActive(true);
            skinTransform.Find("BtnSort").GetComponent<UISprite>().gameObject.SetActive(true);
        }
    }

    private void InitEnergyData()
    {
        // Fills gold, exp and a non-empty icon from the model. The user name is set only in
        // InitData and by name updates.
        UserModel model = ModelMgr.GetInstance().GetModel<UserModel>();
        if (model == null || model.userId <= 0)
        {
            return;
        }
        Gold.text = model.gold.ToString();
        exp.text = model.exp.ToString();
        if (!string.IsNullOrEmpty(model.icon))
        {
            HeadIconSprite.spriteName = model.icon;
        }
    }
    #region 获取转盘配置
    private void GetLotteryConfig() 
    {
        // The request is sent only while LotteryCheck holds "0". LotteryConfigReturn stores "1",
        // so the request goes out at most once until that key is set back to "0".
        if ("0".Equals(PlayerPrefs.GetString("LotteryCheck")))
        {
            Net.Instance.Send(2009, LotteryConfigReturn, null, true, false);
        }
    }

    //获取配置 LOTTERY_CONFIG:2009
    void LotteryConfigReturn(ActionResult action)
    {
        // The flag is set before the result is checked, so any reply, not only 1, stops further
        // requests. Only a result of 1 opens the lottery panel.
        PlayerPrefs.SetString("LotteryCheck", "1");
        int result = action.Get<int>("result");
        Debug.Log("result:" + result);
        if (result == 1)
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.LotteryPanel);
        }
    }
    #endregion
}

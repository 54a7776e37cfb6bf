/*
 * Runs the social screen with three tabs: friends, mail, and find or recommended friends. A tab
 * click resets the tab visuals, destroys the current rows and sends a request. The response stores
 * the returned list in mFriendList and ShowItemList clones a per-type template for each entry,
 * filled by SNSItem.InitData. Buttons inside a row find their target by reading sibling labels of
 * the clicked button, such as FriendID or MailID. The scene subscribes to
 * UserModel.ValueUpdateEvent in InitData and unsubscribes in OnDestroyFront to toggle the new-mail
 * marker.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;
using UnityEngine;

public class SNSScene : SceneBase {

	/// <summary>
	/// Passed to SNSItem.InitData, so these values must match SNSItem's own constants.
	/// </summary>
	const int MY_FRIEND = 1;
	const int MY_Mail = 2;
	const int FIND_FRIEND = 3;
	const int SYSTEM_FRIEND = 4;

	private UISprite BtnMyFriends;
	private UISprite BtnMyFriendsCheck;

	private UISprite BtnMyMail;
	private UISprite BtnMyMailCheck;

	private UISprite BtnFindFriend;
	private UISprite BtnFindFriendCheck;

	private UIInput IDInput;
	
	/// <summary>
	/// Holds whichever list arrived last: friends, recommendations, search results or mail.
	/// GetMailItemData searches it, so mail lookups only work while the mail list is the latest
	/// one.
	/// </summary>
	private List<SNSItemData> mFriendList;
	/// <summary>
	/// Tracks the row clones created by ShowItemList so that DestroyMoveList can remove them.
	/// </summary>
	private List<GameObject> mNowMoveListItem;

	private UILabel mFriendsNumsLabel;
	
	/// <summary>
	/// Templates looked up in InitData and cloned once per row. All clones are parented under
	/// MyFriendItemClone's parent.
	/// </summary>
	GameObject MyFriendItemClone;
	GameObject MyMailItemClone;
	GameObject FindFriendItemClone;
	GameObject SystemFriendItemClone;

	GameObject TopMyFriend;
	GameObject TopMyMail;
	GameObject TopFindFriend;

	UILabel UserIDLabel;
	UILabel OwnCountLabel;
	UILabel MaxCountLabel;

	UILabel TipsLabel;

	//MAIL EDIT;
	UILabel MailEditToUserNameLabel;
	UILabel MailEditToUserIDLabel;
	UIInput MailEditContentInput;

	UISprite NewMailTips;

	//change btn;
	UILabel SystemFirendTips;
	UILabel ChangeTips;
	UISprite ChangeBtn;
	UISprite SystemFriendBg;


	static Dictionary<string,int> dx;



	public SNSScene()
	{
		
	}
	
	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = SceneType.SNSScene;
	}
	
	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();

		SetMainSkinPath("Game/SNS/SNSScene");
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
		// Removes the handler added in InitData so the model no longer calls into this scene after
		// it is torn down.
		ModelMgr.GetInstance().GetModel<UserModel>().ValueUpdateEvent -= OnValueUpdateEventArgs;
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
	
	void InitData(params object[] sceneArgs)
	{
		// Created directly rather than found under skinTransform. FriendListResponse and
		// FindFriendResp write "<count> / 100" to it.
		mFriendsNumsLabel = new UILabel();
		

		// Must exist before the first DestroyMoveList call, which iterates it.
		mNowMoveListItem = new List<GameObject>();

        UserModel myModel = ModelMgr.GetInstance().GetModel<UserModel>();
        myModel.ValueUpdateEvent += OnValueUpdateEventArgs;

		NewMailTips = skinTransform.Find("NewMailTips").GetComponent<UISprite>();

		// Sets the initial marker state from the current count; later changes arrive through
		// OnValueUpdateEventArgs.
		if (myModel.newMailCount > 0)
		{
			Debug.Log("邮件：" + myModel.newMailCount);
			NewMailTips.gameObject.SetActive(true);
		}
		else
		{
			NewMailTips.gameObject.SetActive(false);
		}


		MyFriendItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ItemMyFriend").gameObject;
		MyMailItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ItemMyMail").gameObject;
		FindFriendItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ItemFindFriend").gameObject;
		SystemFriendItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ItemSystemFriend").gameObject;

		BtnMyFriends = skinTransform.Find("Panel/Btns/BtnMyFriends").GetComponent<UISprite>();
		BtnMyFriendsCheck = skinTransform.Find("Panel/Btns/BtnMyFriendsCheck").GetComponent<UISprite>();

		BtnMyMail = skinTransform.Find("Panel/Btns/BtnMyMail").GetComponent<UISprite>();
		BtnMyMailCheck = skinTransform.Find("Panel/Btns/BtnMyMailCheck").GetComponent<UISprite>();

		BtnFindFriend = skinTransform.Find("Panel/Btns/BtnFindFriend").GetComponent<UISprite>();
		BtnFindFriendCheck = skinTransform.Find("Panel/Btns/BtnFindFriendCheck").GetComponent<UISprite>();

		TopMyFriend =  skinTransform.Find("Panel/TopMyFriend").gameObject;
		UserIDLabel = skinTransform.Find("Panel/TopMyFriend/ID").GetComponent<UILabel>();
		OwnCountLabel = skinTransform.Find("Panel/TopMyFriend/OwnCountLabel").GetComponent<UILabel>();
		MaxCountLabel = skinTransform.Find("Panel/TopMyFriend/MaxCountLabel").GetComponent<UILabel>();

		TopFindFriend = skinTransform.Find("Panel/TopFindFriend").gameObject;
		IDInput = skinTransform.Find("Panel/TopFindFriend/IDInput").GetComponent<UIInput>();
		SystemFirendTips = skinTransform.Find("Panel/TopFindFriend/SystemFirendTips").GetComponent<UILabel>();
		ChangeTips = skinTransform.Find("Panel/TopFindFriend/ChangeTips").GetComponent<UILabel>();
		ChangeBtn = skinTransform.Find("Panel/TopFindFriend/ChangeBtn").GetComponent<UISprite>();
		SystemFriendBg = skinTransform.Find("Panel/TopFindFriend/SystemFriendBg").GetComponent<UISprite>();


		TopMyMail = skinTransform.Find("Panel/TopMyMail").gameObject;

		MailEditToUserNameLabel = skinTransform.Find("MailEditPanel/Panel/ToUserName").GetComponent<UILabel>();
		MailEditToUserIDLabel = skinTransform.Find("MailEditPanel/Panel/ToUserID").GetComponent<UILabel>();
		MailEditContentInput = skinTransform.Find("MailEditPanel/Panel/Content").GetComponent<UIInput>();


		TipsLabel = skinTransform.Find("Panel/TopFindFriend/TipsLabel").GetComponent<UILabel>();

		// Wires the colliders that exist now. Rows cloned later are wired again at the end of
		// ShowItemList.
		BoxCollider[] myBoxColider = skinTransform.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider box in myBoxColider)
		{
			UIEventListener myListener = UIEventListener.Get(box.gameObject);
			myListener.onClick = ButtonClick;
		}

		// The friends tab is the default, so its list is requested on open.
		MyFriendListRequest();
	}

    /// <summary>
    /// Only the "NewMailCount" key is handled. The value is turned into text and parsed with
    /// int.Parse, so a non-numeric value throws FormatException. The null checks skip the toggle if
    /// NewMailTips has not been looked up yet.
    /// </summary>
    void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        switch (v.key)
        {
            case "NewMailCount":
				Debug.Log("NewMailCount:" + v.newValue.ToString());
				if (int.Parse(v.newValue.ToString()) > 0)
				{
					Debug.Log("新的邮件");
					if(NewMailTips != null){
						NewMailTips.gameObject.SetActive(true);
					}
				}
				else{
					if (NewMailTips != null){
						NewMailTips.gameObject.SetActive(false);
					}
				}

                break;



        }
    }
	
	/// <summary>
	/// Dispatches on the clicked object's name. The checks are independent ifs, so a name matching
	/// none of them does nothing. Row clones are renamed to their index, but their child buttons
	/// keep the template names and are handled here.
	/// </summary>
	void ButtonClick(GameObject click)
	{
		
		
		if (click.name.Equals("BtnClose"))
		{
			SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
		}

		if (click.name.Equals ("BtnOK"))
		{
			Application.Quit();
		}

		// Tab switch order: reset all tabs, show this tab's panel and checked sprite, remove old
		// rows at once, then request new data.
		if (click.name.Equals("BtnMyFriends"))
		{
			HideAllBtns();
			ShowGameObject(TopMyFriend);
			ShowGameObject(BtnMyFriendsCheck);
			DestroyMoveList();
			MyFriendListRequest();
		}

		if (click.name.Equals("BtnMyMail"))
		{
			HideAllBtns();
			ShowGameObject(TopMyMail);
			ShowGameObject(BtnMyMailCheck);
			// Clears the unread count and notifies the server before the mail list is requested.
			mailCheckOut();
			DestroyMoveList();
			MyMailRequest();
		}

		if (click.name.Equals("BtnFindFriend"))
		{
			TipsLabel.text = string.Empty;
			HideAllBtns();
			ShowGameObject(TopFindFriend);
			ShowGameObject(BtnFindFriendCheck);
			DestroyMoveList();
			// The recommendation UI is shown here; FindFriendResp hides it after a successful
			// search.
			ShowSystemFriendUI();
			SystemFriendRequest();
		}

		if (click.name.Equals("BtnDelFriend"))
		{
			// The friend ID is read from the row's FriendID label and sent as a string.
			string id = GetSiblingsText(click,"FriendID");

			ActionParam param = new ActionParam();
			param["friendID"] = id;

			Net.Instance.Send(9104, RemoveFriendResp , param , true , false);

		}

		if (click.name.Equals("BtnDoEditMail"))
		{
			skinTransform.Find("MailEditPanel").gameObject.SetActive(true);

			// Prefills the mail editor's recipient from the same row's labels and clears any
			// earlier content.
			string id = GetSiblingsText(click,"FriendID");

			string name = GetSiblingsText(click,"FriendUserName");

			MailEditToUserNameLabel.text = name;
			MailEditToUserIDLabel.text = id;

			MailEditContentInput.value = string.Empty;

		}


		if (click.name.Equals("BtnMailEditPanelClose"))
		{
			skinTransform.Find("MailEditPanel").gameObject.SetActive(false);
		}

		if (click.name.Equals("BtnDoSendMail"))
		{
			ActionParam param = new ActionParam();
			// int.Parse throws FormatException if the recipient ID label is not numeric, for
			// example when it is empty.
			param["toUserID"] = int.Parse(MailEditToUserIDLabel.text);
			param["toUserName"] = MailEditToUserNameLabel.text;
			param["content"] = MailEditContentInput.value;

			Net.Instance.Send(9111, SendMailResponse , param , true , false);

		}

		if (click.name.Equals("BtnDoFind"))
		{
			TipsLabel.text = string.Empty;

			// Empty input and non-numeric input such as "12a" show the same tip; only a valid int
			// is sent.
			if( IDInput.value == null || string.Empty.Equals(IDInput.value))
			{
				LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请您输入好友ID");
				return;
			}

			int friendID;
			if (!int.TryParse(IDInput.value, out friendID))
			{
				LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("请您输入好友ID");
				return;
			}

			ActionParam param = new ActionParam();
			param["friendID"] = friendID;
			Net.Instance.Send(9102, FindFriendResp, param, true, false);
		}

		if (click.name.Equals("BtnDoAddFriend"))
		{
			string id = GetSiblingsText(click, "FriendID");
			
			ActionParam param = new ActionParam();
			param["friendID"] = id;
			
			Net.Instance.Send(9103, AddFriendResp, param, true, false);
		}


		if (click.name.Equals("BtnShowMailDetail"))
		{
			skinTransform.Find("MailDetailPanel").gameObject.SetActive(true);

			// The mail is found by matching the row's MailID label against entries in mFriendList.
			string id = GetSiblingsText(click,"MailID");
			
			UserMail mail = GetMailItemData(id);

			UILabel FromUserName = skinTransform.Find("MailDetailPanel/Panel/FromUserName").GetComponent<UILabel>();
			UILabel Content = skinTransform.Find("MailDetailPanel/Panel/Content").GetComponent<UILabel>();
			UILabel SendDate = skinTransform.Find("MailDetailPanel/Panel/SendDate").GetComponent<UILabel>();
			UILabel ToOrFrom = skinTransform.Find("MailDetailPanel/Panel/ToOrFrom").GetComponent<UILabel>();

			if (mail.IsSend()){
				ToOrFrom.text = "TO:";
				FromUserName.text = mail.ToUserName;

				skinTransform.Find("MailDetailPanel/Panel/BtnToEditMail").gameObject.SetActive(false);
			}else{
				ToOrFrom.text = "FROM:";
				FromUserName.text = mail.FromUserName;

				// For received mail, the reply button is shown and the editor recipient is
				// prefilled with the sender, so BtnToEditMail only needs to open the panel and
				// clear the content.
				skinTransform.Find("MailDetailPanel/Panel/BtnToEditMail").gameObject.SetActive(true);
				MailEditToUserNameLabel.text = mail.FromUserName;
				MailEditToUserIDLabel.text = mail.FromUserId.ToString();
			}

			Content.text = mail.Content;
			SendDate.text = mail.SendDate.ToShortDateString();

		}

		if (click.name.Equals("BtnToEditMail"))
		{
			skinTransform.Find("MailEditPanel").gameObject.SetActive(true);
			MailEditContentInput.value = string.Empty;
		}

		if (click.name.Equals("BtnMailDetailPanelClose"))
		{
			skinTransform.Find("MailDetailPanel").gameObject.SetActive(false);
		}

		// Re-requests the recommendation list; SystemFriendResponse replaces the current rows.
		if (click.name.Equals("ChangeBtn"))
		{
			DestroyMoveList();
			SystemFriendRequest();
		}



	}


	/// <summary>
	/// 新邮件到达；
	/// </summary>
	void newMailSend()
	{
        // Resets the model's unread count to 0 but shows the marker. It is called after adding a
        // friend and after a successful send.
        UserModel myModel = ModelMgr.GetInstance().GetModel<UserModel>();
		myModel.newMailCount = 0;
		NewMailTips.gameObject.SetActive(true);
		Debug.Log("邮件标志显示");
	}

	/// <summary>
	/// 邮件你的信件被查看
	/// </summary>
	void mailCheckOut()
	{
        // Zeroes the unread count, hides the marker, and notifies the server; CheckMailResponse
        // only logs.
        UserModel myModel = ModelMgr.GetInstance().GetModel<UserModel>();
		myModel.newMailCount = 0;

		if(NewMailTips != null){
			NewMailTips.gameObject.SetActive(false);
		}
		
		Debug.Log("隐藏");


		Net.Instance.Send(2005, CheckMailResponse, null, true, false);
	}





	void MyFriendListRequest()
	{
		Net.Instance.Send(9101, FriendListResponse, null, true, false);
	}


	void SystemFriendRequest()
	{
		Net.Instance.Send(2006, SystemFriendResponse, null, true, false);	
	}

	/// <summary>
	/// A null action is ignored and leaves the current rows. The own-count label comes from the
	/// list size, while the maximum comes from the server.
	/// </summary>
	private void FriendListResponse(ActionResult action)
	{
		if (action == null)
		{
			return;
		}
		
		mFriendList = action.Get<List<SNSItemData>>("list");

		UserIDLabel.text = action.Get<int>("UserID").ToString();
		MaxCountLabel.text = action.Get<int>("MaxFriendCount").ToString();
		OwnCountLabel.text = mFriendList.Count.ToString();

		DestroyMoveList();
		ShowItemList(mFriendList,MY_FRIEND);

		// For example, 7 friends gives "7 / 100"; this fixed 100 is separate from MaxCountLabel.
		mFriendsNumsLabel.text = mFriendList.Count.ToString() + " / 100";

	}

	private void SystemFriendResponse(ActionResult action)
	{
		if (action == null)
		{
			Debug.Log("没有好友推荐！");
			return;
		}

		mFriendList = action.Get<List<SNSItemData>>("list");
		
		DestroyMoveList();
		ShowItemList(mFriendList, SYSTEM_FRIEND);

		
	}

	private void CheckMailResponse(ActionResult action)
	{
		Debug.Log("通知后台查看邮件列表成功");
	}


	private void RemoveFriendResp(ActionResult action)
	{
		if (action != null)
		{
			LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("成功删除用户！");
			MyFriendListRequest();
		}

	}
	
	private void AddFriendResp(ActionResult action)
	{
		if (action != null)
		{

			LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("成功添加用户！");
			DestroyMoveList();
			newMailSend();
		}

	}


	private void FindFriendResp(ActionResult action)
	{
		if (action == null)
		{
			return;
		}
		// If status is "HAS", the tip is shown and the current rows are kept.
		if ("HAS".Equals(action["status"])){
			TipsLabel.text = "该用户已是您的好友！";



			return;
		}

		mFriendList = action.Get<List<SNSItemData>>("list");


		// A null or empty result shows a tip and keeps the previous rows and the recommendation
		// UI.
		if (mFriendList == null || mFriendList.Count == 0)
		{
			TipsLabel.text = "没有查找到好友信息！";
			return;
		}

		DestroyMoveList();
		ShowItemList(mFriendList, FIND_FRIEND);

		mFriendsNumsLabel.text = mFriendList.Count.ToString() + " / 100";

		HideSystemFriendUI();

	}

	void MyMailRequest()
	{
		ActionParam param = new ActionParam();
		// Only page 0 is requested.
		param["pageIndex"] = 0;

		Debug.Log("MyMailRequest");

		Net.Instance.Send(9110, MyMailResponse, param, true, false);
	}

	private void MyMailResponse(ActionResult action)
	{
		if (action == null)
		{
			return;

		}

		mFriendList = action.Get<List<SNSItemData>>("list");


		DestroyMoveList();
		ShowItemList(mFriendList, MY_Mail);
	}

	private void SendMailResponse(ActionResult action)
	{
		if (action == null)
		{
			return;
		}

		// This reply uses "Result" with success value 1, unlike the registration reply in
		// RegisterScene, which uses "result" with success value 0.
		int result = action.Get<int>("Result");
		
		if (result == 1)
		{
			LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("发送成功！");
			skinTransform.Find("MailEditPanel").gameObject.SetActive(false);
			newMailSend();
		}else{

			LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("发送失败！");

		}


	}

	/// <summary>
	/// Destroys every tracked clone and then empties the list, so a second call does nothing.
	/// </summary>
	void DestroyMoveList()
	{
		foreach (GameObject myNode in mNowMoveListItem)
		{
			Destroy(myNode);
		}

		mNowMoveListItem.Clear();

	}



	/// <summary>
	/// For each entry, clones the template for the given type, names it by index, parents,
	/// positions and fills it, then activates and tracks it.
	/// </summary>
	private void ShowItemList(List<SNSItemData> list, int type)
	{
		Debug.Log("好友列表数据长度：" + list.Count);
		
		int index = 0;
		
		// An empty list returns before the listener rewiring below.
		if (list.Count <= 0)
		{
			return;
		}
		
		
		foreach (SNSItemData data in list)
		{
			GameObject TempItem = null;
			
			
			
			if (type == MY_FRIEND)
			{
				TempItem = GameObject.Instantiate(MyFriendItemClone) as GameObject;
			}
			
			if (type == MY_Mail)
			{
				TempItem = GameObject.Instantiate(MyMailItemClone) as GameObject;
			}
			
			if (type == FIND_FRIEND)
			{
				TempItem = GameObject.Instantiate(FindFriendItemClone) as GameObject;
			}
			
			if (type == SYSTEM_FRIEND)
			{
				TempItem = GameObject.Instantiate(SystemFriendItemClone) as GameObject;
			}
			
			// Naming the clone by its index keeps the row object itself from matching any button
			// name in ButtonClick.
			TempItem.name = index.ToString();
			TempItem.transform.parent = MyFriendItemClone.transform.parent;
			
			if (type != SYSTEM_FRIEND)
			{
				TempItem.transform.localEulerAngles = Vector3.zero;
				TempItem.transform.localScale = Vector3.one;
				// Rows sit in one column 85 units apart; for example, index 2 is placed at y = -20
				// - 170 = -190.
				TempItem.transform.localPosition = new Vector3(0, -20 - index * 85, 0);
			}else{
				TempItem.transform.localEulerAngles = Vector3.zero;
				TempItem.transform.localScale = Vector3.one;
				
				Vector3 TempVector3 = Vector3.zero;
				
				
				// Recommendations are laid out in a three-column grid. For index 4, column is 4 %
				// 3 = 1 and row is 4 / 3 = 1, giving (338, -260).
				TempVector3 = new Vector3(-37 + (index % 3) * 375f , -100 - (index / 3) * 160f , 0f);
				TempItem.transform.localPosition = TempVector3;
			}
			
			SNSItem snsItem = TempItem.GetComponent<SNSItem>();
			
			
			
			
			
			snsItem.InitData(data, type);
			
			TempItem.SetActive(true);
			
			index = index + 1;
			
			mNowMoveListItem.Add(TempItem);
		}
		
		
		// Rewires every collider, including those in the new rows. Because onClick is assigned,
		// not added, wiring the same object twice does not double the handler.
		BoxCollider[] myBoxColider = skinTransform.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider box in myBoxColider)
		{
			UIEventListener myListener = UIEventListener.Get(box.gameObject);
			myListener.onClick = ButtonClick;
		}
		
	}
	
	
	void HideAllBtns()
	{
		// Hides all three top panels and shows every tab in its unchecked state; the caller then
		// shows the chosen panel and checked sprite.
		TopMyFriend.SetActive(false);
		TopFindFriend.SetActive(false);
		TopMyMail.SetActive(false);
		
		ShowGameObject(BtnMyFriends);
		HideGameObject(BtnMyFriendsCheck);
		
		ShowGameObject(BtnMyMail);
		HideGameObject(BtnMyMailCheck);
		
		ShowGameObject(BtnFindFriend);
		HideGameObject(BtnFindFriendCheck);
	}


	void HideSystemFriendUI(){
		
		SystemFirendTips.gameObject.SetActive(false);
		ChangeTips.gameObject.SetActive(false);
		ChangeBtn.gameObject.SetActive(false);
		SystemFriendBg.gameObject.SetActive(false);

	}

	void ShowSystemFriendUI(){
		SystemFirendTips.gameObject.SetActive(true);
		ChangeTips.gameObject.SetActive(true);
		ChangeBtn.gameObject.SetActive(true);
		SystemFriendBg.gameObject.SetActive(true);
		
	}

	
	
	private string GetSiblingsText(GameObject MyNode,string siblingsName)
	{
		// Looks for a child with the given name under the clicked object's parent, which is the
		// row for row buttons. Returns null when there is no such child.
		Transform SiblingTransform = MyNode.transform.parent.FindChild(siblingsName);
		
		if (SiblingTransform == null) {
			return null;		
		}
		
		UILabel SiblingLabel = SiblingTransform.GetComponent<UILabel>();
		
		return SiblingLabel.text;
	}
	
	private void HideGameObject(UnityEngine.Component c)
	{
		c.gameObject.SetActive(false);
	}
	
	private void ShowGameObject(UnityEngine.Component c)
	{
		c.gameObject.SetActive(true);
	}
	
	private void ShowGameObject(GameObject c)
	{
		c.SetActive(true);
	}
	
	
	/// <summary>
	/// A linear search over mFriendList that skips null entries. It returns null if the list or the
	/// ID is null, or if no mail's MailID equals the given string.
	/// </summary>
	private UserMail GetMailItemData(string MailID)
	{
		
		if (mFriendList == null || MailID == null)
		{
			return null;
		}
		
		
		foreach (SNSItemData mydata in mFriendList)
		{
			if (mydata == null)
			{
				continue;
			}
			
			UserMail temp = mydata.userMail;
			
			if (MailID.Equals(temp.MailID))
			{
				return temp;
			}
		}
		
		return null;
	}
	
	
}

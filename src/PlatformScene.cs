/*
 * Drives the platform-picking screen. Once the skin is built, InitData looks up the labels and
 * sprites, shows the user's gold, icon and nickname, and shows the platform under the PlatformMgr
 * cursor. It also routes clicks on every collider to ButtonClick. The forward and backward buttons
 * move the shared cursor and redraw the name and picture. The start button hands the current
 * platform to MainController before switching to the ready scene.
 */
using UnityEngine;

public class PlatformScene : SceneBase
{
	private UILabel platformName;

	private UISprite platformPic;

	private PlatformEntity platformEntity;

	private UILabel goldLabel;

	private UISprite headIconSprite;

	private UILabel UserName;

	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = SceneType.PlatformScene;
	}

	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();
		SetMainSkinPath("Game/Platform/PlatformScene");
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

	private void InitData()
	{
		// These child paths must match the skin loaded from Game/Platform/PlatformScene. A missing
		// child makes Find return null and the GetComponent call throw.
		platformName = skinTransform.Find("Platform/PlatformName").GetComponent<UILabel>();
		platformPic = skinTransform.Find("Platform/PlatformPicBg").GetComponent<UISprite>();
		goldLabel = skinTransform.Find("Gold").GetComponent<UILabel>();
		headIconSprite = skinTransform.Find("HeadIconSprite").GetComponent<UISprite>();
		UserName = skinTransform.Find("UserName").GetComponent<UILabel>();
		InitUserData();
		CurrentPlatform();
		BoxCollider[] componentsInChildren = skinTransform.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in componentsInChildren)
		{
			UIEventListener listener = UIEventListener.Get(boxCollider.gameObject);
			listener.onClick = ButtonClick;
		}
	}

	private void ButtonClick(GameObject click)
	{
		if (click.name.Equals("BtnStart"))
		{
			// Stored before the switch so later scenes can read the chosen platform from
			// MainController.
			MainController.ParkourPlatformEntity = PlatformMgr.GetInstance().CurrentPlatform();
			SceneMgr.GetInstance().SwitchingScene(SceneType.ReadyScene);
		}
		else if (click.name.Equals("BtnBack"))
		{
			SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene);
		}
		else if (click.name.Equals("BtnBackward"))
		{
			Backward();
		}
		else if (click.name.Equals("BtnForward"))
		{
			Forward();
		}
	}

	private void CurrentPlatform()
	{
		platformEntity = PlatformMgr.GetInstance().CurrentPlatform();
		InitScene();
	}

	private void Backward()
	{
		platformEntity = PlatformMgr.GetInstance().BackwardPlatform();
		InitScene();
	}

	private void Forward()
	{
		platformEntity = PlatformMgr.GetInstance().ForwardPlatform();
		InitScene();
	}

	/// <summary>
	/// Only the picture, taken from atlasSprite, and the name text are refreshed; the entity's
	/// other fields are not shown.
	/// </summary>
	private void InitScene()
	{
		platformPic.spriteName = platformEntity.atlasSprite;
		platformName.text = platformEntity.text;
	}

	private void InitUserData()
	{
		UserModel model = ModelMgr.GetInstance().GetModel<UserModel>();
		// With no model or no nickname the method returns before touching any widget, so whatever
		// the skin already holds stays on screen.
		if (model == null || model.nickName == null)
		{
			return;
		}
		goldLabel.text = model.gold.ToString();
		headIconSprite.spriteName = model.icon;
		UserName.text = model.nickName;
	}
}

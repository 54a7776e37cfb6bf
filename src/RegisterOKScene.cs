/*
 * Shows the screen that follows registration and sends the player back to LoginScene from either
 * of its two buttons. InitData, run after the skin loads, attaches ButtonClick to every child that
 * has a BoxCollider.
 */
using UnityEngine;

public class RegisterOKScene : SceneBase
{
	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = SceneType.RegisterOKScene;
	}

	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();
		SetMainSkinPath("Game/Register/RegisterOKScene");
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
		BoxCollider[] componentsInChildren = skinTransform.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in componentsInChildren)
		{
			UIEventListener listener = UIEventListener.Get(boxCollider.gameObject);
			listener.onClick = ButtonClick;
		}
	}

	/// <summary>
	/// Clicks are matched by GameObject name, so renaming BtnOK or BtnCancel in the skin quietly
	/// disables that button. Any other collider name is ignored.
	/// </summary>
	private void ButtonClick(GameObject click)
	{
		if (click.name.Equals("BtnOK"))
		{
			SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
		}
		else if (click.name.Equals("BtnCancel"))
		{
			SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
		}
	}
}

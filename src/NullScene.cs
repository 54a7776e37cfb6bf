/*
 * Sets the scene type to NullScene and the skin path to Game/Public/NullScene, and does nothing
 * else. Every other override only calls the base, and InitData, which runs once init is done, has
 * no body.
 */
using UnityEngine;

public class NullScene : SceneBase
{
	private UIInput account;

	private UIInput pwd;

	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = SceneType.NullScene;
	}

	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();
		SetMainSkinPath("Game/Public/NullScene");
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
	}
}

/*
 * Pauses the race behind a centered, black-masked panel and resumes or ends it from its buttons.
 * Opening the panel stops the player's audio and sets Time.timeScale to 0, and both buttons set it
 * back to 1. Resuming while the state is not READY plays a 3-2-1 countdown with the game state at
 * READY, then returns to PLAYING and closes.
 */
using System.Collections;
using UnityEngine;

public class StopGamePanel : PanelBase
{
	private GameObject player;

	private GameObject no3Sprite;

	private GameObject no2Sprite;

	private GameObject no1Sprite;

	private GameObject panel;

	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = PanelName.StopGamePanel;
		_maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
		_showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
	}

	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();
		SetMainSkinPath("Game/Parkour/StopGamePanel");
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

	private void InitData(params object[] sceneArgs)
	{
		player = GameObject.FindGameObjectWithTag("Player");
		player.SendMessage("StopAudio");
		// Only the BtnOK and BtnExit branches set the scale back to 1.
		Time.timeScale = 0f;
		BoxCollider[] componentsInChildren = skinTransform.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider boxCollider in componentsInChildren)
		{
			UIEventListener listener = UIEventListener.Get(boxCollider.gameObject);
			listener.onClick = ButtonClick;
		}
		panel = skinTransform.Find("Panel").gameObject;
		panel.SetActive(true);
		no3Sprite = skinTransform.Find("start_no/no3").gameObject;
		no2Sprite = skinTransform.Find("start_no/no2").gameObject;
		no1Sprite = skinTransform.Find("start_no/no1").gameObject;
	}

	private void ButtonClick(GameObject click)
	{
		if (click.name.Equals("BtnOK"))
		{
			Time.timeScale = 1f;
			panel.SetActive(false);
			if (MainController.gameState == GameState.READY)
			{
				gameObject.SetActive(false);
				Close();
			}
			else
			{
				StartCoroutine(CountDown(3));
			}
		}
		else if (click.name.Equals("BtnExit"))
		{
			Time.timeScale = 1f;
			player.SendMessage("GameOver");
			Close();
		}
	}

	private IEnumerator DelayClose(float time)
	{
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// Each call shows one digit and then starts a new call with index - 1. The 3 stays up for 0.2
	/// + 0.8 = 1.0 seconds, 2 and 1 for 0.8 seconds each, and at 0 the state becomes PLAYING and
	/// the panel closes. Deactivating the object stops its coroutines, so the final wait never
	/// resumes.
	/// </summary>
	private IEnumerator CountDown(int index)
	{
		no3Sprite.SetActive(false);
		no2Sprite.SetActive(false);
		no1Sprite.SetActive(false);
		if (index == 3)
		{
			player.SendMessage("PlayAudio");
			// Holding the state at READY keeps FollowPlayer, which moves only in PLAYING, still
			// until index 0.
			MainController.gameState = GameState.READY;
			no3Sprite.SetActive(true);
			yield return new WaitForSeconds(0.2f);
		}
		if (index == 2)
		{
			no2Sprite.SetActive(true);
		}
		if (index == 1)
		{
			no1Sprite.SetActive(true);
		}
		if (index == 0)
		{
			MainController.gameState = GameState.PLAYING;
			gameObject.SetActive(false);
			Close();
		}
		yield return new WaitForSeconds(0.8f);
		index--;
		if (index >= 0)
		{
			StartCoroutine(CountDown(index));
		}
	}
}

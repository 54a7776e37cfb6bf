/*
 * Shows a loading screen that animates its label while it builds the effect objects and the 3D
 * race scene, then switches to ParkourScene. Both coroutines start from InitData after the skin
 * loads. The text loop has no exit and ends only when its coroutine is stopped, for example when
 * the scene's object is destroyed or deactivated.
 */
using System.Collections;
using UnityEngine;

public class ReadyScene : SceneBase
{
	private UILabel mLabel;

	/// <summary>
	/// Suffixes for the loading text, used in order; the empty first entry gives the bare prefix.
	/// </summary>
	private string[] stringArr = new string[4]
	{
		string.Empty,
		".",
		"..",
		"..."
	};

	protected override void OnInitFront()
	{
		base.OnInitFront();
		_type = SceneType.ReadyScene;
	}

	protected override void OnInitSkinFront()
	{
		base.OnInitSkinFront();
		SetMainSkinPath("Game/Ready/ReadyScene");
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
		mLabel = skinTransform.Find("LoadingLabel").GetComponent<UILabel>();
		StartCoroutine(PlayText());
		StartCoroutine(InitGameObject());
	}

	private IEnumerator PlayText()
	{
		int index = 0;
		while (true)
		{
			mLabel.text = "加载中" + stringArr[index];
			yield return new WaitForSeconds(0.2f);
			// Wraps after the last entry, so the label shows the bare prefix, then one, two and
			// three dots, and repeats, each step lasting 0.2 seconds.
			index++;
			if (index >= stringArr.Length)
			{
				index = 0;
			}
		}
	}

	private IEnumerator InitGameObject()
	{
		GameObject rootUI3D = GameObject.FindGameObjectWithTag("UI Root 3D");
		// The ult effect is looked up by the current car name and may come back null, which is why
		// it has the check below. The other effects are used without one.
		GameObject ultSkillEffect = ResourcesFactory.GetInstance().CreateUltSkillEffect(CarBarnMgr.GetInstance().GetParkourCarName());
		GameObject flashBallEffect = ResourcesFactory.GetInstance().CreateFlashBallEffect();
		GameObject speedUpEffect = ResourcesFactory.GetInstance().CreateSpeedUpEffect();
		GameObject carBombEffect = ResourcesFactory.GetInstance().CreateCarBombEffect();
		GameObject pickupEffect = ResourcesFactory.GetInstance().CreatePickupEffect();
		GameObject powerupsEffect = ResourcesFactory.GetInstance().CreatePowerupsEffect();
		GameObject impartEffect = ResourcesFactory.GetInstance().CreateImpartEffect();
		flashBallEffect.transform.parent = rootUI3D.transform;
		speedUpEffect.transform.parent = rootUI3D.transform;
		carBombEffect.transform.parent = rootUI3D.transform;
		pickupEffect.transform.parent = rootUI3D.transform;
		powerupsEffect.transform.parent = rootUI3D.transform;
		impartEffect.transform.parent = rootUI3D.transform;
		if (ultSkillEffect != null)
		{
			ultSkillEffect.transform.parent = rootUI3D.transform;
		}
		for (int i = 0; i < rootUI3D.transform.childCount; i++)
		{
			GameObject go = rootUI3D.transform.GetChild(i).gameObject;
			Object.Destroy(go);
		}
		// WaitForSeconds counts scaled time, so this pause only ends while Time.timeScale is above
		// zero.
		yield return new WaitForSeconds(0.3f);
		GameObject scene = ResourceMgr.GetInstance().CreateGameObject("Game/Parkour/Parkour3DScene", true);
		scene.transform.parent = rootUI3D.transform;
		SceneMgr.GetInstance().SwitchingScene(SceneType.ParkourScene);
		yield return null;
	}
}

using UnityEngine;

//资源工厂类，创建对象统一由工厂类来处理，方便后续调整
public class ResourcesFactory:MonoBehaviour
{

	public const float TranTime = 4f;//变形动画时间为4秒。
	protected static ResourcesFactory mInstance;
	private static bool hasInstance = false;

	/// <summary>
	/// Made with new rather than AddComponent, so it has no GameObject and Unity callbacks never
	/// run; it is used only as a plain holder of loading methods.
	/// </summary>
	public static ResourcesFactory GetInstance ()
	{
		if (!hasInstance) {
			mInstance = new ResourcesFactory ();
			hasInstance = true;
		}
		return mInstance;
	}

	private ResourcesFactory ()
	{

	}

	public GameObject CreateUltSkillEffect (string carName)
	{
		string prefabPath = UltSkillEntityMgr.GetUltSkillPath (carName);
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject (prefabPath, true);
		return effect;
	}

	/*
	 * 获取变身时的音效
	 */
	public AudioClip CreateTranAudio (CarEntity carEntity)
	{
		// The transform sound is looked up by car id with the suffix T, under Sounds/Characters.
		string path = "Sounds/Characters/" + carEntity.id + "T";
		return CreateAudio (path, true);
	}

	/**
	 * 获取汽车人交替出现时的出现音频
	 */
	public AudioClip CreateARShowAudio (CarEntity carEntity)
	{
		string path = "Sounds/Characters/AR_" + carEntity.energyType;
		return CreateAudio (path, true);
	}

	public AudioClip CreateBaseAudio (string name)
	{
		string path = "Sounds/" + name;
		return CreateAudio (path, true);
	}

	public AudioClip CreateUltSkillAudioPath (string name)
	{
		return null;
	}

	public AudioClip CreateJumpAudio ()
	{
		string path = string.Empty;
		return CreateAudio (path, true);
	}

	public AudioClip CreateImpactAudio ()
	{
		string path = string.Empty;
		return CreateAudio (path, true);
	}


	/// <summary>
	/// Every clip is cached; the cast gives null if the resource is missing or is not an AudioClip.
	/// </summary>
	private AudioClip CreateAudio (string path, bool isCache)
	{
		AudioClip controllerPrefab = ResourceMgr.GetInstance ().Create (path, isCache) as AudioClip;
		return controllerPrefab;
	}

	public GameObject CreateFlashBallEffect ()
	{
		GameObject ball = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ULT_FlashBallEffect", true);
		return ball;
	}

	public GameObject CreateSpeedUpEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ULT_SpeedUpEffect", true);
		return effect;
	}

	public GameObject CreateBombEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/BombEffect", true);
		return effect;
	}

	public GameObject CreateCarBombEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/CarBombEffect", true);
		return effect;
	}

	//拾取能量球特效
	public GameObject CreatePickupEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/PickupEffect", true);
		return effect;
	}

	//拾取道具特效
	public GameObject CreatePowerupsEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/PickupCommonEffect", true);
		return effect;
	}

	//碰撞特效
	public GameObject CreateImpartEffect ()
	{
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ImpartEffect", true);
		return effect;
	}

	public GameObject CreateAREffectContainer (string energyType)
	{
		// Each energy type has its own AR effect folder, so a new type needs a matching prefab
		// folder.
		GameObject effect = ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/AR/" + energyType + "/AREffectContainer", true);
		return effect;

	}
}

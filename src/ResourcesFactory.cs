/*
 * Builds effect objects and audio clips from fixed resource paths by passing them to ResourceMgr
 * with true as the second argument; sounds come from Sounds and effect prefabs from
 * Prefabs/Effect. GetInstance creates one shared instance on its first call and returns that same
 * one afterwards.
 */
using UnityEngine;

//资源工厂类，创建对象统一由工厂类来处理，方便后续调整
public class ResourcesFactory:MonoBehaviour
{

	public const float TranTime = 4f;//变形动画时间为4秒。
	protected static ResourcesFactory mInstance;
	private static bool hasInstance = false;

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
		// The prefab path comes from UltSkillEntityMgr for the given car name.
		return ResourceMgr.GetInstance ().CreateGameObject (UltSkillEntityMgr.GetUltSkillPath (carName), true);
	}

	/*
	 * 获取变身时的音效
	 */
	public AudioClip CreateTranAudio (CarEntity carEntity)
	{
		// E.g. a car id of 3 gives "Sounds/Characters/3T".
		return CreateAudio ("Sounds/Characters/" + carEntity.id + "T", true);
	}

	/**
	 * 获取汽车人交替出现时的出现音频
	 */
	public AudioClip CreateARShowAudio (CarEntity carEntity)
	{
		// The path follows the car's energy type, "Sounds/Characters/AR_" plus that type.
		return CreateAudio ("Sounds/Characters/AR_" + carEntity.energyType, true);
	}

	public AudioClip CreateBaseAudio (string name)
	{
		return CreateAudio ("Sounds/" + name, true);
	}

	public AudioClip CreateUltSkillAudioPath (string name)
	{
		return null;
	}

	public AudioClip CreateJumpAudio ()
	{
		return CreateAudio (string.Empty, true);
	}

	public AudioClip CreateImpactAudio ()
	{
		return CreateAudio (string.Empty, true);
	}


	private AudioClip CreateAudio (string path, bool isCache)
	{
		// The as cast yields null when the loaded resource is not an AudioClip.
		return ResourceMgr.GetInstance ().Create (path, isCache) as AudioClip;
	}

	public GameObject CreateFlashBallEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ULT_FlashBallEffect", true);
	}

	public GameObject CreateSpeedUpEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ULT_SpeedUpEffect", true);
	}

	public GameObject CreateBombEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/BombEffect", true);
	}

	public GameObject CreateCarBombEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/CarBombEffect", true);
	}

	//拾取能量球特效
	public GameObject CreatePickupEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/PickupEffect", true);
	}

	//拾取道具特效
	public GameObject CreatePowerupsEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/PickupCommonEffect", true);
	}

	//碰撞特效
	public GameObject CreateImpartEffect ()
	{
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/ImpartEffect", true);
	}

	public GameObject CreateAREffectContainer (string energyType)
	{
		// Each energy type has its own folder holding an AREffectContainer prefab.
		return ResourceMgr.GetInstance ().CreateGameObject ("Prefabs/Effect/AR/" + energyType + "/AREffectContainer", true);

	}
}

/*
 * Keeps the list of playable platforms and a cursor over it, shared through one lazily created
 * instance. The constructor registers four entries keyed by name. A second list keeps their
 * insertion order, and the cursor indexes that list. ForwardPlatform and BackwardPlatform move the
 * cursor with wrap-around, while CurrentPlatform, CreateCurrentPlatform and PreInitForwardPlatform
 * read it. The selection therefore lasts across scenes for as long as the instance lives.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlatformMgr
{
	public const int Classic_Platform_Type = 1;

	public const int LimitTime_Platform_Type = 2;

	protected static PlatformMgr mInstance;

	private static bool hasInstance;

	private bool isInit;

	private int currPlatformIndex;

	private Dictionary<string, PlatformEntity> entitys = new Dictionary<string, PlatformEntity>();

	private string PRE_ACTIVE = "_IS_ACTIVE";

	private List<string> platformNameList = new List<string>();

	public PlatformMgr()
	{
		init();
	}

	public static PlatformMgr GetInstance()
	{
		if (!hasInstance)
		{
			mInstance = new PlatformMgr();
			hasInstance = true;
		}
		return mInstance;
	}

	public void init()
	{
		entitys = new Dictionary<string, PlatformEntity>();
		// Registration order sets the index order. Index 0, where the cursor starts, is Platform2,
		// followed by Platform1, Platform3 and Platform4.
		initOne(2, "Platform2", Classic_Platform_Type, 3400f, 0.07f, "Platform2", "永恒隧道", "永恒隧道", "Prefabs/Evn/Platform2");
		initOne(1, "Platform1", Classic_Platform_Type, 3710f, 0.2f, "Platform1", "疾风都市", "疾风都市", "Prefabs/Evn/Platform1");
		initOne(3, "Platform3", Classic_Platform_Type, 3470f, 0.07f, "Platform3", "远古森林", "远古森林", "Prefabs/Evn/Platform3");
		initOne(4, "Platform4", Classic_Platform_Type, 3520f, 0.07f, "Platform_4", "熔炎竞技场", "熔炎竞技场", "Prefabs/Evn/Platform4");
		isInit = true;
	}

	private void initOne(int id, string name, int type, float length, float shadowStrength, string atlasSprite, string text, string desc, string resPrefab)
	{
		PlatformEntity platformEntity = new PlatformEntity(id, name, type, length, shadowStrength, atlasSprite, text, desc, resPrefab);
		entitys.Add(name, platformEntity);
		platformNameList.Add(name);
	}

	/// <summary>
	/// An unknown name throws KeyNotFoundException.
	/// </summary>
	public PlatformEntity GetPlatformByName(string name)
	{
		return entitys[name];
	}

	public int GetPlatformCount()
	{
		return platformNameList.ToArray().Length;
	}

	public PlatformEntity CurrentPlatform()
	{
		return GetPlatformByIndex(currPlatformIndex);
	}

	/// <summary>
	/// Advances the cursor before instantiating, so calling this also moves the selection. The new
	/// object is stored on the entity and left inactive.
	/// </summary>
	public GameObject PreInitForwardPlatform()
	{
		PlatformEntity platformEntity = ForwardPlatform();
		if (platformEntity != null)
		{
			platformEntity.gameObject = ResourceMgr.GetInstance().CreateGameObject(platformEntity.resPrefab, true);
			platformEntity.gameObject.SetActive(false);
			return platformEntity.gameObject;
		}
		return null;
	}

	public PlatformEntity ForwardPlatform()
	{
		// With four entries, index 3 becomes (3 + 1) % 4 = 0, wrapping to the first.
		currPlatformIndex = Mathf.Abs(currPlatformIndex + 1) % platformNameList.Count;
		return GetPlatformByIndex(currPlatformIndex);
	}

	public PlatformEntity BackwardPlatform()
	{
		// At 0 the cursor is first set to Count, so 0 steps to 4 - 1 = 3, the last entry.
		if (currPlatformIndex == 0)
		{
			currPlatformIndex = platformNameList.Count;
		}
		currPlatformIndex = Mathf.Abs(currPlatformIndex - 1) % platformNameList.Count;
		return GetPlatformByIndex(currPlatformIndex);
	}

	private PlatformEntity GetPlatformByIndex(int n)
	{
		string name = platformNameList.ToArray()[n];
		return GetPlatformByName(name);
	}

	public GameObject CreateCurrentPlatform()
	{
		PlatformEntity platformEntity = CurrentPlatform();
		return ResourceMgr.GetInstance().CreateGameObject(platformEntity.resPrefab, true);
	}
}

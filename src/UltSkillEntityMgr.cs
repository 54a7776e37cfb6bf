using System.Collections.Generic;

/// <summary>
/// Registry of ultimate-skill settings for each vehicle, keyed by the entity name that a car entity
/// carries.
/// </summary>
public class UltSkillEntityMgr
{
	/// <summary>
	/// Public and not read anywhere in this class.
	/// </summary>
	public const float TranTime = 4f;

	/// <summary>
	/// The base lifetime of every skill, in seconds; SysData adds the upgrade to it.
	/// </summary>
	private const float ULT_SKILL_TIME = 5f;

	protected static UltSkillEntityMgr mInstance;

	private static bool hasInstance;

	private Dictionary<string, UltSkillEntity> entitys = new Dictionary<string, UltSkillEntity>();

	private UltSkillEntityMgr()
	{
		Init();
	}

	/// <summary>
	/// Lazy singleton with no locking, so the first call has to come from a single thread such as
	/// the Unity main thread.
	/// </summary>
	public static UltSkillEntityMgr GetInstance()
	{
		if (!hasInstance)
		{
			mInstance = new UltSkillEntityMgr();
			hasInstance = true;
		}
		return mInstance;
	}

	/// <summary>
	/// Replaces the dictionary set up by the field initializer. Each entry is keyed by its name, so
	/// a repeated name keeps only the first entry.
	/// </summary>
	private void Init()
	{
		entitys = new Dictionary<string, UltSkillEntity>();
		// Entries that set pickup fields leave the speed-up and hit fields at their defaults, and
		// the reverse also holds.
		UltSkillEntity ultSkillEntity = new UltSkillEntity();
		ultSkillEntity.id = 5000;
		ultSkillEntity.name = "LIANXI";
		ultSkillEntity.desc = ultSkillEntity.name;
		ultSkillEntity.liftTime = ULT_SKILL_TIME;
		ultSkillEntity.hasUltPickup = false;
		ultSkillEntity.pickupPrefab = string.Empty;
		ultSkillEntity.pickupDir = "A";
		ultSkillEntity.pickupZDistance = 200f;
		ultSkillEntity.pickupXDistance = 20f;
		ultSkillEntity.pickupEnergyType = "A";
		ultSkillEntity.pickupEnergyIncrease = 1f;
		Add(ultSkillEntity);
		UltSkillEntity ultSkillEntity2 = new UltSkillEntity();
		ultSkillEntity2.id = 5101;
		ultSkillEntity2.name = "YING";
		ultSkillEntity2.desc = ultSkillEntity2.name;
		ultSkillEntity2.liftTime = ULT_SKILL_TIME;
		ultSkillEntity2.hasUltPickup = true;
		ultSkillEntity2.pickupPrefab = string.Empty;
		ultSkillEntity2.pickupDir = "A";
		ultSkillEntity2.pickupZDistance = 250f;
		ultSkillEntity2.pickupXDistance = 25f;
		ultSkillEntity2.pickupEnergyType = "A";
		ultSkillEntity2.pickupEnergyIncrease = 1f;
		Add(ultSkillEntity2);
		UltSkillEntity ultSkillEntity3 = new UltSkillEntity();
		ultSkillEntity3.id = 5102;
		ultSkillEntity3.name = "FEILONG";
		ultSkillEntity3.desc = ultSkillEntity3.name;
		ultSkillEntity3.liftTime = ULT_SKILL_TIME;
		ultSkillEntity3.hasUltPickup = true;
		ultSkillEntity3.pickupPrefab = string.Empty;
		ultSkillEntity3.pickupDir = "A";
		ultSkillEntity3.pickupZDistance = 250f;
		ultSkillEntity3.pickupXDistance = 25f;
		ultSkillEntity3.pickupEnergyType = "A";
		ultSkillEntity3.pickupEnergyIncrease = 1f;
		Add(ultSkillEntity3);
		UltSkillEntity ultSkillEntity4 = new UltSkillEntity();
		ultSkillEntity4.id = 5103;
		ultSkillEntity4.name = "XIE";
		ultSkillEntity4.desc = ultSkillEntity4.name;
		ultSkillEntity4.liftTime = ULT_SKILL_TIME;
		ultSkillEntity4.hasUltSpeedUp = true;
		ultSkillEntity4.speedUpPrefab = string.Empty;
		ultSkillEntity4.speedUpSpeed = 0.5f;
		ultSkillEntity4.hasUltHit = true;
		ultSkillEntity4.hitPrefab = string.Empty;
		ultSkillEntity4.hasUltHidden = false;
		Add(ultSkillEntity4);
		UltSkillEntity ultSkillEntity5 = new UltSkillEntity();
		ultSkillEntity5.id = 5104;
		ultSkillEntity5.name = "ZHIZHU";
		ultSkillEntity5.desc = ultSkillEntity5.name;
		ultSkillEntity5.liftTime = ULT_SKILL_TIME;
		ultSkillEntity5.hasUltSpeedUp = true;
		ultSkillEntity5.speedUpPrefab = string.Empty;
		ultSkillEntity5.speedUpSpeed = 0.5f;
		ultSkillEntity5.hasUltHit = true;
		ultSkillEntity5.hitPrefab = string.Empty;
		ultSkillEntity5.hasUltHidden = false;
		Add(ultSkillEntity5);
		UltSkillEntity ultSkillEntity6 = new UltSkillEntity();
		ultSkillEntity6.id = 5105;
		ultSkillEntity6.name = "ZHANFU";
		ultSkillEntity6.desc = ultSkillEntity6.name;
		ultSkillEntity6.liftTime = ULT_SKILL_TIME;
		ultSkillEntity6.hasUltPickup = true;
		ultSkillEntity6.pickupPrefab = string.Empty;
		ultSkillEntity6.pickupDir = "A";
		ultSkillEntity6.pickupZDistance = 150f;
		ultSkillEntity6.pickupXDistance = 50f;
		ultSkillEntity6.pickupEnergyType = "A";
		ultSkillEntity6.pickupEnergyIncrease = 1f;
		Add(ultSkillEntity6);
		UltSkillEntity ultSkillEntity7 = new UltSkillEntity();
		ultSkillEntity7.id = 5106;
		ultSkillEntity7.name = "GANGJIA";
		ultSkillEntity7.desc = ultSkillEntity7.name;
		ultSkillEntity7.liftTime = ULT_SKILL_TIME;
		ultSkillEntity7.hasUltPickup = true;
		ultSkillEntity7.pickupPrefab = string.Empty;
		ultSkillEntity7.pickupDir = "A";
		ultSkillEntity7.pickupZDistance = 150f;
		ultSkillEntity7.pickupXDistance = 50f;
		ultSkillEntity7.pickupEnergyType = "A";
		ultSkillEntity7.pickupEnergyIncrease = 1f;
		Add(ultSkillEntity7);
		UltSkillEntity ultSkillEntity8 = new UltSkillEntity();
		ultSkillEntity8.id = 5201;
		ultSkillEntity8.name = "XIONGSHI";
		ultSkillEntity8.desc = ultSkillEntity8.name;
		ultSkillEntity8.liftTime = ULT_SKILL_TIME;
		ultSkillEntity8.hasUltSpeedUp = true;
		ultSkillEntity8.speedUpPrefab = string.Empty;
		ultSkillEntity8.speedUpSpeed = 0.5f;
		ultSkillEntity8.hasUltHit = true;
		ultSkillEntity8.hitPrefab = string.Empty;
		ultSkillEntity8.hasUltHidden = false;
		Add(ultSkillEntity8);
		UltSkillEntity ultSkillEntity9 = new UltSkillEntity();
		ultSkillEntity9.id = 5202;
		ultSkillEntity9.name = "BAOLONG";
		ultSkillEntity9.desc = ultSkillEntity9.name;
		ultSkillEntity9.liftTime = ULT_SKILL_TIME;
		ultSkillEntity9.hasUltSpeedUp = true;
		ultSkillEntity9.speedUpPrefab = string.Empty;
		ultSkillEntity9.speedUpSpeed = 0.5f;
		ultSkillEntity9.hasUltHit = true;
		ultSkillEntity9.hitPrefab = string.Empty;
		ultSkillEntity9.hasUltHidden = false;
		Add(ultSkillEntity9);
		UltSkillEntity ultSkillEntity10 = new UltSkillEntity();
		ultSkillEntity10.id = 5203;
		ultSkillEntity10.name = "XINGXING";
		ultSkillEntity10.desc = ultSkillEntity10.name;
		ultSkillEntity10.liftTime = ULT_SKILL_TIME;
		ultSkillEntity10.hasUltSpeedUp = true;
		ultSkillEntity10.speedUpPrefab = string.Empty;
		ultSkillEntity10.speedUpSpeed = 0.5f;
		ultSkillEntity10.hasUltHit = true;
		ultSkillEntity10.hitPrefab = string.Empty;
		ultSkillEntity10.hasUltHidden = false;
		Add(ultSkillEntity10);
		UltSkillEntity ultSkillEntity11 = new UltSkillEntity();
		ultSkillEntity11.id = 5204;
		ultSkillEntity11.name = "TANGLANG";
		ultSkillEntity11.desc = ultSkillEntity11.name;
		ultSkillEntity11.liftTime = ULT_SKILL_TIME;
		ultSkillEntity11.hasUltSpeedUp = true;
		ultSkillEntity11.speedUpPrefab = string.Empty;
		ultSkillEntity11.speedUpSpeed = 0.5f;
		ultSkillEntity11.hasUltHit = true;
		ultSkillEntity11.hitPrefab = string.Empty;
		ultSkillEntity11.hasUltHidden = false;
		Add(ultSkillEntity11);
		UltSkillEntity ultSkillEntity12 = new UltSkillEntity();
		ultSkillEntity12.id = 5205;
		ultSkillEntity12.name = "YANLONG";
		ultSkillEntity12.desc = ultSkillEntity12.name;
		ultSkillEntity12.liftTime = ULT_SKILL_TIME;
		ultSkillEntity12.hasUltSpeedUp = true;
		ultSkillEntity12.speedUpPrefab = string.Empty;
		ultSkillEntity12.speedUpSpeed = 0.5f;
		ultSkillEntity12.hasUltHit = true;
		ultSkillEntity12.hitPrefab = string.Empty;
		ultSkillEntity12.hasUltHidden = false;
		Add(ultSkillEntity12);
		UltSkillEntity ultSkillEntity13 = new UltSkillEntity();
		ultSkillEntity13.id = 5206;
		ultSkillEntity13.name = "JUE";
		ultSkillEntity13.desc = ultSkillEntity13.name;
		ultSkillEntity13.liftTime = ULT_SKILL_TIME;
		ultSkillEntity13.hasUltSpeedUp = true;
		ultSkillEntity13.speedUpPrefab = string.Empty;
		ultSkillEntity13.speedUpSpeed = 0.5f;
		ultSkillEntity13.hasUltHit = true;
		ultSkillEntity13.hitPrefab = string.Empty;
		ultSkillEntity13.hasUltHidden = false;
		Add(ultSkillEntity13);
		UltSkillEntity ultSkillEntity14 = new UltSkillEntity();
		ultSkillEntity14.id = 5301;
		ultSkillEntity14.name = "ZHANXIONG";
		ultSkillEntity14.desc = ultSkillEntity14.name;
		ultSkillEntity14.liftTime = ULT_SKILL_TIME;
		ultSkillEntity14.hasUltSpeedUp = true;
		ultSkillEntity14.speedUpPrefab = string.Empty;
		ultSkillEntity14.speedUpSpeed = 0.5f;
		ultSkillEntity14.hasUltHit = true;
		ultSkillEntity14.hitPrefab = string.Empty;
		ultSkillEntity14.hasUltHidden = false;
		Add(ultSkillEntity14);
		UltSkillEntity ultSkillEntity15 = new UltSkillEntity();
		ultSkillEntity15.id = 5302;
		ultSkillEntity15.name = "SHILONG";
		ultSkillEntity15.desc = ultSkillEntity15.name;
		ultSkillEntity15.liftTime = ULT_SKILL_TIME;
		ultSkillEntity15.hasUltSpeedUp = true;
		ultSkillEntity15.speedUpPrefab = string.Empty;
		ultSkillEntity15.speedUpSpeed = 0.5f;
		ultSkillEntity15.hasUltHit = true;
		ultSkillEntity15.hitPrefab = string.Empty;
		ultSkillEntity15.hasUltHidden = false;
		Add(ultSkillEntity15);
		UltSkillEntity ultSkillEntity16 = new UltSkillEntity();
		ultSkillEntity16.id = 5303;
		ultSkillEntity16.name = "NIU";
		ultSkillEntity16.desc = ultSkillEntity16.name;
		ultSkillEntity16.liftTime = ULT_SKILL_TIME;
		ultSkillEntity16.hasUltSpeedUp = true;
		ultSkillEntity16.speedUpPrefab = string.Empty;
		ultSkillEntity16.speedUpSpeed = 0.5f;
		ultSkillEntity16.hasUltHit = true;
		ultSkillEntity16.hitPrefab = string.Empty;
		ultSkillEntity16.hasUltHidden = false;
		Add(ultSkillEntity16);
		UltSkillEntity ultSkillEntity17 = new UltSkillEntity();
		ultSkillEntity17.id = 5304;
		ultSkillEntity17.name = "FEIMA";
		ultSkillEntity17.desc = ultSkillEntity17.name;
		ultSkillEntity17.liftTime = ULT_SKILL_TIME;
		ultSkillEntity17.hasUltSpeedUp = true;
		ultSkillEntity17.speedUpPrefab = string.Empty;
		ultSkillEntity17.speedUpSpeed = 0.5f;
		ultSkillEntity17.hasUltHit = true;
		ultSkillEntity17.hitPrefab = string.Empty;
		ultSkillEntity17.hasUltHidden = false;
		Add(ultSkillEntity17);
		UltSkillEntity ultSkillEntity18 = new UltSkillEntity();
		ultSkillEntity18.id = 5401;
		ultSkillEntity18.name = "LAOHU";
		ultSkillEntity18.desc = ultSkillEntity18.name;
		ultSkillEntity18.liftTime = ULT_SKILL_TIME;
		ultSkillEntity18.hasUltSpeedUp = true;
		ultSkillEntity18.speedUpPrefab = string.Empty;
		ultSkillEntity18.speedUpSpeed = 0.5f;
		ultSkillEntity18.hasUltHit = true;
		ultSkillEntity18.hitPrefab = string.Empty;
		ultSkillEntity18.hasUltHidden = false;
		Add(ultSkillEntity18);
	}

	/// <summary>
	/// Builds the Resources path, e.g. "XIE" gives "Prefabs/Characters/XIE/ULTSkillEffect".
	/// </summary>
	public static string GetUltSkillPath(string name)
	{
		return "Prefabs/Characters/" + name + "/ULTSkillEffect";
	}

	/// <summary>
	/// Ignores a null entity or a null name. On a duplicate name the first entry stays and the
	/// later one is silently dropped rather than throwing.
	/// </summary>
	private void Add(UltSkillEntity entity)
	{
		if (entity == null || entity.name == null)
		{
			return;
		}
		if (!entitys.ContainsKey(entity.name))
		{
			entitys.Add(entity.name, entity);
		}
	}

	/// <summary>
	/// Merges upgrade data matched on id rather than on name. liftTime becomes 5 plus the incoming
	/// value, e.g. 2 gives 7, so calling this again does not add up. Ids with no match are skipped,
	/// and a null list throws.
	/// </summary>
	public void SysData(List<UltSkillEntity> strongList)
	{
		foreach (UltSkillEntity strong in strongList)
		{
			foreach (UltSkillEntity value in entitys.Values)
			{
				if (value.id == strong.id)
				{
					value.strongUltSpeed = strong.strongUltSpeed;
					// The incoming liftTime is an extra on top of the base, not a total.
					value.liftTime = ULT_SKILL_TIME + strong.liftTime;
				}
			}
		}
	}

	/// <summary>
	/// Returns null for a null car or a null name. An unknown name throws KeyNotFoundException from
	/// the indexer.
	/// </summary>
	public UltSkillEntity GetByCarEntity(CarEntity carEntity)
	{
		if (carEntity == null || carEntity.name == null)
		{
			return null;
		}
		return entitys[carEntity.name];
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown name and ArgumentNullException for null.
	/// </summary>
	public UltSkillEntity GetByName(string name)
	{
		return entitys[name];
	}
}

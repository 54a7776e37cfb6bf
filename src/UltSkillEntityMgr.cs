/*
 * Builds a fixed table of ultimate-skill entries keyed by name, held by one lazily created
 * instance, and lets upgrade data be merged into it by id. Init fills the table from the private
 * constructor, so it is complete by the first GetInstance call. The entries come in two kinds:
 * some set the pickup fields, and the rest set the speed-up and hit fields. Lookups go by car name
 * through GetByCarEntity or by skill name through GetByName, so each name here must equal the car
 * name it serves.
 */
using System.Collections.Generic;

public class UltSkillEntityMgr
{
	public const float TranTime = 4f;

	/// <summary>
	/// The base lifetime of every skill, in seconds; SysData adds the upgrade to it.
	/// </summary>
	private const float ULT_SKILL_TIME = 5f;

	/// <summary>
	/// The shared instance. GetInstance uses hasInstance, not a null check, to decide whether to
	/// build it, and this class never resets that flag.
	/// </summary>
	protected static UltSkillEntityMgr mInstance;

	private static bool hasInstance;

	/// <summary>
	/// Keyed by skill name. Init replaces this with a fresh dictionary before filling it, so the
	/// field initializer's instance is discarded.
	/// </summary>
	private Dictionary<string, UltSkillEntity> entitys = new Dictionary<string, UltSkillEntity>();

	/// <summary>
	/// Private, so GetInstance is the only way to get an instance, and the table is filled before
	/// it is returned.
	/// </summary>
	private UltSkillEntityMgr()
	{
		Init();
	}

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
	/// Fills 18 entries with ids 5000, 5101-5106, 5201-5206, 5301-5304 and 5401. Each starts with
	/// lifeTime 5 and a desc equal to its name. Fields a block does not set keep whatever
	/// UltSkillEntity gives them.
	/// </summary>
	private void Init()
	{
		entitys = new Dictionary<string, UltSkillEntity>();
		// LIANXI fills in the pickup values like the pickup kind, but its hasUltPickup is false,
		// unlike YING, FEILONG, ZHANFU and GANGJIA.
		UltSkillEntity lianxiSkill = new UltSkillEntity();
		lianxiSkill.id = 5000;
		lianxiSkill.name = "LIANXI";
		lianxiSkill.desc = lianxiSkill.name;
		lianxiSkill.lifeTime = ULT_SKILL_TIME;
		lianxiSkill.hasUltPickup = false;
		lianxiSkill.pickupPrefab = string.Empty;
		lianxiSkill.pickupDir = "A";
		lianxiSkill.pickupZDistance = 200f;
		lianxiSkill.pickupXDistance = 20f;
		lianxiSkill.pickupEnergyType = "A";
		lianxiSkill.pickupEnergyIncrease = 1f;
		Add(lianxiSkill);
		// YING and FEILONG share the same values: pickupZDistance 250 and pickupXDistance 25.
		UltSkillEntity yingSkill = new UltSkillEntity();
		yingSkill.id = 5101;
		yingSkill.name = "YING";
		yingSkill.desc = yingSkill.name;
		yingSkill.lifeTime = ULT_SKILL_TIME;
		yingSkill.hasUltPickup = true;
		yingSkill.pickupPrefab = string.Empty;
		yingSkill.pickupDir = "A";
		yingSkill.pickupZDistance = 250f;
		yingSkill.pickupXDistance = 25f;
		yingSkill.pickupEnergyType = "A";
		yingSkill.pickupEnergyIncrease = 1f;
		Add(yingSkill);
		UltSkillEntity feilongSkill = new UltSkillEntity();
		feilongSkill.id = 5102;
		feilongSkill.name = "FEILONG";
		feilongSkill.desc = feilongSkill.name;
		feilongSkill.lifeTime = ULT_SKILL_TIME;
		feilongSkill.hasUltPickup = true;
		feilongSkill.pickupPrefab = string.Empty;
		feilongSkill.pickupDir = "A";
		feilongSkill.pickupZDistance = 250f;
		feilongSkill.pickupXDistance = 25f;
		feilongSkill.pickupEnergyType = "A";
		feilongSkill.pickupEnergyIncrease = 1f;
		Add(feilongSkill);
		// XIE starts the speed-up and hit kind: hasUltSpeedUp and hasUltHit are true, speedUpSpeed
		// is 0.5 and hasUltHidden is false. Every block after this one, except ZHANFU and GANGJIA,
		// repeats these values.
		UltSkillEntity xieSkill = new UltSkillEntity();
		xieSkill.id = 5103;
		xieSkill.name = "XIE";
		xieSkill.desc = xieSkill.name;
		xieSkill.lifeTime = ULT_SKILL_TIME;
		xieSkill.hasUltSpeedUp = true;
		xieSkill.speedUpPrefab = string.Empty;
		xieSkill.speedUpSpeed = 0.5f;
		xieSkill.hasUltHit = true;
		xieSkill.hitPrefab = string.Empty;
		xieSkill.hasUltHidden = false;
		Add(xieSkill);
		UltSkillEntity zhizhuSkill = new UltSkillEntity();
		zhizhuSkill.id = 5104;
		zhizhuSkill.name = "ZHIZHU";
		zhizhuSkill.desc = zhizhuSkill.name;
		zhizhuSkill.lifeTime = ULT_SKILL_TIME;
		zhizhuSkill.hasUltSpeedUp = true;
		zhizhuSkill.speedUpPrefab = string.Empty;
		zhizhuSkill.speedUpSpeed = 0.5f;
		zhizhuSkill.hasUltHit = true;
		zhizhuSkill.hitPrefab = string.Empty;
		zhizhuSkill.hasUltHidden = false;
		Add(zhizhuSkill);
		// ZHANFU and GANGJIA go back to the pickup kind, with a shorter pickupZDistance of 150 and
		// a wider pickupXDistance of 50.
		UltSkillEntity zhanfuSkill = new UltSkillEntity();
		zhanfuSkill.id = 5105;
		zhanfuSkill.name = "ZHANFU";
		zhanfuSkill.desc = zhanfuSkill.name;
		zhanfuSkill.lifeTime = ULT_SKILL_TIME;
		zhanfuSkill.hasUltPickup = true;
		zhanfuSkill.pickupPrefab = string.Empty;
		zhanfuSkill.pickupDir = "A";
		zhanfuSkill.pickupZDistance = 150f;
		zhanfuSkill.pickupXDistance = 50f;
		zhanfuSkill.pickupEnergyType = "A";
		zhanfuSkill.pickupEnergyIncrease = 1f;
		Add(zhanfuSkill);
		UltSkillEntity gangjiaSkill = new UltSkillEntity();
		gangjiaSkill.id = 5106;
		gangjiaSkill.name = "GANGJIA";
		gangjiaSkill.desc = gangjiaSkill.name;
		gangjiaSkill.lifeTime = ULT_SKILL_TIME;
		gangjiaSkill.hasUltPickup = true;
		gangjiaSkill.pickupPrefab = string.Empty;
		gangjiaSkill.pickupDir = "A";
		gangjiaSkill.pickupZDistance = 150f;
		gangjiaSkill.pickupXDistance = 50f;
		gangjiaSkill.pickupEnergyType = "A";
		gangjiaSkill.pickupEnergyIncrease = 1f;
		Add(gangjiaSkill);
		// The 52xx, 53xx and 5401 blocks differ only in id and name, so a change to the shared
		// values has to be made in each block.
		UltSkillEntity xiongshiSkill = new UltSkillEntity();
		xiongshiSkill.id = 5201;
		xiongshiSkill.name = "XIONGSHI";
		xiongshiSkill.desc = xiongshiSkill.name;
		xiongshiSkill.lifeTime = ULT_SKILL_TIME;
		xiongshiSkill.hasUltSpeedUp = true;
		xiongshiSkill.speedUpPrefab = string.Empty;
		xiongshiSkill.speedUpSpeed = 0.5f;
		xiongshiSkill.hasUltHit = true;
		xiongshiSkill.hitPrefab = string.Empty;
		xiongshiSkill.hasUltHidden = false;
		Add(xiongshiSkill);
		UltSkillEntity baolongSkill = new UltSkillEntity();
		baolongSkill.id = 5202;
		baolongSkill.name = "BAOLONG";
		baolongSkill.desc = baolongSkill.name;
		baolongSkill.lifeTime = ULT_SKILL_TIME;
		baolongSkill.hasUltSpeedUp = true;
		baolongSkill.speedUpPrefab = string.Empty;
		baolongSkill.speedUpSpeed = 0.5f;
		baolongSkill.hasUltHit = true;
		baolongSkill.hitPrefab = string.Empty;
		baolongSkill.hasUltHidden = false;
		Add(baolongSkill);
		UltSkillEntity xingxingSkill = new UltSkillEntity();
		xingxingSkill.id = 5203;
		xingxingSkill.name = "XINGXING";
		xingxingSkill.desc = xingxingSkill.name;
		xingxingSkill.lifeTime = ULT_SKILL_TIME;
		xingxingSkill.hasUltSpeedUp = true;
		xingxingSkill.speedUpPrefab = string.Empty;
		xingxingSkill.speedUpSpeed = 0.5f;
		xingxingSkill.hasUltHit = true;
		xingxingSkill.hitPrefab = string.Empty;
		xingxingSkill.hasUltHidden = false;
		Add(xingxingSkill);
		UltSkillEntity tanglangSkill = new UltSkillEntity();
		tanglangSkill.id = 5204;
		tanglangSkill.name = "TANGLANG";
		tanglangSkill.desc = tanglangSkill.name;
		tanglangSkill.lifeTime = ULT_SKILL_TIME;
		tanglangSkill.hasUltSpeedUp = true;
		tanglangSkill.speedUpPrefab = string.Empty;
		tanglangSkill.speedUpSpeed = 0.5f;
		tanglangSkill.hasUltHit = true;
		tanglangSkill.hitPrefab = string.Empty;
		tanglangSkill.hasUltHidden = false;
		Add(tanglangSkill);
		UltSkillEntity yanlongSkill = new UltSkillEntity();
		yanlongSkill.id = 5205;
		yanlongSkill.name = "YANLONG";
		yanlongSkill.desc = yanlongSkill.name;
		yanlongSkill.lifeTime = ULT_SKILL_TIME;
		yanlongSkill.hasUltSpeedUp = true;
		yanlongSkill.speedUpPrefab = string.Empty;
		yanlongSkill.speedUpSpeed = 0.5f;
		yanlongSkill.hasUltHit = true;
		yanlongSkill.hitPrefab = string.Empty;
		yanlongSkill.hasUltHidden = false;
		Add(yanlongSkill);
		UltSkillEntity jueSkill = new UltSkillEntity();
		jueSkill.id = 5206;
		jueSkill.name = "JUE";
		jueSkill.desc = jueSkill.name;
		jueSkill.lifeTime = ULT_SKILL_TIME;
		jueSkill.hasUltSpeedUp = true;
		jueSkill.speedUpPrefab = string.Empty;
		jueSkill.speedUpSpeed = 0.5f;
		jueSkill.hasUltHit = true;
		jueSkill.hitPrefab = string.Empty;
		jueSkill.hasUltHidden = false;
		Add(jueSkill);
		UltSkillEntity zhanxiongSkill = new UltSkillEntity();
		zhanxiongSkill.id = 5301;
		zhanxiongSkill.name = "ZHANXIONG";
		zhanxiongSkill.desc = zhanxiongSkill.name;
		zhanxiongSkill.lifeTime = ULT_SKILL_TIME;
		zhanxiongSkill.hasUltSpeedUp = true;
		zhanxiongSkill.speedUpPrefab = string.Empty;
		zhanxiongSkill.speedUpSpeed = 0.5f;
		zhanxiongSkill.hasUltHit = true;
		zhanxiongSkill.hitPrefab = string.Empty;
		zhanxiongSkill.hasUltHidden = false;
		Add(zhanxiongSkill);
		UltSkillEntity shilongSkill = new UltSkillEntity();
		shilongSkill.id = 5302;
		shilongSkill.name = "SHILONG";
		shilongSkill.desc = shilongSkill.name;
		shilongSkill.lifeTime = ULT_SKILL_TIME;
		shilongSkill.hasUltSpeedUp = true;
		shilongSkill.speedUpPrefab = string.Empty;
		shilongSkill.speedUpSpeed = 0.5f;
		shilongSkill.hasUltHit = true;
		shilongSkill.hitPrefab = string.Empty;
		shilongSkill.hasUltHidden = false;
		Add(shilongSkill);
		UltSkillEntity niuSkill = new UltSkillEntity();
		niuSkill.id = 5303;
		niuSkill.name = "NIU";
		niuSkill.desc = niuSkill.name;
		niuSkill.lifeTime = ULT_SKILL_TIME;
		niuSkill.hasUltSpeedUp = true;
		niuSkill.speedUpPrefab = string.Empty;
		niuSkill.speedUpSpeed = 0.5f;
		niuSkill.hasUltHit = true;
		niuSkill.hitPrefab = string.Empty;
		niuSkill.hasUltHidden = false;
		Add(niuSkill);
		UltSkillEntity feimaSkill = new UltSkillEntity();
		feimaSkill.id = 5304;
		feimaSkill.name = "FEIMA";
		feimaSkill.desc = feimaSkill.name;
		feimaSkill.lifeTime = ULT_SKILL_TIME;
		feimaSkill.hasUltSpeedUp = true;
		feimaSkill.speedUpPrefab = string.Empty;
		feimaSkill.speedUpSpeed = 0.5f;
		feimaSkill.hasUltHit = true;
		feimaSkill.hitPrefab = string.Empty;
		feimaSkill.hasUltHidden = false;
		Add(feimaSkill);
		UltSkillEntity laohuSkill = new UltSkillEntity();
		laohuSkill.id = 5401;
		laohuSkill.name = "LAOHU";
		laohuSkill.desc = laohuSkill.name;
		laohuSkill.lifeTime = ULT_SKILL_TIME;
		laohuSkill.hasUltSpeedUp = true;
		laohuSkill.speedUpPrefab = string.Empty;
		laohuSkill.speedUpSpeed = 0.5f;
		laohuSkill.hasUltHit = true;
		laohuSkill.hitPrefab = string.Empty;
		laohuSkill.hasUltHidden = false;
		Add(laohuSkill);
	}

	/// <summary>
	/// Builds a resource path from a name; for example, XIE gives
	/// Prefabs/Characters/XIE/ULTSkillEffect. The name is not checked.
	/// </summary>
	public static string GetUltSkillPath(string name)
	{
		return "Prefabs/Characters/" + name + "/ULTSkillEffect";
	}

	/// <summary>
	/// Skips a null entry or one with a null name, and keeps the first entry when a name repeats,
	/// so adding a duplicate never throws.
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
	/// Merges upgrade data matched on id rather than on name. lifeTime becomes 5 plus the incoming
	/// value, e.g. 2 gives 7, so calling this again does not add up. Ids with no match are skipped,
	/// and a null list throws.
	/// </summary>
	public void SysData(List<UltSkillEntity> strongList)
	{
		// Each incoming entry is compared with every stored one. If strongList holds the same id
		// twice, the later entry wins, and a null entry in the list throws on strong.id.
		foreach (UltSkillEntity strong in strongList)
		{
			foreach (UltSkillEntity value in entitys.Values)
			{
				if (value.id == strong.id)
				{
					// strongUltSpeed is taken as given, with no base added, unlike lifeTime.
					value.strongUltSpeed = strong.strongUltSpeed;
					// The incoming lifeTime is an extra on top of the base, not a total.
					value.lifeTime = ULT_SKILL_TIME + strong.lifeTime;
				}
			}
		}
	}

	/// <summary>
	/// Returns null for a null car or car name, but an unknown car name throws KeyNotFoundException
	/// from the indexer rather than returning null.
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

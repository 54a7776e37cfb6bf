/*
 * Runs the player's car during a parkour run. Awake places the car from CarBarnMgr under this
 * object, binds its animation, colliders and ult skill, and starts the intro audio. Each frame in
 * the PLAYING state, Update moves the body forward along z, reads swipes or keys, then advances
 * lane changes, jumps, impact drift and skills in that order. Forward speed is rebuilt in
 * MoveHandler from a base, a distance bonus and a skill bonus, while jumps and skills add fixed
 * amounts to moveSpeed and CameraDistance and later take them back. The transform ult, counted in
 * UltIsReleasing, and temporary power-ups, counted in TmpUltIsReleasing, share the UltIs flags,
 * the ultSkillEntity flags and the effect containers under UltSkillEffect, and coroutines end each
 * effect after a delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

//玩家控制类
public class PlayerParkour : MonoBehaviour
{
	private UserModel user;
	private string status;
	private CarEntity carEntity;

	//某道具提高的附加速度
	private float strongMoveSpeed;
	/// <summary>
	/// Forward speed in units per second; Update steps with the value left from the previous frame,
	/// then MoveHandler rebuilds it.
	/// </summary>
	private float moveSpeed;
	/// <summary>
	/// Raised and lowered in matched steps by jumps (150), pickup (8) and speed-up (20); only
	/// UltSpeedUpStop holds it at zero or above.
	/// </summary>
	public float CameraDistance { get; set; }
	private float priMoveSpeed = 160;
	private Vector3 lastMouseDownPos = Vector3.zero;
	/// <summary>
	/// isJumping covers the whole jump; isJumpUp and isJumpDown mark its rise and fall phases, one
	/// at a time.
	/// </summary>
	private bool isJumping = false;
	private bool isJumpUp = false;
	private bool isJumpDown = false;

	//当前第几条道
	private int nowLaneIndex = 2;
	/// <summary>
	/// Lanes run 0 to 4 and index Platform.xOffsetDist; while this differs from nowLaneIndex a lane
	/// change is under way and further lane input is ignored.
	/// </summary>
	private int targetLaneIndex = 2;

	private float jumpSpeed = 70;
	/// <summary>
	/// Countdown shared by the rise and the fall of a jump, reset to 0.34 at the end of each phase.
	/// </summary>
	private float jumpUpTime = 0.34f;
	private float moveHorizontalSpeed = 18;
	/// <summary>
	/// Signed x distance still to travel to the target lane; 0 when no lane change runs.
	/// </summary>
	private float moveHorizontalDistance = 0;
	private float beastKeepTime = 4f;
	private float totalDistance = 0;
	private AnimationMgr animationMgr;
	private CarBeastColliderMgr carBeastColliderMgr;

	//碰撞点倒退
	private bool hasImpact = false;
	private ImpartDir impartDir;
	private float impactMoveSpeed = 40;
	/// <summary>
	/// Drift lasts 0.5 s at 40 units/s, or 48 units/s for UP_FORWARD.
	/// </summary>
	private float impactMoveTime = 0.5f;

	//能量条
	private UltSkillEnergyMgr ultSkillEnergyMgr = null;

	private UltSkillEntity ultSkillEntity;
	/// <summary>
	/// Number of temporary power-up coroutines now running; TmpUltSkillHandler does nothing while
	/// it is 0.
	/// </summary>
	private int TmpUltIsReleasing = 0;
	/// <summary>
	/// Each of these flags records that an effect has started, so the per-frame handlers apply its
	/// speed, camera and visual changes only once.
	/// </summary>
	public bool UltIsPickup = false;
	public bool UltIsHitting = false;
	public bool UltIsSpeedUp = false;
	public bool UltIsHidden = false;
	private bool startCountDown;

	//背景音乐
	public AudioClip backgroundAudio;
	private AudioSource audioSource;
	private AudioSource ultEffectAudioSource;
	private UserParkourData parkourData;
	private AudioClip bombAudioClip;

	/// <summary>
	/// True for the first second after turning back into a car; jumps are refused meanwhile.
	/// </summary>
	private bool isTraining = false;
	//平台ＯＳ类型
	private string PlatformOS;

	//正常形态下的技能处理
	private int flashIndex = 0;
	/// <summary>
	/// Number of ult releases whose UltSkillStop has not yet finished; UltSkillHandler runs only
	/// while it is above 0.
	/// </summary>
	private int UltIsReleasing = 0;
	private float TmpSkillLifeTime;

	// Use this for initialization
	void Awake()
	{

		PlatformOS = GetPlatformOS();

		user = ModelMgr.GetInstance().GetModel<UserModel>();

		//平台灯光加载
		PlatformEntity plat = MainController.ParkourPlatformEntity;
		// A shadow strength of 0 leaves the scene light as it is; any other value overrides the
		// Directional Light under the parent.
		float shadowStrength = plat.shadowStrength;
		if (shadowStrength != 0)
		{
			transform.parent.FindChild("Directional Light").GetComponent<Light>().shadowStrength = shadowStrength;
		}

		carEntity = CarBarnMgr.GetInstance().parkourCar();
		GameObject car = carEntity.carGameObject;
		user.currentCar = carEntity;
		// The car is hidden while it is moved under this object with identity rotation, unit scale
		// and zero offset, so it follows every position change made here.
		car.SetActive(false);
		car.transform.parent = this.transform;
		car.transform.localRotation = Quaternion.identity;
		car.transform.localScale = Vector3.one;
		//使模型中心与父物体中心重合
		car.transform.localPosition = Vector3.zero;
		car.SetActive(true);

		moveSpeed = carEntity.speed;
		moveHorizontalSpeed = carEntity.moveHorizontalSpeed;

		MainController.hasUltPowerupsSkill = false;
		ultSkillEntity = UltSkillEntityMgr.GetInstance().GetByCarEntity(carEntity);
		// Attaching the entity to the car lets UltSkillStop read its strongUltSpeed through
		// carEntity.
		carEntity.UltSkillEntity = ultSkillEntity;
		// A run starts with no power-up running, whatever the end of the last run cut short.
		ultSkillEntity.hasTmpUltPickup = false;
		ultSkillEntity.hasTmpUltSpeedUp = false;
		ultSkillEntity.hasTmpUltHit = false;

		//绑定人形
		Animation carBeastAnimation = car.transform.Find("CarBeast").GetComponent<Animation>();
		audioSource = this.transform.GetComponent<AudioSource>();
		animationMgr = new AnimationMgr(car.transform.Find("CarBeast").gameObject, carBeastAnimation);
		animationMgr.carBeastName = carEntity.name;
		//初始化collider
		GameObject carCollider = GameObject.FindGameObjectWithTag("CarCollider");
		GameObject beastCollider = GameObject.FindGameObjectWithTag("BeastCollider");
		// One object with each tag is looked up in the scene and handed to the collider manager,
		// which switches between them on transform.
		carBeastColliderMgr = new CarBeastColliderMgr(this.gameObject, carCollider, beastCollider);

		ultSkillEnergyMgr = UltSkillEnergyMgr.getInstance();
		ultEffectAudioSource = transform.FindChild("UltSkillEffect").GetComponent<AudioSource>();
		bombAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("Bomb");
		StartCoroutine(AudioHandle());
	}

	// Update is called once per frame
	void Update()
	{
		// parkourData is fetched and its startTime reset on every frame until the run's distance
		// is above 0.
		if (parkourData == null || parkourData.distance <= 0)
		{
			parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();
			parkourData.startTime = DateTime.Now;
		}

		//每隔800帧,调用一次垃圾收集器
		if ((UnityEngine.Time.frameCount % 800) == 0)
		{
			System.GC.Collect();
		}

		if (MainController.gameState == GameState.PLAYING)
		{
			// Steps with last frame's moveSpeed, before MoveHandler rebuilds it below.
			transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * moveSpeed);
			totalDistance += moveSpeed * Time.deltaTime;
			parkourData.moveZPos = (int)totalDistance;
			// Input is read before movement, so a lane or jump request starts moving in the same
			// frame.
			mouseEventHandler();
			MoveHandler();
			ImpactHandler();
			UltSkillHandler();
			TmpUltSkillHandler();
		}
	}


	private void GameOver()
	{
		Debug.Log("GameOver");
		// END stops every per-frame step in Update; this object's audio stops a second later.
		MainController.gameState = GameState.END;
		StartCoroutine(DelayCloseAudio());
	}

	private void MoveHandler()
	{
		//玩家闯过的距离
		float cross = totalDistance / 1500;
		if (cross > 50)
		{
			cross = 50;
		}
		if (strongMoveSpeed > 100)
		{
			strongMoveSpeed = 100;
		}
		moveSpeed = priMoveSpeed + cross + strongMoveSpeed;

		//判断换道
		if (nowLaneIndex != targetLaneIndex)
		{
			// A lane change pauses while impact drift runs and resumes after it.
			if (!hasImpact)
			{
				DoMoveLeftOrRight();
			}
		}
		//判断跳跃
		if (isJumping)
		{
			DoJump(false, jumpSpeed, jumpSpeed);
		}
	}

	//闪烁人车切换
	IEnumerator AutoTranCar()
	{
		// Each step starts a new copy of this coroutine. The first waits lifeTime + 4 s; then
		// every 0.02 s the model toggles between full and flat scale, step 50 turns back into a
		// car if still transformed, and step 100 restores full scale and resets flashIndex so the
		// next transform waits again. E.g. lifetime 5: blinking starts at 9 s, car at about 10 s,
		// end at about 11 s.
		if (flashIndex == 0)
		{
			yield return new WaitForSeconds(ultSkillEntity.lifeTime + 4);
		}
		if ((flashIndex % 2) == 0)
		{
			transform.Find("CarBeast(Clone)").localScale = new Vector3(1f, 1f, 1f);
		}
		if ((flashIndex % 2) == 1)
		{
			transform.Find("CarBeast(Clone)").localScale = new Vector3(0f, 0f, 1f);
		}
		if (flashIndex == 50)
		{
			if (animationMgr.isTran)
			{
				TranToCar();
			}
		}
		if (flashIndex == 100)
		{
			transform.Find("CarBeast(Clone)").localScale = new Vector3(1, 1, 1);
			flashIndex = 0;
			yield return null;
		}
		else
		{
			flashIndex++;
			yield return new WaitForSeconds(.02f);
			StartCoroutine(AutoTranCar());
		}
	}

	private void DoMoveLeftOrRight()
	{
		// For a factor between 0 and 1, Lerp returns that fraction of the remaining distance, so
		// the body eases in: e.g. 10 units left, factor 18 and a 0.02 s frame give 3.6 now and 6.4
		// left; a factor of 1 or more covers it all in one frame.
		float offset = Mathf.Lerp(0, moveHorizontalDistance, moveHorizontalSpeed * Time.deltaTime);
		transform.position = new Vector3(transform.position.x + offset, transform.position.y, transform.position.z);
		moveHorizontalDistance -= offset;
		// Under 0.5 units left, the rest is added at once and the lane change completes.
		if (Mathf.Abs(moveHorizontalDistance) < 0.5f)
		{
			transform.position = new Vector3(transform.position.x + moveHorizontalDistance, transform.position.y, transform.position.z);
			moveHorizontalDistance = 0;
			nowLaneIndex = targetLaneIndex;
		}
	}

	private void DoJump(bool isStay, float upSpeed, float downSpeed)
	{
		if (isJumpUp)
		{
			jumpUpTime -= Time.deltaTime;
			if (jumpUpTime > 0.45f) return;
			transform.position = new Vector3(transform.position.x, transform.position.y + Time.deltaTime * jumpSpeed,
				transform.position.z);
			if (jumpUpTime <= 0)
			{
				// The fall runs as long as the rise (0.34 s at 70 units/s, about 23.8 units), so the
				// body lands back at its start height.
				CameraDistance += 150.0f;
				// The camera and speed added at the top of the jump are taken back when the fall
				// ends.
				moveSpeed += 140;
				jumpUpTime = 0.34f;
				isJumpUp = false;
				isJumpDown = true;
			}

		}

		if (isJumpDown && !isStay)
		{
			jumpUpTime -= Time.deltaTime;
			// On the last fall frame the phase ends and the bonuses are removed, and the downward
			// step below still runs.
			if (jumpUpTime <= 0f)
			{
				jumpUpTime = 0.34f;
				isJumping = false;
				isJumpDown = false;
				CameraDistance -= 150.0f;
				moveSpeed -= 140;
			}
			transform.position = new Vector3(transform.position.x, transform.position.y - Time.deltaTime * jumpSpeed,
				transform.position.z);
		}
	}

	//换形态
	private void ControllTran()
	{
		if (animationMgr.isTran) return;
		// The car named XIE cannot transform while its jump animation plays.
		if (carEntity.name.Equals("XIE"))
		{
			if (animationMgr.isPlaying(AnimationName.Jump.ToString()))
			{
				return;
			}
		}
		if (!animationMgr.isTran)
		{
			// Order: full model size, transform animation, beast colliders, ult release (meter
			// reset, UltSkillStop timer), power-up flag cleared, then the AutoTranCar return
			// timer.
			transform.Find("CarBeast(Clone)").localScale = new Vector3(1, 1, 1);
			animationMgr.Tran();
			carBeastColliderMgr.TranBeast();
			UltSkillRelease();
			MainController.hasUltPowerupsSkill = false;
			StartCoroutine(AutoTranCar());
		}
	}
	private void TranToCar()
	{
		// Reached from AutoTranCar; jumps stay blocked through isTraining, and the car collider
		// returns later in DelayTranCollider.
		if (animationMgr.isTran)
		{
			isTraining = true;
			animationMgr.Tran();
			StartCoroutine(DelayTranCollider());

		}
	}

	//跳跃
	private void ControllMoveJump()
	{
		if (animationMgr.isTran || isTraining) return;
		if (animationMgr.isTran == false)
		{
			// A press during a jump replays the animation but keeps the current phase and timer.
			animationMgr.Jump();
			// A new jump starts with the rise that DoJump runs.
			if (!isJumping) isJumpUp = true;
			isJumping = true;
		}

	}
	//左右移动
	private void ControllMoveLeft()
	{
		// A press during a running lane change is dropped, not queued.
		if (targetLaneIndex != nowLaneIndex) return;
		// At lane 0 no move starts, but the side animation still plays unless the jump animation
		// runs.
		if (nowLaneIndex > 0)
		{
			targetLaneIndex = nowLaneIndex - 1;
			moveHorizontalDistance = Platform.xOffsetDist[targetLaneIndex] - Platform.xOffsetDist[nowLaneIndex];
		}
		if (!animationMgr.isPlaying(AnimationName.Jump.ToString()))
		{
			animationMgr.MoveLeft();
		}
	}

	private void ControllMoveRight()
	{
		if (targetLaneIndex != nowLaneIndex) return;
		// Right moves are also refused during either jump phase.
		if (isJumpUp || isJumpDown) return;
		if (nowLaneIndex < 4)
		{
			targetLaneIndex = nowLaneIndex + 1;
			moveHorizontalDistance = Platform.xOffsetDist[targetLaneIndex] - Platform.xOffsetDist[nowLaneIndex];
		}
		if (!animationMgr.isPlaying(AnimationName.Jump.ToString()))
		{
			animationMgr.MoveRight();
		}
	}

	private void ImpactHandler()
	{
		// While hasImpact the body drifts forward for 0.5 s, then the flag and timer reset; other
		// directions only hold the lane change.
		if (hasImpact)
		{
			impactMoveTime -= Time.deltaTime;
			if (impactMoveTime <= 0f)
			{
				hasImpact = false;
				impactMoveTime = 0.5f;
			}
			//撞击距离
			if (impartDir == ImpartDir.FORWARD)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * impactMoveSpeed);
			}
			else if (impartDir == ImpartDir.UP_FORWARD)
			{
				transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * impactMoveSpeed * 1.2f);
			}
		}
	}

	private void Impact(ImpartDir dir)
	{
		// Ends the game at once; a running jump animation keeps playing, any other animation
		// stops.
		hasImpact = true;
		impartDir = dir;
		if (!animationMgr.isPlaying(AnimationName.Jump.ToString()))
		{
			animationMgr.StopAll();
		}
		GameOver();
	}

	//UltSkill处理
	private void UltSkillRelease()
	{
		// Raising the count lets UltSkillHandler apply the car's effects from this frame;
		// ReleaseUltSkill restarts the meter from the current total.
		UltIsReleasing += 1;
		ultSkillEnergyMgr.ReleaseUltSkill();
		//使变身状态持续
		StartCoroutine(UltSkillStop());
	}

	private IEnumerator UltSkillStop()
	{
		// MoveHandler caps this bonus at 100; e.g. strongUltSpeed 30 gives 50.
		strongMoveSpeed = 20 + carEntity.UltSkillEntity.strongUltSpeed;
		// The skill lasts its lifetime plus the 4 s transform plus 2.5 s, e.g. lifetime 5 gives
		// 11.5 s; AutoTranCar returns to car form about 1 s after lifeTime + 4.
		yield return new WaitForSeconds(ultSkillEntity.lifeTime + 4 + 2.5f);
		if (ultSkillEntity.hasUltPickup) UltPickupStop();
		if (ultSkillEntity.hasUltSpeedUp) UltSpeedUpStop();
		if (ultSkillEntity.hasUltHit) UltHitObstStop();
		if (ultSkillEntity.hasUltHidden) UltHiddenStop();
		// strongMoveSpeed is shared, so the first of two overlapping releases to end clears the
		// bonus for both.
		strongMoveSpeed = 0;
		UltIsReleasing -= 1;
	}

	private void UltSkillHandler()
	{
		// Runs each frame while an ult is active; UltPickup keeps pulling energy every call, while
		// the other effects act once through their flags.
		if (UltIsReleasing == 0) return;
		if (ultSkillEntity.hasUltPickup) UltPickup();
		if (ultSkillEntity.hasUltSpeedUp) UltSpeedUp();
		if (ultSkillEntity.hasUltHit) UltHitObst();
		if (ultSkillEntity.hasUltHidden) UltHidden();
	}

	private void TmpUltSkillHandler()
	{
		if (TmpUltIsReleasing == 0) return;
		if (ultSkillEntity.hasTmpUltPickup) UltPickup();
		if (ultSkillEntity.hasTmpUltSpeedUp) UltSpeedUp();
		if (ultSkillEntity.hasTmpUltHit) UltHitObst();
	}

	//临时技能控制
	public void ControllTmpUltPickup()
	{
		StartCoroutine(DoTmpUltPickup());
	}

	public void ControllTmpUltSpeedUpHit()
	{
		StartCoroutine(DoTmpUltSpeedUpHit());
	}

	public void ControllTmpHaveSkill()
	{
		MainController.hasUltPowerupsSkill = true;
	}

	private IEnumerator DoTmpUltPickup()
	{
		// A pickup collected while one is active ends here; the running one keeps its time.
		if (ultSkillEntity.hasTmpUltPickup) yield break;
		ultSkillEntity.hasTmpUltPickup = true;
		TmpUltIsReleasing += 1;
		// Lasts lifeTime + 2.5 s, e.g. 7.5 s for lifetime 5; UltIsPickup is shared with the ult,
		// so whichever stop runs first removes the effect and its bonus.
		yield return new WaitForSeconds(ultSkillEntity.lifeTime + 2.5f);
		ultSkillEntity.hasTmpUltPickup = false;
		TmpUltIsReleasing -= 1;
		UltPickupStop();
	}

	private IEnumerator DoTmpUltSpeedUpHit()
	{
		// One power-up turns on both speed-up and hit; another collected while it runs is dropped.
		if (ultSkillEntity.hasTmpUltSpeedUp) yield break;
		ultSkillEntity.hasTmpUltSpeedUp = true;
		ultSkillEntity.hasTmpUltHit = true;
		TmpUltIsReleasing += 1;
		UltIsHitting = true;
		Debug.Log("DoTmpUltSpeedUpHit:" + UltIsHitting);
		yield return new WaitForSeconds(ultSkillEntity.lifeTime + 2.5f);
		TmpUltIsReleasing -= 1;
		ultSkillEntity.hasTmpUltHit = false;
		ultSkillEntity.hasTmpUltSpeedUp = false;
		UltIsHitting = false;
		UltSpeedUpStop();
		UltHitObstStop();
	}

	private void UltPickup()
	{
		// The first call creates the effect (flash ball for a power-up, the car's own effect for
		// the ult) and adds 50 speed and 8 camera distance.
		if (UltIsPickup == false)
		{
			//加载技能effect
			//是否是临时技能
			GameObject effect = null;
			if (ultSkillEntity.hasTmpUltPickup)
			{
				effect = ResourcesFactory.GetInstance().CreateFlashBallEffect();
			}
			else
			{
				effect = ResourcesFactory.GetInstance().CreateUltSkillEffect(carEntity.name);
			}
			effect.transform.parent = this.transform.FindChild("UltSkillEffect/UltPickupEffect");
			effect.transform.position = this.transform.position;
			UltIsPickup = true;
			moveSpeed += 50;
			CameraDistance += 8f;
		}
		// A zero range in the skill entity means the default: 150 ahead and 20 to either side.
		float zOffsetPosition = (ultSkillEntity.pickupZDistance == 0 ? 150 : ultSkillEntity.pickupZDistance);
		float xOffsetPosition = (ultSkillEntity.pickupXDistance == 0 ? 20 : ultSkillEntity.pickupXDistance);
		//检查自然吸收该类型的能量
		List<GameObject> energyList = GetRangeEnergy(false, zOffsetPosition, xOffsetPosition);
		foreach (GameObject obj in energyList)
		{
			Energy energy = obj.GetComponent<Energy>();
			// Balls already flying to the player are skipped, so AutoPickup starts once per ball.
			if (energy.isAutoPickuping) continue;
			energy.AutoPickup();
		}
	}

	//获取可以回收的能量球
	private List<GameObject> GetRangeEnergy(bool sameEnergyType, float zOffsetPosition, float xOffsetPosition)
	{
		//获取周围可以回收的能量球
		List<GameObject> returnEnergyList = new List<GameObject>();
		string energyType = carEntity.energyType;
		float z = transform.position.z;
		float x = transform.position.x;
		GameObject platform = MainController.currentPlatform;
		Platform pf = platform.GetComponent<Platform>();
		List<GameObject> energyList = pf.getEnergyList();
		foreach (GameObject obj in energyList)
		{
			if (obj == null) continue;
			Energy energy = obj.GetComponent<Energy>();
			string currentEnergyType = energy.energyType;
			Vector3 currentPosition = obj.transform.position;
			float currentZ = currentPosition.z;
			float currentX = currentPosition.x;
			float distanceZ = currentZ - z;
			float distanceX = currentX - x;
			// Keeps objects strictly ahead and within the side range: e.g. player at z 100, x 0
			// with ranges 150 and 20 keeps one at z 200, x 15, but not one at z 100 or x 20.
			if (distanceZ < zOffsetPosition && distanceZ > 0
				&& Mathf.Abs(distanceX) < xOffsetPosition)
			{
				if (!sameEnergyType)
				{
					returnEnergyList.Add(obj);
				}
				else if (energyType == currentEnergyType)
				{
					returnEnergyList.Add(obj);
				}
			}
		}
		return returnEnergyList;
	}

	//获取可以撞击的轰炸等
	private List<GameObject> GetRangeObst(float zOffsetPosition, float xOffsetPosition)
	{
		List<GameObject> returnObstList = new List<GameObject>();
		float z = transform.position.z;
		float x = transform.position.x;
		GameObject platform = MainController.currentPlatform;
		Platform pf = platform.GetComponent<Platform>();
		List<GameObject> obstList = pf.getObstList();
		foreach (GameObject obj in obstList)
		{
			if (obj == null) continue;
			Vector3 currentPosition = obj.transform.position;
			float currentZ = currentPosition.z;
			float currentX = currentPosition.x;
			float distanceZ = currentZ - z;
			float distanceX = currentX - x;
			if (distanceZ < zOffsetPosition && distanceZ > 0
				&& Mathf.Abs(distanceX) < xOffsetPosition)
			{
				returnObstList.Add(obj);
			}
		}
		return returnObstList;
	}

	private void UltPickupStop()
	{
		if (UltIsPickup)
		{
			//收集完成再释放
			if (ultSkillEntity.hasUltPickup)
			{
				// An ult that has pickup itself ends by blasting obstacles up to 300 ahead and 50
				// to either side, with one bomb sound if any are found.
				List<GameObject> objList = GetRangeObst(300, 50);
				UltIsHitting = true;
				if (objList != null && objList.Count > 0)
				{
					ultEffectAudioSource.PlayOneShot(bombAudioClip);
				}
				foreach (GameObject gameObj in objList)
				{
					CarObstControll carObst = gameObj.GetComponent<CarObstControll>();
					carObst.HitFlyDirMsg();
				}
				UltIsHitting = false;
			}
			UltIsPickup = false;
			GameObject Effect = transform.FindChild("UltSkillEffect/UltPickupEffect").gameObject;
			// Destroy takes effect at the end of the frame, so childCount stays steady during the
			// loop.
			for (int i = 0; i < Effect.transform.childCount; i++)
			{
				GameObject effect = Effect.transform.GetChild(i).gameObject;
				UnityEngine.Object.Destroy(effect);
			}
			moveSpeed -= 50;
			CameraDistance -= 8f;
		}
	}

	private void UltHitObst()
	{
		UltIsHitting = true;
	}

	private void UltHitObstStop()
	{
		// Blasts obstacles up to 400 ahead and 50 to either side, playing the bomb sound once if
		// any are found.
		List<GameObject> bombList = GetRangeObst(400, 50);
		if (bombList != null && bombList.Count > 0)
		{
			ultEffectAudioSource.PlayOneShot(bombAudioClip);
		}
		foreach (GameObject gameObj in bombList)
		{
			CarObstControll carObst = gameObj.GetComponent<CarObstControll>();
			carObst.HitFlyDirMsg();
		}
		UltIsHitting = false;
	}

	private void UltSpeedUp()
	{
		if (UltIsSpeedUp == false)
		{
			CameraDistance += 20f;
			moveSpeed += 120;
			UltIsSpeedUp = true;
			GameObject effect = null;
			if (ultSkillEntity.hasTmpUltSpeedUp)
			{
				effect = ResourcesFactory.GetInstance().CreateSpeedUpEffect();
			}
			else
			{
				effect = ResourcesFactory.GetInstance().CreateUltSkillEffect(carEntity.name);
			}
			effect.transform.parent = this.transform.FindChild("UltSkillEffect/UltSpeedUpEffect");
			effect.transform.position = this.transform.position;
		}
	}

	private void UltSpeedUpStop()
	{
		if (UltIsSpeedUp)
		{
			UltIsSpeedUp = false;
			GameObject Effect = transform.FindChild("UltSkillEffect/UltSpeedUpEffect").gameObject;
			for (int i = 0; i < Effect.transform.childCount; i++)
			{
				GameObject effect = Effect.transform.GetChild(i).gameObject;
				UnityEngine.Object.Destroy(effect);
			}
			// Clamps at zero, e.g. 15 becomes 0 rather than -5, while speed still drops by the
			// full 120.
			if ((CameraDistance - 20) <= 0)
			{
				CameraDistance = 0f;
			}
			else
			{
				CameraDistance -= 20f;
			}
			moveSpeed -= 120;
		}
	}

	private void UltHidden()
	{
		if (UltIsHidden == false)
		{
			// UltIsHidden stays true until UltHiddenStop at the end of the ult, so each release
			// blinks once.
			StartCoroutine(UltSkillCarHidden(ultSkillEntity.lifeTime, 0));
			UltIsHidden = true;
		}
	}
	private IEnumerator UltSkillCarHidden(float time, int hiddenIndex)
	{
		// Scales this whole object, so the car and its effect children vanish together.
		if ((hiddenIndex % 2) == 0)
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		if ((hiddenIndex % 2) == 1)
		{
			transform.localScale = new Vector3(0f, 0f, 1f);
		}
		// time goes down 0.02 per 0.02 s step, so the blink lasts about lifeTime seconds and ends
		// at full scale.
		if (time <= 0f)
		{
			transform.localScale = new Vector3(1, 1, 1);
			yield return null;
		}
		else
		{
			hiddenIndex++;
			yield return new WaitForSeconds(.02f);
			time -= 0.02f;
			StartCoroutine(UltSkillCarHidden(time, hiddenIndex));
		}
	}
	private void UltHiddenStop()
	{
		UltIsHidden = false;
	}


	//声音控制
	IEnumerator AudioHandle()
	{
		// Plays this object's clip after 0.3 s; 3 s later it clears that clip and starts the
		// camera's background source if there is one.
		yield return new WaitForSeconds(0.3f);
		audioSource.Play();
		yield return new WaitForSeconds(3.0f);

		audioSource.clip = null;
		//环境背景音乐
		AudioSource bgAudioSource = Camera.main.GetComponent<AudioSource>();
		if (bgAudioSource != null)
		{
			bgAudioSource.Play();
		}
	}

	private void StopAudio()
	{
		// Pause keeps the playback position, so PlayAudio resumes both sources where they stopped.
		audioSource.Pause();
		AudioSource bgAudioSource = Camera.main.GetComponent<AudioSource>();
		if (bgAudioSource != null)
		{
			bgAudioSource.Pause();
		}
	}
	private void PlayAudio()
	{
		audioSource.UnPause();
		AudioSource bgAudioSource = Camera.main.GetComponent<AudioSource>();
		if (bgAudioSource != null)
		{
			bgAudioSource.UnPause();
		}
	}
	private IEnumerator DelayCloseAudio()
	{
		yield return new WaitForSeconds(1.0f);
		audioSource.Stop();
		audioSource.clip = null;
	}

	//延迟生效Collider
	private IEnumerator DelayTranCollider()
	{
		yield return new WaitForSeconds(1.0f);
		isTraining = false;
		// isTraining allows jumps again after 1 s; the car collider only comes back after 3 s, and
		// not at all if the player has transformed again.
		yield return new WaitForSeconds(2.0f);
		if (animationMgr.isTran == false)
		{
			carBeastColliderMgr.TranCar();
		}
		// Puts the body back at height 0 after the 3 s, whether or not the collider was switched.
		transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);
	}


	private void mouseEventHandler()
	{
		// sub is non-zero only on the frame of release, and the larger axis picks the action: e.g.
		// a drag of (80, 30) moves right, (-20, 90) jumps, a downward drag or a tie does nothing.
		Vector3 sub = Vector3.zero;
		if (Input.GetMouseButtonDown(0))
		{
			lastMouseDownPos = Input.mousePosition;
		}

		if (Input.GetMouseButtonUp(0))
		{
			sub = Input.mousePosition - lastMouseDownPos;
		}

		if (Mathf.Abs(sub.x) < 50 && Mathf.Abs(sub.y) < 50)
		{

		}

		if (Input.GetKeyDown(KeyCode.D)
		    || (Mathf.Abs(sub.x) > Mathf.Abs(sub.y) && sub.x > 0)
		    )
		{
			ControllMoveRight();
		}

		if (Input.GetKeyDown(KeyCode.A)
		    || (Mathf.Abs(sub.x) > Mathf.Abs(sub.y) && sub.x < 0)
		    )
		{
			ControllMoveLeft();
		}

		if (Input.GetKeyDown(KeyCode.W)
		    || (Mathf.Abs(sub.y) > Mathf.Abs(sub.x) && sub.y > 0)
		    )
		{
			ControllMoveJump();
		}

		if (Input.GetKeyDown(KeyCode.E))
		{
			ControllTran();
		}

	}

	private string GetPlatformOS()
	{

		PlatformOS = "ANDROID";

		return PlatformOS;
	}

}

/*
 * Plays a car-beast model's clips and particle effects, choosing ground clips or Fly clips by the
 * isTran flag. Each movement method plays one clip at once through PlayAnimation. It often queues
 * a follow-up pose (MoveUp or FlyMoveUp) through PlayQueued, and fires the effect held by a child
 * object named after the clip. Tran, TranOnly and ARTran flip isTran, so every later movement call
 * switches to the other clip set.
 */
using UnityEngine;

public class AnimationMgr : MonoBehaviour
{
	/** 是否播放碰撞特效 */
	public bool isPlayEffect {get;set;}
	/** 是否先播放短跑动画 */
	public bool isFullEnergy {get;set;}

	/** 是否变身 */
	public bool isTran {get;set;}

	/// <summary>
	/// Component every instance play call goes through; when it is null, PlayAnimation and
	/// PlayQueued do nothing.
	/// </summary>
	private Animation animation;
	/// <summary>
	/// Root object whose direct children, named after clips, hold the particle effects that
	/// PlayParticle starts.
	/// </summary>
	private GameObject carBeast;
	private bool isTraining = false;

	/// <summary>
	/// MoveLeft and MoveRight queue the MoveUp return pose only when this is set and is not
	/// "YANLONG"; a null name also skips it.
	/// </summary>
	public string carBeastName;

	/// <summary>
	/// Starts in car form with effects enabled, so the first movement calls use ground clips and
	/// play particles.
	/// </summary>
	public AnimationMgr (GameObject carBeast, Animation animation)
	{
		this.isTran = false;
		this.animation = animation;
		this.carBeast = carBeast;

		this.isPlayEffect = true;
	}

	/// <summary>
	/// Replays the resting pose of the current form: TranCar in beast form, MoveUp in car form.
	/// </summary>
	public void Reset() {
		
		if (isTran) {
			this.PlayAnimation(AnimationName.TranCar.ToString());
		} else {
			this.PlayAnimation (AnimationName.MoveUp.ToString ());
		}
	}

	/// <summary>
	/// Car to beast plays TranBeast with the TranBeast and FlyMoveForward effects, then queues
	/// FlyMoveUp. Beast to car plays TranCar with the TranCar and MoveForward effects and queues
	/// nothing.
	/// </summary>
	public void Tran() {
		if (!isTran) {
			this.PlayAnimation (AnimationName.TranBeast.ToString ());
			this.isTran = true;
			PlayParticle (AnimationName.TranBeast.ToString ());
			PlayParticle (AnimationName.FlyMoveForward.ToString ());
			this.PlayQueued (AnimationName.FlyMoveUp.ToString ());
		} else {
			this.PlayAnimation (AnimationName.TranCar.ToString ());
			PlayParticle (AnimationName.TranCar.ToString ());
			PlayParticle (AnimationName.MoveForward.ToString ());
			this.isTran = false;
		}
	}

	/// <summary>
	/// Same form toggle as Tran but with no particles and no queued clip.
	/// </summary>
	public void TranOnly() {
		if (!isTran) {
			this.PlayAnimation (AnimationName.TranBeast.ToString ());
			this.isTran = true;
		} else {
			this.PlayAnimation (AnimationName.TranCar.ToString ());
			this.isTran = false;
		}
	}

	/**
	 * 客户演示使用
	 */
	public void ARTran() {
		// Differs from Tran only in the car-to-beast branch: the effect comes from the
		// "ARTranBeast" child and no FlyMoveUp is queued.
		if (!isTran) {
			this.PlayAnimation (AnimationName.TranBeast.ToString ());
			this.isTran = true;
			PlayParticle ("ARTranBeast");
			PlayParticle (AnimationName.FlyMoveForward.ToString ());
		} else {
			this.PlayAnimation (AnimationName.TranCar.ToString ());
			PlayParticle (AnimationName.TranCar.ToString ());
			PlayParticle (AnimationName.MoveForward.ToString ());
			this.isTran = false;
		}
	}
	
	public void MoveLeft() {

		// 禁止在TransCar动画还在播放中，进入MoveLeft
		if (isPlaying (AnimationName.TranCar.ToString ())) {
			return;
		}

		// In beast form a FlyMoveUp is always queued after the side move, whatever carBeastName
		// holds.
		if (!isTran) {
			
			this.PlayAnimation (AnimationName.MoveLeft.ToString ());
			PlayParticle (AnimationName.MoveLeft.ToString ());
			//YANLONG在左右走的时候不需要播放归位跳
			if (this.carBeastName != null && !"YANLONG".Equals(this.carBeastName)) {
				this.PlayQueued (AnimationName.MoveUp.ToString ());
			}
		} else {
			this.PlayAnimation (AnimationName.FlyMoveLeft.ToString ());
			this.PlayQueued (AnimationName.FlyMoveUp.ToString());
		}
	}
	
	public void MoveRight() {

		// 禁止在TransCar动画还在播放中，进入MoveRight
		if (isPlaying (AnimationName.TranCar.ToString ())) {
			return;
		}

		// Mirrors MoveLeft, using the right-hand clips and effect.
		if (!isTran) {
			this.PlayAnimation (AnimationName.MoveRight.ToString ());
			PlayParticle (AnimationName.MoveRight.ToString ());
			//YANLONG在左右走的时候不需要播放归位跳
			if (this.carBeastName != null && !"YANLONG".Equals(this.carBeastName)) {
				this.PlayQueued (AnimationName.MoveUp.ToString ());
			}
		} else {
			this.PlayAnimation (AnimationName.FlyMoveRight.ToString ());
			this.PlayQueued (AnimationName.FlyMoveUp.ToString());
		}
	}

	public void MoveUp ()
	{
		if (!isTran) {
			this.PlayAnimation (AnimationName.MoveUp.ToString ());
			PlayParticle (AnimationName.MoveUp.ToString ());
		} else {
			this.PlayAnimation (AnimationName.FlyMoveUp.ToString ());
			PlayParticle (AnimationName.FlyMoveUp.ToString ());
		}
	}

	/// <summary>
	/// Only car form queues MoveUp after the jump; FlyJump leaves the model in its last pose.
	/// </summary>
	public void Jump() {
		if (!isTran) {
			this.PlayAnimation (AnimationName.Jump.ToString ());
			PlayParticle (AnimationName.Jump.ToString ());
			this.PlayQueued (AnimationName.MoveUp.ToString ());
		} else {
			this.PlayAnimation (AnimationName.FlyJump.ToString ());
			PlayParticle (AnimationName.FlyJump.ToString ());
		}
	}

	/// <summary>
	/// Only car form queues MoveUp after the forward move; FlyMoveForward queues nothing.
	/// </summary>
	public void MoveForward() {
		if (!isTran) {
			this.PlayAnimation (AnimationName.MoveForward.ToString ());
			PlayParticle (AnimationName.MoveForward.ToString ());
			this.PlayQueued (AnimationName.MoveUp.ToString ());
		} else {
			this.PlayAnimation (AnimationName.FlyMoveForward.ToString ());
			PlayParticle (AnimationName.FlyMoveForward.ToString ());
		}
	}

	public void MoveStop() {
		if (!isTran) {
			this.PlayAnimation (AnimationName.Stop.ToString ());
			PlayParticle (AnimationName.Stop.ToString ());
		} else {
			this.PlayAnimation (AnimationName.FlyStop.ToString ());
			PlayParticle (AnimationName.FlyStop.ToString ());
		}
	}

	public bool isPlaying(string name) {
		return animation.IsPlaying (name);
	}

	public void StopAll() {
		animation.Stop ();
	}

	/**
	 * 播放Managed Animation
	 */
	public void PlayAnimation(string name) {
		// The indexer returns null for an unknown clip name, so a missing clip is skipped instead
		// of played. A clip that is already playing is left alone.
		if (this.animation != null 
			&& !this.animation.IsPlaying (name) 
			&& this.animation [name] != null ) {
			this.animation.Play (name);
		}
	}

	/**
	 * 以QueueMode播放Animation
	 */
	public void PlayQueued(string name) {
		// Queued with the default QueueMode.CompleteOthers, so the clip starts once the current
		// clips finish. A clip already playing is not queued again.
		if (this.animation != null 
			&& !this.animation.IsPlaying(name) 
			&& this.animation[name] != null ) {
			this.animation.PlayQueued (name);
		}
	}

	/**
	 * ManagedAnimation
	 * */
	public static void PlayAnimation(Animation a, string name) {
		if (a != null 
			&& !a.IsPlaying(name) 
			&& a[name] != null ) {
			a.Play (name);
		}
	}

	/**
	 * 以QueueMode播放Animation
	 * */
	public static void PlayQueued(Animation a, string name) {
		// Guards only against a clip that is already playing.
		if (!a.IsPlaying(name)) {
			a.PlayQueued (name);
		}
	}

	/**
	 * 播放牧畜子物体上对应名称的特效
	 * */
	private void PlayParticle(string name) {
		// Turning isPlayEffect off silences the particles of every movement method but leaves the
		// clips playing.
		if (!isPlayEffect) {
			return;
		}

		// Looks up a direct child with exactly this name; a clip with no matching child simply has
		// no effect.
		Transform t = this.carBeast.transform.Find (name);
		if (t == null) {
			return;
		}

		GameObject effect = carBeast.transform.Find (name).gameObject;

		ParticleSystem particle = effect.GetComponent<ParticleSystem> ();
		// The object is activated before its systems are played.
		effect.SetActive (true);

		if (particle != null) {
			// 其他没有的参数就用Script面板上的设定，调整起来还是比直接调scrip坐标来的快
			particle.Play (true);
		}

		// GetComponentsInChildren includes the effect object itself and its active children, so
		// each of those systems is started again.
		ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in particles) {
			p.Play ();
		}
	}
}

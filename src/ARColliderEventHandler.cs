/*
 * Drives the legacy Animation on the sibling "CarBeast" model between two forms. Each ControllTran
 * call flips between a beast-transform clip followed by flying clips, and a car-transform clip
 * followed by driving, stop and two jumps. Awake finds the model through the parent, so this
 * component must sit beside "CarBeast".
 */
using UnityEngine;

public class ARColliderEventHandler : MonoBehaviour
{

	private Animation animation;
	private AnimationMgr animationMgr;
	private bool isTran = false;
	public  UserModel user = null;



	void Awake()
	{
		var carBeast = transform.parent.Find("CarBeast").gameObject;
		animation = carBeast.GetComponent<Animation> ();
		animationMgr = new AnimationMgr (carBeast, animation);
	}


	void Start()
	{

	}


	/// <summary>
	/// isTran records which sequence ran last. The else branch stops all clips first, so the car
	/// sequence starts at once instead of waiting behind the queued flying clips.
	/// </summary>
	void ControllTran()
	{
		if (!isTran) {
			PlayAnimation ((AnimationName.TranBeast).ToString());
			PlayQueued ((AnimationName.FlyMoveForward).ToString());
			PlayQueued ((AnimationName.FlyMoveUp).ToString());
			PlayQueued ((AnimationName.FlyStop).ToString());
			isTran = true;
		} else {
			animation.Stop ();
			if(!animation.IsPlaying((AnimationName.TranCar).ToString()))
			{
				PlayAnimation ((AnimationName.TranCar).ToString());
				PlayQueued ((AnimationName.MoveForward).ToString());
				PlayQueued ((AnimationName.Stop).ToString());
				PlayQueued((AnimationName.Jump).ToString());
				PlayQueued((AnimationName.Jump).ToString());
			}
			isTran = false;
		}
	}

	void PlayAnimation(string name)
	{
		if (!animation.IsPlaying (name)) {
			animation.Play(name);
		}
	}

	/// <summary>
	/// Queues the clip to play after the current ones, unless that clip is already playing when
	/// this is called.
	/// </summary>
	void PlayQueued(string name)
	{
		if(!animation.IsPlaying(name))
		{
			animation.PlayQueued(name);
		}
	}

}

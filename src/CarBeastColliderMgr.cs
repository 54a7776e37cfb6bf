/*
 * Swaps between two collider objects for the car and beast forms, keeping one active: the
 * constructor and TranCar enable the car collider, and TranBeast enables the beast collider
 * instead.
 */
using UnityEngine;

public class CarBeastColliderMgr : MonoBehaviour
{

	public CarBeastColliderMgr (GameObject player, GameObject carCollider, GameObject beastCollider)
	{
		this.player = player;
		this.carCollider = carCollider;
		this.beastCollider = beastCollider;
		init ();
	}

	GameObject carCollider;
	GameObject beastCollider;

	GameObject player;

	private void init() {
		this.carCollider.SetActive (true);
		this.beastCollider.SetActive (false);
	}

	public void TranCar() {
		this.carCollider.SetActive (true);
		this.beastCollider.SetActive (false);
	}

	public void TranBeast() {
		this.carCollider.SetActive (false);
		this.beastCollider.SetActive (true);
	}
}

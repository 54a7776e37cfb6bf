/*
 * Each frame while the game state is PLAYING, this eases the object's z toward a target derived
 * from the player, keeping x and y as they are. The player is found by the Player tag in Awake, so
 * it must exist by then.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
	private Vector3 offset;

	private int speed = 5;

	private GameObject player;

	private bool isStart;

	private float startZ = 38f;

	private float offsetZ;

	private Vector3 playerPos;

	private PlayerParkour playerParkour;

	private void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		playerParkour = player.GetComponent<PlayerParkour>();
		playerPos = player.transform.position;
	}

	private void Update()
	{
		playerPos = player.transform.position;
		offsetZ = playerPos.z - transform.position.z;
		offsetZ -= playerParkour.CameraDistance + startZ;
		if (MainController.gameState == GameState.PLAYING)
		{
			float z = player.transform.position.z + offsetZ;
			// Lerp by deltaTime * 5 closes about 8% of the remaining gap per frame at 60 fps, so
			// the object eases in rather than snapping.
			float z2 = Mathf.Lerp(transform.position.z, z, Time.deltaTime * speed);
			transform.position = new Vector3(transform.position.x, transform.position.y, z2);
		}
	}
}

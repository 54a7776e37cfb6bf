/*
 * Plays a one-time tumbling hop: the object spins on two axes every frame, rises while moving
 * toward negative x and forward in z for 0.65 s, then drops straight down for another 0.65 s and
 * resets its rotation.
 */
using UnityEngine;

public class HitRotation : MonoBehaviour {

    public float SpinSpeed = 90f;
	public float Height = 20f;
    public int Speed = 8;
	private float AutoPickupMoveSpeed = 400f;
	internal float OriginalPosition;
	internal float Phase;
    public bool isAutoPickuping{get;set;}
	public string energyType;
	private float DistanceToPlayer;
    private bool isJumpUp = true;
    private bool isJumpDown = false;
    private float jumpUpTime = 0.65f;
    private float jumpSpeed = 80;

	void Start()
	{
		Phase = Random.value;
		OriginalPosition = transform.position.y;
	}
	
	// Update is called once per frame
	void Update (){
        transform.Rotate(-250 * Time.deltaTime, 250*Time.deltaTime, 0, Space.Self);
        if(isJumpUp){
            jumpUpTime-=Time.deltaTime;

            if(jumpUpTime>0.65)
                return;
            // At these rates the rise covers about 39 units in negative x, 52 units up and 78
            // units in z.
            transform.position = new Vector3(transform.position.x-60 * Time.deltaTime,
            transform.position.y + Time.deltaTime * jumpSpeed,
            transform.position.z+120*Time.deltaTime);

            if(jumpUpTime<=0){
                jumpUpTime = 0.65f;
                isJumpUp = false;
                isJumpDown = true;
            }
        }
        // Falls at the same 80 units per second for 0.65 s, ending near the starting height. The
        // spin at the top of Update continues after the rotation reset.
        if(isJumpDown){
            jumpUpTime -= Time.deltaTime;
            if(jumpUpTime<=0){
                jumpUpTime = 0.55f;
                isJumpDown = false;
                transform.rotation = Quaternion.identity;
            }
            transform.position = new Vector3(transform.position.x,
                                             transform.position.y - Time.deltaTime*jumpSpeed,
                                             transform.position.z);
        }
	}

}

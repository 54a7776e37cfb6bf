/*
 * Energy pickup that spins about the world up axis and, depending on its mode, either orbits
 * another object or bobs in place. AutoPickup switches it to a coroutine that flies it toward the
 * player, which stops both the orbit and the bob. DoInit restores the default bobbing mode when
 * the pickup is reused.
 */
using UnityEngine;
using System.Collections;

public class Energy : MonoBehaviour
{
    private float SpinSpeed = 300f;
    private float Height = 3f, 
    Speed = 6;
    private float AutoPickupMoveSpeed = 400f;
    internal float OriginalPosition;
    internal float Phase;
    public bool isAutoPickuping{get;set;}
    private GameObject player;
    public string energyType;
	private float DistanceToPlayer;
    public bool IsFloat = true;
    public bool IsAroundRotate = false;
    private GameObject AroundRotateObject;
	// Use this for initialization
	void Start(){
        Phase = Random.value;
        OriginalPosition = transform.position.y;
        // Start calls DoInit, so DoInitAroundRotate only takes effect when it is called after
        // Start has run.
        DoInit();
	}
    public void DoInit(){
        IsAroundRotate = false;
        IsFloat = true;
        isAutoPickuping = false;
    }

    public void DoInitAroundRotate(GameObject AroundRotateObject){
        IsAroundRotate = true;
        this.AroundRotateObject = AroundRotateObject;
    }

	// Update is called once per frame
	void Update (){
        transform.Rotate(Vector3.up, SpinSpeed * Time.deltaTime, Space.World);

        if (IsAroundRotate && !isAutoPickuping)
        {
            transform.RotateAround(AroundRotateObject.transform.position, Vector3.up, 300f*Time.deltaTime);
        }

        // The bob has an amplitude of Height / 2 = 1.5 units around the height recorded in Start.
        if( !isAutoPickuping && IsFloat && !IsAroundRotate){
		    transform.position = new Vector3(transform.position.x,
		                                    OriginalPosition + Mathf.Sin((Time.time + Phase) * Speed) * Height / 2,
		                                    transform.position.z);
        }
	}

    public void AutoPickup()
    {
        isAutoPickuping = true;
        player = GameObject.FindGameObjectWithTag("Player");
        try{
            // Coroutines cannot start on an inactive object, so an inactive pickup only gets its
            // flag set.
            if (this.gameObject.activeSelf)
                StartCoroutine(AutoMove());
        }catch(System.Exception e){
            Debug.Log("StartCoroutine(AutoMove()) Exception" + e.Message);
        }
    }

    IEnumerator AutoMove()
    {    
        while (isAutoPickuping)
        {
            // Aims at a point 5 units behind the player in z and recomputes it each frame, so the
            // pickup follows a moving player.
            Vector3 targetPos = player.transform.position;
            targetPos.z = targetPos.z - 5.0f;
            transform.LookAt(targetPos);
            float currentDist = Vector3.Distance(transform.position, targetPos);
            // The 10-degree pitch sets each step off the direct line. Because the aim is renewed
            // every frame, the path curves in toward the target.
            transform.rotation = transform.rotation * Quaternion.Euler(-10f,0f,0f);
            if (currentDist < 1)
            {
                isAutoPickuping = false;
            }

            // The step is capped at the current distance, so at 400 units per second the pickup
            // never passes the target. The loop ends after the frame in which the distance drops
            // below 1.
            transform.Translate(Vector3.forward * Mathf.Min(AutoPickupMoveSpeed * Time.deltaTime, currentDist));
            yield return null;
        }
    }
}

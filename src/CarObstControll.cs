/*
 * Controls a pooled traffic car obstacle. Init prepares each spawn: lane speed, whether the car
 * may change lanes, colliders on, and the player reference. While the game is PLAYING, Update
 * returns the car to its cache once it is far behind the player and lets it swerve toward the
 * player's lane when the way is clear. In any state it plays a knocked-away flight or a short
 * impact drift. BombFlyMsg lets a bomb car send nearby cars flying through HitFlyMsg.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Parkour.Env;

public class CarObstControll : MonoBehaviour
{
    private bool hasImpact = false;
    private ImpartDir dir = ImpartDir.NONE;
    public float impactMoveSpeed = 10;
    private float impactMoveTime = 0.9f;
    private float moveSpeed = 5;
    public bool isMovable = true;
    public bool isHoriMove = false;
    // The view's isHoriMove, which Init draws from again for each spawn.
    private bool canHoriMove;
    private GameObject player;
    private int laneIndex =0;

    public bool IsEnergyAround{ get; set;}
    public bool isBombCar = false;

    public bool isRotatePos = false;
    public int[] specPos;

    bool isMoving = false;
    private float MoveHorizontalDist = 14f;
    private int MoveHorizontalDir = 0;

    private bool isHitFly = false;
    private float hitFlyTime = 1f;
    private int FlyDir = 1;

    void Awake()
    {
        // Init overwrites isHoriMove on each spawn, so this copy keeps the value it restores.
        canHoriMove = isHoriMove;
    }

    public void Init(int index)
    {
        isHitFly = true;
        hitFlyTime = 1f;
        laneIndex = index;
        // Lower lane indexes get higher speeds. Index 2 gives 20 plus 0, 1 or 2 from the integer
        // roll, so 20 to 22.
        moveSpeed = (6 - laneIndex) * 5;
        isMoving = false;
        moveSpeed+=Random.Range(0, 3);
        MoveHorizontalDist = 14f;
        isHoriMove = canHoriMove;
        if(isHoriMove){
            // Rolls 7 to 9 turn lane changes off, so a car set up to change lanes keeps that
            // ability on 7 of 10 spawns.
            int random = Random.Range(0, 10);
            if(random>=7)
                isHoriMove = false;
        }
        isHitFly = false;
        BoxCollider boxCollider = this.GetComponent<BoxCollider>();
        // Re-enables the colliders that HitFlyMsg turned off, so a reused car can be hit again.
        if(boxCollider!=null)
            boxCollider.enabled = true;
        CapsuleCollider capsuleCollider = this.GetComponent<CapsuleCollider>();
        if(capsuleCollider!=null)
            capsuleCollider.enabled = true;
        player = GameObject.FindGameObjectWithTag ("Player");
    }


    // Update is called once per frame
    void Update()
    {
        if (MainController.gameState == GameState.PLAYING)
        {
            if(player == null){
                player = GameObject.FindGameObjectWithTag ("Player");
            }
            // A car more than 300 units behind the player goes back to the cache, but the rest of
            // this frame still runs.
            if (transform.position.z + 300 < player.transform.position.z)
            {
                DestroySelf();
            }

            Moving();
        }
        // A flight takes precedence over an impact, and neither waits for the PLAYING state.
        // Impacts never move bomb cars.
        if(isHitFly && isMovable){
            DoHitFly();
        }
        else if (hasImpact && !isBombCar && isMovable)
        {
            //have impact, then do some move
            DoImpact();
        }
    }

    public void BombFlyMsg(){
        if(!isBombCar){
            return;
        }
        float x = this.transform.position.x;
        float z = this.transform.position.z;
        List<GameObject> nearObst = new List<GameObject>();

        List<GameObject> gameObjs = MainController.currentPlatform.GetComponent<Platform>().getObstList();
        foreach (GameObject obst in gameObjs)
        {
            if(obst==null)
                continue;
            CarObstControll control = obst.GetComponent<CarObstControll>();
            if (control == null)
                continue;
            float xO = obst.transform.position.x;
            float zO = obst.transform.position.z;
            // Selects cars within 20 units sideways and from 20 behind to 350 ahead of this car. A
            // car at the same spot also passes, so if the list holds this car it is knocked away
            // too.
            if(Mathf.Abs(x-xO)<20 && zO-z<350 && zO - z > -20)
                control.HitFlyMsg();

        }
    }

    /// <summary>
    /// Destroies the self.
    /// </summary>
    void DestroySelf(){
        EnvCacheMember envCacheMember = this.gameObject.GetComponent<EnvCacheMember>();
        if(envCacheMember!=null)
            envCacheMember.DestroySelf();
    }

    private void Moving(){
        float xP = player.transform.position.x;
        float zP = player.transform.position.z;

        float xO = transform.position.x;
        float zO = transform.position.z;

        // A positive diffZ means the car is ahead of the player; a positive diffX means it is on
        // the player's positive-x side.
        float diffZ = zO - zP;
        float diffX = xO - xP;
        if(isMoving && isMovable){
            moveHorizontal();
        }
        // The test diffZ > -100 adds nothing. In effect a car can start a lane change only while
        // it is 230 to 240 units ahead of the player.
        if (diffZ > -100 && isHoriMove && diffZ < 240 && diffZ > 230) {
            // A car 5 to 17 units to one side steers toward the player's x, and only when
            // LaneChangeCheck finds that side clear.
            if(diffX>5 && diffX< 17 && !isMoving ){

                bool can = LaneChangeCheck(-1);
                if(can){
                    MoveHorizontalDir = -1;
                    isMoving = true;
                }
            }
            else if(diffX>-17 && diffX< -5 && !isMoving){
                bool can = LaneChangeCheck(1);
                if(can){
                    MoveHorizontalDir = 1;
                    isMoving = true;
                    moveHorizontal();
                }
            }
        }
    }

    /// <summary>
    /// Slides sideways at 50 units/s. Init resets MoveHorizontalDist, so each car makes at most
    /// one 14-unit shift per spawn; after it, lane speed becomes (6 - laneIndex) * 8.
    /// </summary>
    private void moveHorizontal(){
        if (isMoving && MoveHorizontalDist > 0)
        {
            transform.position = new Vector3(transform.position.x + MoveHorizontalDir*50*Time.deltaTime, transform.position.y, transform.position.z);
            MoveHorizontalDist -= Mathf.Abs(50 * Time.deltaTime);
            // Snaps the remaining distance to zero within 0.1 so the slide stops. A frame's step
            // can exceed what is left, so the car may travel slightly more than 14 units.
            if(MoveHorizontalDist<0.1){
                MoveHorizontalDist = 0;
                moveSpeed = (6 - laneIndex) * 8;
            }
        }
    }

    /// <summary>
    /// The sign of dir picks a ray to the left or right. The change is allowed when a straight
    /// sideways ray of 42 units and a ray angled 30 forward over 50 units meet no Obst-tagged
    /// collider; a hit on the first ray returns false before the second is cast.
    /// </summary>
    private bool LaneChangeCheck(int dir){
        float fdist = 35;
        if(dir<0){
            fdist = -35;
        }
        Vector3 vDir = new Vector3 (fdist, 0, 0);
        List<GameObject> l = LaneChangeDirCheck (vDir,42);
        if (l.Count == 0) {
            vDir = new Vector3 (fdist, 0, 30);
            l = LaneChangeDirCheck (vDir,50);
        } else {
            return false;
        }
        if (l.Count == 0) {
            vDir = new Vector3 (fdist, 0, -30);
            l = LaneChangeDirCheck (vDir,55);
            return true;
        } else {
            return false;
        }
    }

    private List<GameObject> LaneChangeDirCheck(Vector3 dir,float distance){
        RaycastHit hit;
        Ray rightRay = new Ray();
        rightRay.direction = dir;
        // Rays start 15 units behind the car's centre. Only the nearest collider is tested, so an
        // Obst-tagged car behind some other collider goes unseen.
        rightRay.origin = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z-15);
        List<GameObject> objs = new List<GameObject>();
        if (Physics.Raycast(rightRay,out hit, distance) && hit.collider.CompareTag("Obst")) {
            objs.Add(hit.collider.gameObject);
        }
        return objs;
    }

    /// <summary>
    /// For about one second the car spins at 1000 degrees per second about its own x axis and moves
    /// 120 units per second up, forward in z and sideways by FlyDir. It ends roughly 120 units off
    /// on each axis, then returns to the cache.
    /// </summary>
    void DoHitFly(){
        if(isHitFly){
            hitFlyTime -= Time.deltaTime;

            this.transform.Rotate (1000 * Time.deltaTime, 0,0, Space.Self);

            transform.position = new Vector3 (transform.position.x+Time.deltaTime*120*FlyDir, transform.position.y+Time.deltaTime*120, transform.position.z + Time.deltaTime * 120);

            if (hitFlyTime <= 0)
            {
                isHitFly = false;
                Debug.Log ("Hit"+this.gameObject.name);
                DestroySelf ();
            }
        }
    }

    /// <summary>
    /// Starts a flight that lasts for whatever hitFlyTime remains, which Init sets to 1 s. The
    /// colliders go off so the flying car stops triggering hits, and Init turns them back on.
    /// </summary>
    public void HitFlyMsg(){
        isHitFly = true;
        AudioClip clip = ResourcesFactory.GetInstance().CreateBaseAudio ("FlyWay");
        AudioSource source = player.GetComponent <AudioSource> ();
        source.PlayOneShot (clip);
        // Rolls 11 to 19 out of 0 to 19 send the car toward negative x, a chance of 9 in 20.
        int ran = Random.Range (0, 20);
        if (ran > 10)
            FlyDir = -1;
        BoxCollider boxCollider = this.GetComponent<BoxCollider>();
        if(boxCollider!=null)
            boxCollider.enabled = false;
        CapsuleCollider capsuleCollider = this.GetComponent<CapsuleCollider>();
        if(capsuleCollider!=null)
            capsuleCollider.enabled = false;
    }

    /// <summary>
    /// Restarts the flight timer without touching the colliders or playing a sound. Cars left of x
    /// = -2 fly toward negative x.
    /// </summary>
    public void HitFlyDirMsg(){
        isHitFly = true;
        hitFlyTime = 1f;
        if(transform.position.x < -2)
            FlyDir = -1;
    }

    /// <summary>
    /// Impact from passed direction
    /// </summary>
    private void Impact(ImpartDir impartDir)
    {
        // Each impact restarts the 0.9 s timer, so a new impact replaces any drift still in
        // progress.
        this.dir = impartDir;
        this.hasImpact = true;
        this.impactMoveTime = 0.9f;
        Debug.Log("CatObst..Impart");
    }

    /// <summary>
    /// Do the impact.
    /// </summary>
    private void DoImpact()
    {

        //do Back
        if (dir == ImpartDir.BACK)
        {
            // BACK pushes the car forward in z at impactMoveSpeed for 0.9 s, about 9 units at the
            // default speed of 10.
            impactMoveTime -= Time.deltaTime;
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * impactMoveSpeed);
            if (impactMoveTime <= 0)
            {
                hasImpact = false;
                impactMoveTime = 0.9f;
                dir = ImpartDir.NONE;
            }
        }
        // Side impacts yaw the car at 20 degrees per second while pushing it forward.
        // RIGHT_FORWARD and LEFT turn the opposite way to RIGHT and LEFT_FORWARD, and left impacts
        // push 1.2 times as fast. Each branch ends by clearing hasImpact and setting dir to NONE,
        // so only one branch runs for a given impact.
        if (dir == ImpartDir.RIGHT || dir == ImpartDir.RIGHT_FORWARD)
        {
            impactMoveTime -= Time.deltaTime;
            float rotateSpeed = Time.deltaTime * 20;
            if (dir == ImpartDir.RIGHT_FORWARD)
            {
                rotateSpeed *= -1;
            }
            transform.Rotate(Vector3.up * rotateSpeed);
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * impactMoveSpeed);
            if (impactMoveTime <= 0)
            {
                hasImpact = false;
                impactMoveTime = 0.9f;
                dir = ImpartDir.NONE;
            }
        }
        if (dir == ImpartDir.LEFT || dir == ImpartDir.LEFT_FORWARD)
        {
            impactMoveTime -= Time.deltaTime;
            float rotateSpeed = Time.deltaTime * 20;
            if (dir == ImpartDir.LEFT)
            {
                rotateSpeed *= -1;
            }
            transform.Rotate(Vector3.up * rotateSpeed);
            transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + Time.deltaTime * impactMoveSpeed*1.2f);
            if (impactMoveTime <= 0)
            {
                hasImpact = false;
                impactMoveTime = 0.9f;
                dir = ImpartDir.NONE;
            }
        }
    }
}

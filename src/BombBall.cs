/*
 * Floating bomb pickup that bobs in place until HitMsg launches it on a weaving run ahead along z.
 * Update eases it toward a target position leg by leg. SettingTargetPos chooses each next target
 * from MoveCount and from MoveDir, which flips every leg. While launched, touching an Obst-tagged
 * object other than CAR_AROUND plays a burst effect and a sound and hides that object. After
 * MoveOverCount rounds the bomb hides and returns itself to its cache.
 */
using UnityEngine;
using Assets.Scripts.Game.Parkour.Env;

public class BombBall : MonoBehaviour
{
    private float SpinSpeed = 360f;
    private float Height = 3f,
    Speed = 6;
    private float MoveSpeed = 9f;
    internal float OriginalPosition;
    internal float Phase;
    private bool IsMoving,IsOver,IsStart;
    private Vector3 targetPos;
    private int MoveCount = 6,MoveOverCount = 6,MoveDir;
    // Use this for initialization
    void Start()
    {
        // Start runs once per component, so a bomb reused from the cache keeps its first bob phase
        // and baseline height; DoInit resets only the run state.
        Phase = Random.value;
        OriginalPosition = transform.position.y;
    }

    /// <summary>
    /// Call this before a reused bomb is launched again, or IsOver and the counters left from its
    /// previous run carry over.
    /// </summary>
    public void DoInit(){
        IsMoving = false;
        IsOver = false;
        IsStart = false;
        MoveCount = 6;
        MoveOverCount = 6;
    }

    // Update is called once per frame
    void Update()
    {
        // Bobs around the height recorded in Start with amplitude Height / 2 = 1.5 units and a
        // period of 2π / 6 ≈ 1.05 s. Phase offsets each bomb so they do not move in step.
        if (!IsMoving)
            transform.position = new Vector3(transform.position.x,
            OriginalPosition + Mathf.Sin((Time.time + Phase) * Speed) * Height / 2,
            transform.position.z);
        if (IsMoving && !IsOver)
        {
            transform.position = Vector3.Lerp(transform.position, targetPos, MoveSpeed * Time.deltaTime);
            // A leg counts as done once the bomb is within 5 units of the target z and x, since
            // Lerp only approaches the target and would never quite reach it.
            if (targetPos.z-transform.position.z<5f && Mathf.Abs(targetPos.x-transform.position.x)<5f) {
                MoveCount--;
                if (MoveCount == 0)
                {
                    IsMoving = false;
                    MoveCount = 6;
                    // After six legs one round ends and bobbing resumes; this reads as a
                    // six-by-six budget, but only another HitMsg sets IsMoving again after a
                    // round.
                    MoveOverCount--;
                }
                else
                {
                    MoveDir = MoveDir*-1;
                    SettingTargetPos();
                }
                // Checked only when a leg finishes, so the bomb can vanish only at the end of a
                // round.
                if (MoveOverCount == 0)
                {
                    IsOver = true;
                    this.gameObject.SetActive (false);
                    DestroySelf ();
                }
            }
        }
    }

    void DestroySelf(){
        EnvCacheMember envCacheMember = gameObject.GetComponent<EnvCacheMember>();
        if(envCacheMember!=null)
            envCacheMember.DestroySelf();
    }

    void DestroySelf(GameObject g){
        EnvCacheMember envCacheMember = g.gameObject.GetComponent<EnvCacheMember>();
        if(envCacheMember!=null)
            envCacheMember.DestroySelf();
    }

    /// <summary>
    /// Ignored until HitMsg has set IsStart, so an idle bobbing bomb does not blow up cars.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!IsStart)
            return;
        if (other.gameObject.tag == "Obst" && other.gameObject.name != "CAR_AROUND") {
            Debug.Log ("other.gameObject.name:" + other.gameObject.name);
            GameObject carObj = other.gameObject;
            float x = carObj.transform.position.x;
            float z = carObj.transform.position.z;
            float y = carObj.transform.position.y;
            CarObstControll control = other.GetComponent<CarObstControll> ();
            bool isBombCar = control.isBombCar;
            // Reuses a particle system already under the bomb. Only the first hit creates one,
            // parented to the bomb and placed 3 units off the car in x and z, so later blasts
            // replay it where it now sits.
            ParticleSystem thisEffect = this.GetComponentInChildren<ParticleSystem>();
            if(thisEffect==null){
                GameObject obj = ResourcesFactory.GetInstance().CreateCarBombEffect();
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.position = new Vector3 (x+3f, y , z+3f);
                obj.transform.parent = this.transform;
                obj.SetActive(true);
                thisEffect = obj.GetComponent<ParticleSystem>();
            }
            if(!thisEffect.isPlaying){
                thisEffect.Play();
            }

            // The car is hidden at once and its cache entry is marked inactive; the sound plays
            // through the Player's AudioSource.
            other.gameObject.SetActive (false);
            AudioClip clip = ResourcesFactory.GetInstance().CreateBaseAudio ("Bomb");
            GameObject player = GameObject.FindGameObjectWithTag ("Player");
            AudioSource source = player.GetComponent <AudioSource> ();
            source.PlayOneShot (clip);
            DestroySelf(other.gameObject);
            return;
        }
    }

    public void HitMsg(){
        IsStart = true;
        // The integer roll is 0 to 9, so rolls 6 to 9 give direction 1 (4 in 10) and the rest give
        // -1.
        int randomI = Random.Range(0, 10);
        if(randomI>5){
            MoveDir = 1;
        }else{
            MoveDir = -1;
        }
        IsMoving = true;
        SettingTargetPos();
    }

    /// <summary>
    /// A round has six legs, tracked by MoveCount. At 6 the target moves 150 ahead in z. At 5 down
    /// to 2 it moves 90 ahead at x = ±40 and the current height, alternating sides. At 1 only x
    /// changes, to 16 or 30 (or -15 or -30), reusing the last z. Any field a branch does not set
    /// keeps the previous target's value.
    /// </summary>
    private void SettingTargetPos(){
        if(MoveDir == 1){
            MoveDir = 1;
            if(MoveCount == 1){
                int randomI = Random.Range(0, 10);
                if(randomI>3)
                    targetPos.x = 16f;
                else
                    targetPos.x = 30f;             
            }else if(MoveCount == 6){
                targetPos.z = this.transform.position.z + 150f;
            }else{
                targetPos.z = this.transform.position.z + 90f;
                targetPos.y = this.transform.position.y;
                targetPos.x = 40f;
            }
        }else{
            if(MoveCount == 1){
                int randomI = Random.Range(0, 10);
                if(randomI>3)
                    targetPos.x = -15f;
                else
                    targetPos.x = -30f;            
            }else if(MoveCount == 6){
                targetPos.z = this.transform.position.z + 150f;
            }else{
                targetPos.z = this.transform.position.z + 90f;
                targetPos.y = this.transform.position.y;
                targetPos.x = -40f;
            }
        }
    }
}

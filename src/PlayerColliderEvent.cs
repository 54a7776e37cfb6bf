/*
 * Handles the player's trigger contacts in a runner game: obstacle cars, energy pickups, powerups,
 * bomb balls and bomb cars, each acted on only while MainController.gameState is PLAYING. Contacts
 * play sounds that are loaded once in Awake, and some also show a particle effect. Effects come
 * from a pool grouped by effect type: GetEffectByType reactivates an inactive pooled object, or
 * has DoCreateEnvGo build and register a new one. Every 10 frames, Update hands active pooled
 * effects whose particles have finished to their EnvCacheMember.DestroySelf. Awake must find a
 * Player-tagged object, or every trigger is ignored.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Parkour.Env;
using UnityEngine;
public class PlayerColliderEvent : MonoBehaviour
{
    /// <summary>
    /// When true, only the Obst branch is skipped; energy, powerups, bomb balls and bomb cars are
    /// still handled.
    /// </summary>
    public bool ignoreObst = false;
    public bool isCar = true;
    private AudioClip eatUltAudioClip;
    private AudioClip bombAudioClip;
    public AudioClip pickupEnergyAudioClip;
    private AudioClip ImpartBallAudioClip;
    private AudioClip ImpartCarAudioClip;
    private AudioClip BallShootingAudioClip;
    private AudioSource playAudioSource;
    private GameObject player;
    private PlayerParkour playerParkour;

    //采用二级结构的Dictionary来管理对象，按照对象类型分类
    private Dictionary<int, Dictionary<string, GameObject>> cache = new Dictionary<int, Dictionary<string, GameObject>>();
    private UserParkourData parkourData;

    void Awake()
    {
        // If no object has the Player tag, the audio source, PlayerParkour and data model stay
        // null, and OnTriggerEnter returns at its first check.
        player = GameObject.FindGameObjectWithTag("Player");
        initAudio();
        if (player != null)
        {
            playAudioSource = player.GetComponent<AudioSource>();
            playerParkour = player.GetComponent<PlayerParkour>();
            parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();
        }
    }
    //每10帧刷新一次Env缓存，若遇到已播放完效果的未失活对象，则销毁。
    private void Update()
    {
        // For example, the sweep runs on frames 10, 20 and 30 and skips the frames in between.
        if (Time.frameCount % 10 == 0)
        {
            RefreshEffectCache();
        }
    }
    //每10帧刷新缓存，将已经播放完毕未失活的特效销毁。
    private void RefreshEffectCache()
    {
        //遍历env缓存
        foreach (Dictionary<string, GameObject> values in this.cache.Values)
        {
            // Adding to or removing from this inner dictionary while it is being enumerated would
            // make the enumerator throw.
            foreach (GameObject g in values.Values)
            {
                if (g == null)
                {
                    continue;
                }
                //读取env缓存装载对象信息
                EnvCacheMember mem = g.GetComponent<EnvCacheMember>();
                if (mem == null)
                {
                    continue;
                }
                //如果不是激活对象，则略过
                if (!mem.IsActive())
                {
                    continue;
                }
                // GetComponentInChildren also searches the object itself and returns the first
                // system it finds.
                ParticleSystem ps = mem.gameObject.GetComponentInChildren<ParticleSystem>();
                if (ps == null)
                {
                    continue;
                }
                //如果粒子系统未在播放，则销毁
                if (!ps.IsAlive(false))
                {
                    // IsAlive(false) checks only this one system and ignores its child systems, so
                    // an effect is retired once this system has no live particles left.
                    mem.DestroySelf();
                }
            }
        }
    }

    private void initAudio()
    {
        // ImpartCarAudioClip and bombAudioClip are loaded from the same name, so knocking a car
        // and blowing up a bomb car play the same sound.
        this.pickupEnergyAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("ESET_EAT_BIGGOLD");
        this.eatUltAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("EAT_UltPowerup");
        this.bombAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("ImpartCar");
        this.ImpartBallAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("ImpartBall");
        this.ImpartCarAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("ImpartCar");
        this.BallShootingAudioClip = ResourcesFactory.GetInstance().CreateBaseAudio("Shooting");
    }

    /// <summary>
    /// Objects without an EnvCacheMember are left untouched, which is why the powerup branch also
    /// deactivates the object itself.
    /// </summary>
    private void DestroySelf(GameObject g)
    {
        EnvCacheMember mem = g.gameObject.GetComponent<EnvCacheMember>();
        if (mem != null)
        {
            mem.DestroySelf();
        }
    }

    //读取特效对象，若缓存中存在该类型的特效则再次使用，若没有则重新创建
    private GameObject GetEffectByType(int type)
    {
        Dictionary<string, GameObject> sub = null;
        // The inner dictionary is created on the first request for a type. DoCreateEnvGo depends
        // on this, because it indexes cache[type] directly.
        if (!cache.ContainsKey(type))
        {
            sub = new Dictionary<string, GameObject>();
            cache.Add(type, sub);
        }
        else
        {
            sub = cache[type];
        }

        // The first inactive member found in the dictionary's enumeration order is reactivated and
        // returned, so a type's pool grows only while all of its objects are busy.
        foreach (GameObject g in sub.Values)
        {
            if (g == null)
            {
                continue;
            }
            EnvCacheMember mem = g.GetComponent<EnvCacheMember>();
            if (mem == null)
            {
                continue;
            }
            if (!mem.IsActive())
            {
                mem.DoActive();
                return g;
            }
        }

        //没有合适类型可以重用
        EnvCacheMember member = this.DoCreateEnvGo(type);
        member.DoActive();
        return member.gameObject;
    }

    //根据特效类型创建对应的prefab对象
    private EnvCacheMember DoCreateEnvGo(int type)
    {
        GameObject go = null;
        // Only types 1, -3, 11, 12 and 13 give go a value, and go is used without a null check, so
        // callers must pass one of those types.
        switch (type)
        {
            //pickup 特效
            case 1:
                {
                    go = ResourcesFactory.GetInstance().CreatePickupEffect();
                    break;
                }
            //撞爆汽车特效
            case -3:
                {
                    go = ResourcesFactory.GetInstance().CreateCarBombEffect();
                    break;
                }
            //特殊道具特效
            case 11:
            case 12:
            case 13:
                {
                    go = ResourcesFactory.GetInstance().CreatePowerupsEffect();
                    break;
                }
            default:
                {
                    break;
                }
        }
        EnvCacheMember mem = go.AddComponent<EnvCacheMember>();
        mem.Type = type;

        //加入缓存
        Dictionary<string, GameObject> sub = cache[type];
        sub.Add(go.GetHashCode().ToString(), go);
        return mem;
    }

    void OnTriggerEnter(Collider other)
    {
        if (player == null)
        {
            return;
        }
        // Positions are read at the moment of contact. They are used both to place effects and to
        // classify which side the car was hit from.
        float playX = player.transform.position.x;
        float playZ = player.transform.position.z;
        float playY = player.transform.position.y;

        GameObject go = other.gameObject;
        float objX = go.transform.position.x;
        float objZ = go.transform.position.z;
        float objY = go.transform.position.y;

        if (!ignoreObst && other.gameObject.CompareTag("Obst") && MainController.gameState == GameState.PLAYING)
        {
            CarObstControll controll = other.GetComponent<CarObstControll>();
            // During an ult hit, the car is knocked away with no Impact sent to either side. The
            // effect is placed 3 units above the car and parented to the player, so it travels
            // with the player.
            if (playerParkour.UltIsHitting)
            {
                playAudioSource.PlayOneShot(ImpartCarAudioClip);
                controll.HitFlyMsg();

                GameObject eff = GetEffectByType(-3);
                eff.transform.localRotation = Quaternion.identity;
                eff.transform.position = new Vector3(objX, objY + 3, objZ);
                eff.transform.parent = player.transform;
                eff.SetActive(true);
                eff.GetComponent<ParticleSystem>().Play();
            }
            else
            {
                playAudioSource.PlayOneShot(ImpartCarAudioClip);
                //玩家正在前方且左侧障碍车
                if (playX - objX > -1.0f && playX != objX)
                {
                    // The car gets the forward variant only when the player is more than 4 units
                    // ahead in Z. The player always receives plain RIGHT.
                    if (playZ - objZ > 4.0f)
                    {
                        go.SendMessage("Impact", ImpartDir.RIGHT_FORWARD);
                        Debug.Log("RIGHT_FORWARD");
                    }
                    else
                    {
                        go.SendMessage("Impact", ImpartDir.RIGHT);
                        Debug.Log("RIGHT");
                    }
                    player.SendMessage("Impact", ImpartDir.RIGHT);
                }
                //玩家正在前方且右侧障碍车
                if (playX - objX < -1.0f)
                {
                    if (playZ - objZ > 4.0f)
                    {
                        go.SendMessage("Impact", ImpartDir.LEFT_FORWARD);
                    }
                    else
                    {
                        go.SendMessage("Impact", ImpartDir.LEFT);
                    }
                    player.SendMessage("Impact", ImpartDir.LEFT);
                }
                //玩家正在前方且正后方障碍车
                if (playX == objX)
                {
                    //玩家跳起撞车
                    if (playY - objY > 1)
                    {
                        Debug.Log("------Z:" + (playZ - objZ));
                        // This is reached only when the player is more than 1 unit above the car.
                        // If the player is less than 6 units behind it in Z, both sides get
                        // UP_FORWARD; otherwise only the player bounces UP.
                        if (playZ - objZ > -6.0f)
                        {
                            go.SendMessage("Impact", ImpartDir.UP_FORWARD);
                            player.SendMessage("Impact", ImpartDir.UP_FORWARD);
                            Debug.Log("UP_FORWARD");
                        }
                        else
                        {
                            player.SendMessage("Impact", ImpartDir.UP);
                        }
                    }
                        //后方撞车
                    else if (playY == objY)
                    {
                        // Heights must match exactly. If the player is slightly above the car but
                        // not by more than 1, nothing is sent.
                        go.SendMessage("Impact", ImpartDir.BACK);
                        player.SendMessage("Impact", ImpartDir.BACK);
                    }
                }
            }
        }

        //触碰能量豆
		if (other.tag == "Energy" && MainController.gameState == GameState.PLAYING)
        {
            // The energy is counted into the user data, hidden, and its auto-pickup flag cleared
            // before the type-1 effect plays 2 units above it.
            Energy ener = other.gameObject.GetComponent<Energy>();
            parkourData.addEnergy(ener);
            other.gameObject.SetActive(false);
            ener.isAutoPickuping = false;
            //拾取豆特效
            GameObject eff = GetEffectByType(1);
            playAudioSource.PlayOneShot(pickupEnergyAudioClip);
            eff.transform.localRotation = Quaternion.identity;
            eff.transform.position = new Vector3(objX, objY + 2f, objZ);
            eff.transform.parent = player.transform;
            eff.SetActive(true);
            ParticleSystem ps = eff.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Play();
            }
            //销毁对象
            DestroySelf(other.gameObject);

        }
        //能量补充剂
		if (other.tag == "UltPowerups" && MainController.gameState == GameState.PLAYING)
        {
            Debug.Log("Tags.UltPowerups:UltPowerups");
            playAudioSource.PlayOneShot(eatUltAudioClip);
            UltPowerups upo = other.GetComponent<UltPowerups>();
            // The three checks are independent. A powerup type that matches none of them still
            // plays the sound and shows the effect.
            int t = upo.UltPowerupsType;
            if (t == EnumUltPowerupsType.SPEEDUP)
            {
                playerParkour.ControllTmpUltSpeedUpHit();
            }
            if (t == EnumUltPowerupsType.AUTO_PICKUP)
            {
                playerParkour.ControllTmpUltPickup();
            }
            if (t == EnumUltPowerupsType.HAVE_ULTSKILL)
            {
                playerParkour.ControllTmpHaveSkill();
            }
            //创建道具特效
            GameObject eff = GetEffectByType(11);
            eff.transform.localRotation = Quaternion.identity;
            eff.transform.position = new Vector3(objX - 2, objY, objZ + 1f);
            eff.transform.parent = player.transform;
            eff.SetActive(true);
            //销毁对象
            DestroySelf(other.gameObject);
            // Deactivating here hides the item even when DestroySelf found no EnvCacheMember on
            // it.
            other.gameObject.SetActive(false);
        }
        //障碍球
		if (other.tag == "BombBall" && MainController.gameState == GameState.PLAYING)
        {
            // A bomb ball only plays a sound and receives HitMsg; no effect is shown.
            playAudioSource.PlayOneShot(BallShootingAudioClip);
            BombBall body = other.gameObject.GetComponent<BombBall>();
            body.HitMsg();
        }
        //障碍车
        if (other.tag == "BombCar" && MainController.gameState == GameState.PLAYING)
        {
            CarObstControll controll = other.GetComponent<CarObstControll>();
            // Cars tagged BombCar whose isBombCar is false are ignored. Bomb cars get the type -3
            // effect 8 units ahead of the car in Z, plus BombFlyMsg.
            bool isBomb = controll.isBombCar;
            if (isBomb == true)
            {
                playAudioSource.PlayOneShot(bombAudioClip);
                GameObject eff = GetEffectByType(-3);
                eff.transform.localRotation = Quaternion.identity;
                eff.transform.position = new Vector3(objX, objY, objZ + 8.0f);
                eff.transform.parent = player.transform;
                eff.SetActive(true);
                eff.GetComponent<ParticleSystem>().Play();
                controll.BombFlyMsg();
                DestroySelf(other.gameObject);
            }
        }
    }
}

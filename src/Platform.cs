/*
 * Lays out and recycles the pickups and obstacles of one runway segment. DoInit reads the segment
 * length from MainController.ParkourPlatformEntity, then createPowerups walks five lanes, and for
 * each spawn point createTrackPowerups asks EnvGoConfMgr which type belongs at that world Z.
 * GetEnvGoByType then pulls an inactive instance from a static per-type pool, or builds and
 * registers one through DoCreateEnvGo. Each frame, Update compares the player's Z with this
 * segment. It marks the segment current, asks the main camera once for the next segment, and once
 * the player has passed it, calls DestroySelf on each pooled child and deactivates the segment.
 * The pool, the created-object counter and platformLength are static, so all segments share them
 * until ClearEnvGoCache runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Game.Parkour.Env;


public class Platform : MonoBehaviour
{

    /// <summary>
    /// Written by PlatformCreater with its running segment count before DoInit; nothing in this
    /// class reads it.
    /// </summary>
    public int index;
    /// <summary>
    /// Found by tag in Start; Update dereferences it every frame, so an object tagged Player must
    /// exist.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Makes Update send createPlatform only once per DoInit, even though its distance test stays
    /// true on every later frame.
    /// </summary>
    bool isCreateNextPlatform = false;

    /// <summary>
    /// For each new pool instance, DoCreateEnvGo clones one random element of the array that
    /// matches its type, so each array used must be non-empty.
    /// </summary>
    public GameObject[] cloneObst;             //障碍物
    public GameObject[] cloneAroundObst;       //旁边障碍物
    public GameObject[] cloneUltPowerups;
    public GameObject[] cloneBombCar;
    public GameObject[] cloneEnergy;          //能量
    public GameObject cloneBallBomb;


    public GameObject cloneSpeedupHitObstUltPowerups;
    public GameObject clonePickupUltPowerups;
    public GameObject cloneHasSkillUltPowerups;
    public GameObject cloneHighLayer;

    /// <summary>
    /// Filled as objects are placed and replaced with new lists by DoInit, so a list obtained
    /// earlier through a getter keeps the previous layout's contents.
    /// </summary>
    List<GameObject> obstList = new List<GameObject>();
    List<GameObject> energyList = new List<GameObject>();
    /// <summary>
    /// Static, so the value from the latest DoInit is used by Update on every segment.
    /// </summary>
    static float platformLength;
    PlatformEntity platformEntity;
    bool IsCreateUltPowerups = false;
    /// <summary>
    /// Shared count of Bomb and Ball placements; createTrackPowerups stops placing either type once
    /// it reaches 4.
    /// </summary>
    int powerupGoCount;
    /// <summary>
    /// Shared count of the three ult types; a value of 1 blocks any further ult placement on this
    /// segment.
    /// </summary>
    int ultGoCount;

    //不同类型配置缓存
    static Dictionary<int, Dictionary<string, GameObject>> cache = new Dictionary<int, Dictionary<string, GameObject>>();

    /// <summary>
    /// World X position of each of the five lanes, indexed by trackIndex; its length also sets how
    /// many lanes createPowerups fills.
    /// </summary>
    public static int[] xOffsetDist = new int[5] { -29, -15, 0, 16, 30 };

    /// <summary>
    /// Destroys every pooled object of every type and empties the pool, so the next GetEnvGoByType
    /// call builds fresh instances. Null type entries are skipped.
    /// </summary>
    public static void ClearEnvGoCache()
    {
        foreach (var dict in cache.Values)
        {
            if (dict == null)
                continue;
            foreach (var go in dict.Values)
            {
                GameObject.Destroy(go);
            }
        }
        // Restarts the numeric name prefixes and the logged total from zero.
        count = 0;
        cache.Clear();
    }


    /// <summary>
    /// The type's dictionary is created here before any lookup, because DoCreateEnvGo reads
    /// cache[type] with the indexer and would throw for a missing key. Entries that are null or
    /// lack EnvCacheMember are passed over, and the first inactive member found is reactivated with
    /// DoActive and returned.
    /// </summary>
    GameObject GetEnvGoByType(int type)
    {
        Dictionary<string, GameObject> list = null;
        if (!cache.ContainsKey(type))
        {
            list = new Dictionary<string, GameObject>();
            cache.Add(type, list);
        }
        else
        {
            list = cache[type];
        }

        foreach (var data in list.Values)
        {
            if (data == null)
                continue;
            EnvCacheMember go = data.GetComponent<EnvCacheMember>();
            if (go == null)
                continue;
            if (go.IsActive() == false)
            {
                go.DoActive();
                return data;
            }
            else
                continue;
        }

        // No free instance exists, so one is built. DoCreateEnvGo has already added it to the
        // pool, so a later call can reuse it once it reports inactive.
        EnvCacheMember newGo = DoCreateEnvGo(type);
        newGo.DoActive();
        return newGo.gameObject;
    }

    static bool isPreCreateInCache = false;
    /// <summary>
    /// Number of instances created since the last ClearEnvGoCache; it is prefixed to each new
    /// object's name and logged by createPowerups.
    /// </summary>
    static int count;
    /// <summary>
    /// type must be one of the eight values tested below; any other leaves newGameObj null, and the
    /// name assignment then throws.
    /// </summary>
    EnvCacheMember DoCreateEnvGo(int type)
    {
        GameObject newGameObj = null;
        if (type == EnumEnvGOType.Energy)
        {
            GameObject GoObj = cloneEnergy[UnityEngine.Random.Range(0, cloneEnergy.Length)];
            newGameObj = (GameObject)Instantiate(GoObj, Vector3.zero, Quaternion.identity);

            var energy = newGameObj.GetComponent<Energy>();
            if (energy != null)
            {
                // DoInit runs only when an Energy object is first created, not when the pool hands
                // back an existing one.
                energy.DoInit();
            }
        }

        if (type == EnumEnvGOType.Obst)
        {
            GameObject GoObj = cloneObst[UnityEngine.Random.Range(0, cloneObst.Length)];
            newGameObj = (GameObject)Instantiate(GoObj, Vector3.zero, Quaternion.identity);
        }

        if (type == EnumEnvGOType.AroundObst)
        {
            GameObject GoObj = cloneAroundObst[UnityEngine.Random.Range(0, cloneAroundObst.Length)];
            newGameObj = (GameObject)Instantiate(GoObj, Vector3.zero, Quaternion.identity);
        }

        if (type == EnumEnvGOType.Bomb)
        {
            GameObject GoObj = cloneBombCar[UnityEngine.Random.Range(0, cloneBombCar.Length)];
            newGameObj = (GameObject)Instantiate(GoObj, Vector3.zero, Quaternion.identity);
            BombBall carController = newGameObj.GetComponent<BombBall>();
            if (carController != null)
            {
                carController.DoInit();
            }
        }

        if (type == EnumEnvGOType.UltSpeedUpHit)
        {
            newGameObj = (GameObject)Instantiate(cloneSpeedupHitObstUltPowerups, Vector3.zero, Quaternion.identity);
        }

        if (type == EnumEnvGOType.UltPickup)
        {
            newGameObj = (GameObject)Instantiate(clonePickupUltPowerups, Vector3.zero, Quaternion.identity);
        }

        if (type == EnumEnvGOType.UltHasSkill)
        {
            newGameObj = (GameObject)Instantiate(cloneHasSkillUltPowerups, Vector3.zero, Quaternion.identity);
        }

        if (type == EnumEnvGOType.Ball)
        {
            newGameObj = (GameObject)Instantiate(cloneBallBomb, Vector3.zero, Quaternion.identity);
        }

        // Instantiate names the copy after its prefab with "(Clone)" appended, so with count at 5
        // the name becomes "5" followed by that name.
        newGameObj.name = count + newGameObj.name;
        newGameObj.SetActive(true);
        // The added EnvCacheMember is what GetEnvGoByType checks for activity and what Update
        // collects when recycling; Type records the pool key.
        var eb = newGameObj.AddComponent<EnvCacheMember>();
        eb.Type = type;

        var dict = cache[type];
        // Keyed by the object's hash code as text; Dictionary.Add throws if that key is already
        // present for this type.
        dict.Add(newGameObj.GetHashCode().ToString(), newGameObj);
        count += 1;
        return eb;
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    /// <summary>
    /// Called by PlatformCreater whenever a segment is placed or reused.
    /// MainController.ParkourPlatformEntity must be set beforehand. Both counters are reset, so the
    /// Bomb/Ball and ult caps apply per layout.
    /// </summary>
    public void DoInit()
    {
        isCreateNextPlatform = false;
        energyList = new List<GameObject>();
        obstList = new List<GameObject>();
        platformEntity = MainController.ParkourPlatformEntity;
        platformLength = platformEntity.length;

        powerupGoCount = 0;
        ultGoCount = 0;
        createPowerups();
    }

    bool iscreate = false;
    /// <summary>
    /// The segment's own Z is its far end and it spans (l - platformLength, l). With l = 3000 and a
    /// length of 1000, a player at 2500 makes this the current platform. Passing 2000 sends
    /// createPlatform, which happens on entry when the length is 1000 or less. Passing 3100
    /// recycles the segment.
    /// </summary>
    void Update()
    {

        float s = player.transform.position.z;
        float l = this.transform.position.z;

        if (s < l && s > l - platformLength)
            MainController.currentPlatform = this.transform.gameObject;
        if (s > (l - 1000) && isCreateNextPlatform == false)
        {
            isCreateNextPlatform = true;
            // SendMessage calls a method named createPlatform on components of the main camera.
            Camera.main.SendMessage("createPlatform");
        }
        if (s > (l + 100))
        {
            // GetComponentsInChildren without arguments skips inactive children, so only active
            // pooled objects get DestroySelf.
            var goList = this.GetComponentsInChildren<EnvCacheMember>();
            foreach (var go in goList)
            {
                if (go != null)
                {
                    go.DestroySelf();
                }
            }
            // A deactivated segment no longer runs Update until something calls SetActive(true) on
            // it again.
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills every lane with candidate spawn points. The actual type at each point comes from
    /// EnvGoConfMgr by distance, not from the powerUps rows.
    /// </summary>
    void createPowerups()
    {
        // World Z where this segment starts, taken from the transform's current position at call
        // time.
        float srcZ = this.transform.position.z - platformLength; //实际Z轴 相对于世界坐标0
        //buff
        int[][] powerUps = new int[12][]{new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Obst,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.AroundObst,0,0,0},                
                                     new int[]{0,0,0,3,0,0,0},
                                     new int[]{0,0,0,EnumEnvGOType.Ball,0,0,0},
                                     new int[]{EnumEnvGOType.Bomb,0,0,0,EnumEnvGOType.Obst,0,0,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy},
                                     new int[]{EnumEnvGOType.Obst,0,0,0,0,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy},
                                     new int[]{EnumEnvGOType.Obst,0,0,0,0,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy,EnumEnvGOType.Energy}};

        int size = 130;
        //人为调整  
        int pointCount = (int)(platformLength / size);
        // For a length of 1000, pointCount is 7 (1000 / 130 truncated) and dist is about 142.86. A
        // length under 130 gives 0 points, so no lane gets anything.
        float dist = platformLength / pointCount;
        int max = pointCount;

        for (int trackIndex = 0; trackIndex < xOffsetDist.Length; trackIndex++)
        {
            max = pointCount;
            dist = platformLength / pointCount;
            // With size fixed at 130 this branch never runs, so every lane gets the same count.
            if (size >= 145)
            {
                if (trackIndex == 1 || trackIndex == 3)
                {
                    max = max + 2;
                }
                else if (trackIndex == 2)
                {
                    max = max + 4;

                }
                dist = platformLength / max;
            }
            var initDist = UnityEngine.Random.Range(10, 80);
            for (int i = 1; i <= max; i++)   //跑道普通道具生成
            {
                // Random.Range with floats includes both ends, so point i lands between i*dist -
                // 2/3*dist and i*dist. For i = 1 and dist 142.86, that is about 47.6 to 142.9.
                float powZ = i * dist - UnityEngine.Random.Range(0, dist * 2 / 3);
                int indx = UnityEngine.Random.Range(0, powerUps.GetLength(0));
                int[] types = powerUps[indx];
                //为当前跑道 生成道具
                this.createTrackPowerups(srcZ, powZ, trackIndex, types);

            }
        }
        // Reports how many pool instances exist after this layout, including ones created by
        // earlier segments.
        UnityEngine.Debug.Log("TotalGo:" + count);
    }

    void createTrackPowerups(float startZ, float positionZ, int trackIndex, int[] powerups)
    {
        //初始地图地方禁止刷BUFF
        if (startZ + positionZ < 250)
        {
            // Points whose world Z is below 250 get nothing.
            return;
        }

        //从配置中获取当前位置生成什么类型
        int type = EnvGoConfMgr.GetInstance().GetEvnGoType((int)(startZ + positionZ));
        // EnvGoConfMgr can return Empty, which leaves the point blank.
        if (type == EnumEnvGOType.Empty)
            return;

        // The three ult types share one counter, so at most one of them appears per layout.
        if (type == EnumEnvGOType.UltPickup || type == EnumEnvGOType.UltHasSkill || type == EnumEnvGOType.UltSpeedUpHit)
        {
            //超级加速道具 1个 //拾取类型 1个
            if (ultGoCount >= 1)
                return;
        }

        //炸弹球 和炸弹车 子弹只生成4个
        if (type == EnumEnvGOType.Bomb || type == EnumEnvGOType.Ball)
        {
            // Bomb and Ball share this cap of 4; a Ball point rejected by its own roll below does
            // not count toward it.
            if (powerupGoCount >= 4)
                return;
        }

        // Every object sits 60 units further along Z than its point: with startZ 2000 and
        // positionZ 100 it lands at Z 2160.
        float offset = 60;
        // The loop body runs exactly once, so each continue inside it ends this point the way a
        // return would.
        for (int i = 0; i < 1; i++)
        {
            var offSetx = xOffsetDist[trackIndex];
            var offSetz = startZ + positionZ + offset;

            //能量转圈
            if (type == EnumEnvGOType.Energy)
            {
                // Values 0 to 69 of 0 to 99 give a flat row (70%), and the rest give an arc.
                int round = UnityEngine.Random.Range(0, 100);
                if (round < 70)  //平地能量
                {

                    // Four pieces at height 1, spaced 20 apart along Z: offSetz, +20, +40 and +60.
                    var dist = 20;
                    for (int k = 0; k < 4; ++k)
                    {
                        var newGameObj = GetEnvGoByType(type);
                        newGameObj.transform.position = new Vector3(offSetx, 1, offSetz + dist * k);
                        float rand = UnityEngine.Random.Range(0, 60);
                        newGameObj.transform.localRotation = Quaternion.Euler(0, rand, 0);
                        // Assigning transform.parent keeps the world position just set, so the
                        // piece stays in place and moves with the segment afterwards.
                        newGameObj.transform.parent = transform;
                        energyList.Add(newGameObj);
                    }
                }
                else
                {
                    int Number = 6;   //个数
                    float dist = 8;    //间距
                    var init = new Vector3(0, 1, 0);
                    Vector3 v = init;
                    // With 6 pieces and spacing 8, VM = (3 + 0.5) * 8 = 28, the Z midway between
                    // the third and fourth pieces.
                    float VM = v.x + (Number / 2 + ((Number % 2 == 0) ? 0.5f : 1)) * dist;
                    for (int k = 0; k < Number; ++k)
                    {
                        init.z = init.z + dist;
                        // Pieces at Z 8 to 48 get heights 1 + 12 - (z - 28)^2 / 110: about 9.36 at
                        // 8 and 48, and about 12.85 at 24 and 32, so the arc is symmetric.
                        init.y = v.y + 12 - UnityEngine.Mathf.Pow(init.z - VM, 2) / 110;
                        float rand = UnityEngine.Random.Range(0, 60);
                        var newGameObj = GetEnvGoByType(type);
                        newGameObj.transform.localPosition = new Vector3(init.x + offSetx, init.y, init.z + offSetz);
                        newGameObj.transform.localRotation = Quaternion.Euler(0, rand, 0);
                        newGameObj.transform.parent = transform;
                        Energy energy = newGameObj.GetComponent<Energy>();
                        // Only arc pieces are set to not float; the flat branch leaves IsFloat as
                        // it is on the pooled object.
                        energy.IsFloat = false;              //不浮动
                        energyList.Add(newGameObj);
                    }
                }
            }

            // Obstacles are placed with identity rotation, turned by a random yaw only when
            // CarObstControll.isRotatePos is set, then initialised with their lane index.
            if (type == EnumEnvGOType.Obst)     //普通碰撞道具生成  
            {
                var newGameObj = GetEnvGoByType(type);
                CarObstControll carController = newGameObj.GetComponent<CarObstControll>();

                Quaternion rotate = Quaternion.identity;
                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;

                if (carController != null && carController.isRotatePos)
                {
                    // A random yaw of -180 to 180 degrees.
                    rotate = Quaternion.Euler(0,UnityEngine.Random.Range(-180, 180),0);
                    // Set after parenting, so the yaw is relative to the segment.
                    newGameObj.transform.localRotation = rotate;
                }

                if (carController != null)
                {
                    carController.Init(trackIndex);
                }
                obstList.Add(newGameObj);
            }

            //周围碰撞障碍物
            if (type == EnumEnvGOType.AroundObst)
            {
                // Values 0 to 5 of 0 to 9 skip the point, so about 40% of these points get an
                // object.
                int forbidBuffProbability = UnityEngine.Random.Range(0, 10);
                if (forbidBuffProbability <= 5)
                {
                    continue;
                }
                // Maps lanes 0 to 4 to indexes 1, 2, 3, 1 and 2, so side obstacles use only the
                // three inner X offsets (-15, 0, 16).
                offSetx = xOffsetDist[trackIndex % 3 + 1];
                var newGameObj = GetEnvGoByType(type);

                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;

                CarObstControll carController = newGameObj.GetComponent<CarObstControll>();
                if (carController != null)
                {
                    carController.Init(trackIndex);
                }
                obstList.Add(newGameObj);


            }

            //炸弹车
            if (type == EnumEnvGOType.Bomb)
            {
                var newGameObj = GetEnvGoByType(type);

                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;

                // Counts toward the shared Bomb/Ball cap of 4 checked at the top.
                powerupGoCount += 1;
            }

            //超级加速道具生成
            if (type == EnumEnvGOType.UltSpeedUpHit)
            {
                // Sets the shared ult count to 1, so the check at the top rejects later ult points
                // on this layout.
                ultGoCount += 1;
                var newGameObj = GetEnvGoByType(type);

                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;
            }

            //拾取类型道具生成
            if (type == EnumEnvGOType.UltPickup)
            {
                ultGoCount += 1;
                var newGameObj = GetEnvGoByType(type);

                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;
            }

            if (type == EnumEnvGOType.UltHasSkill)
            {
                ultGoCount += 1;
                var newGameObj = GetEnvGoByType(type);
                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;
            }

            //炸弹球
            if (type == EnumEnvGOType.Ball)
            {
                var randRand = UnityEngine.Random.Range(0, 10);
                // Only values 0 to 2 of 0 to 9 go on, so about 30% of Ball points place a ball.
                if (randRand > 2)
                {
                    continue;
                }

                var newGameObj = GetEnvGoByType(type);
                newGameObj.transform.position = new Vector3(offSetx, 0, offSetz);
                newGameObj.transform.localRotation = Quaternion.identity;
                newGameObj.transform.parent = transform;

                powerupGoCount += 1;
            }
        }
    }

    /// <summary>
    /// Draws integers in [start, end) until one is not already in list, adds it and returns it. The
    /// range must contain a value not yet in list, or the loop never ends.
    /// </summary>
    int getRandom(List<int> list, int start, int end)
    {
        int random;
        while (true)
        {
            random = UnityEngine.Random.Range(start, end);
            if (!list.Contains(random))
            {
                list.Add(random);
                return random;
            }
        }
    }

    /// <summary>
    /// Returns the live list itself, which DoInit replaces with a new one.
    /// </summary>
    public List<GameObject> getObstList()
    {
        return obstList;
    }

    public List<GameObject> getEnergyList()
    {
        return energyList;
    }

    List<GameObject> highLayerList = new List<GameObject>();

    public List<GameObject> getHighLayerList()
    {
        return highLayerList;
    }


}

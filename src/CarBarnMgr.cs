/*
 * Holds one shared catalog of selectable cars, each paired with a beast entity, and tracks which
 * car the barn is showing. init builds every entry from fixed ids, names, tiers and energy types.
 * The entries are keyed by name in cars and beasts, and carNameList fixes the browse order.
 * SysData overlays server activation state and descriptions onto those entries. Browsing moves
 * currentCarIndex with wraparound. Each fetch through getCarByName or getInitCarByName
 * instantiates a fresh prefab into the entity's carGameObject and sets currentCarName, which
 * parkourCar uses to load the transformed model.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Server.Game.DTO;
/***
 * 赛车缓存管理器，集中管理赛车数据，缓存到本地
 * *
 * **/
public class CarBarnMgr  {
   
    /// <summary>
    /// Suffix added to a car name to form its PlayerPrefs activation key, e.g. YING_IS_ACTIVE;
    /// doActive writes 1 under it and a repeated init writes 0.
    /// </summary>
    public const string PRE_ACTIVE = "_IS_ACTIVE";
    protected static CarBarnMgr mInstance;//单例实例
    /// <summary>
    /// Set once the first instance exists, so later GetInstance calls return that same object
    /// instead of building another.
    /// </summary>
    static bool hasInstance = false;
    bool isInit = false;
   
    // 赛车实体队列
    private Dictionary<string, CarEntity> cars = new Dictionary<string, CarEntity>();

    // 异兽实体集合
    private Dictionary<string, BeastEntity> beasts = new Dictionary<string, BeastEntity>();

    // 当前赛车索引
    private int currentCarIndex;

    // 当前赛车name
    private string currentCarName ;

    /**
   * 获取单例
   * **/
    public static CarBarnMgr GetInstance()
    {
        if (!hasInstance)
        {
            mInstance = new CarBarnMgr();
            hasInstance = true;
        }
        return mInstance;
    }

    // 无参构造函数 自动初始化车和异兽集合
    public CarBarnMgr() 
    {
        init();
    }

    /// <summary>
    /// These defaults seed every entity built by initOne; field initializers run before the
    /// constructor body, so they are already set when the constructor calls init.
    /// </summary>
    int life = 10;
    float speed = 180;
    float moveHorizontalSpeed = 11;
    float accSpeed = 50;
    float jumpHeight = 20;
    float jumpSpeed = 50;

    string mDefault = "DEFAULT";
    // 初始化所有赛车和异兽
    public void init() {

        string S1 = "S1";
        string S2 = "S2";
        string S3 = "S3";

        // Runs before carNameList is cleared because it walks that list; on the first init the
        // list is still empty, so only a repeated init resets the flags of the previous run's
        // names.
        this.clearPlayerPref();
        this.carNameList.Clear();
        this.cars = new Dictionary<string, CarEntity>();
        this.beasts = new Dictionary<string, BeastEntity>();
        // On Android the practice car is added first, so it takes index 0 and the list holds 18
        // names instead of 17.
        if (GameSetting.Instance.MobileType == GameSetting.SystemType.Android)
        {
            initOne(5000, 1, "LIANXI", "练习车",S1, mDefault, "WIND", "速度及操控良好，但无法爆裂变身");
        }
        initOne(5101, 1, "YING", "风暴猎鹰", S1, mDefault, "WIND", "爆裂变身后召唤风暴猎鹰，觉醒技能持续8秒");
        initOne(5102, 1, "FEILONG", "爆旋飞龙", S1, mDefault, "FIRE", "爆裂变身后召唤爆旋飞龙，觉醒技能持续8秒");
        initOne(5105, 1, "ZHANFU", "超音战蝠", S1, mDefault, "ICE", "爆裂变身后召唤超音战蝠，觉醒技能持续8秒");
        initOne(5106, 1, "GANGJIA", "爆雷钢甲", S1, mDefault, "THUNDER", "爆裂变身后召唤爆雷钢甲，觉醒技能持续8秒");
        initOne(5104, 1, "ZHIZHU", "炼狱钢爪", S1, mDefault, "ICE", "爆裂变身后召唤炼狱钢爪，觉醒技能持续8秒");
        initOne(5103, 1, "XIE", "魔蝎霸王", S1, mDefault, "THUNDER", "爆裂变身后召唤魔蝎霸王，觉醒技能持续8秒");

        initOne(5201, 1, "XIONGSHI", "绝地雄狮", S2, mDefault, "ICE", "爆裂变身后召唤绝地雄狮，觉醒技能持续8秒");
        initOne(5202, 1, "BAOLONG", "轰天爆龙", S2, mDefault, "THUNDER", "爆裂变身后召唤轰天爆龙，觉醒技能持续8秒");
        initOne(5203, 1, "XINGXING", "金刚冥猩", S2, mDefault, "FIRE", "爆裂变身后召唤金刚冥猩，觉醒技能持续8秒");
        initOne(5204, 1, "TANGLANG", "丛林潜伏者", S2, mDefault, "WIND", "爆裂变身后召唤丛林潜伏者，觉醒技能持续8秒");
        // A cache flag of 0 keeps this car out of initCarCache, as with 5301 below.
        initOne(5205, 0, "YANLONG", "烈破炎龙", S2, mDefault, "FIRE", "爆裂变身后召唤烈破炎龙，觉醒技能持续8秒");
        initOne(5206, 1, "JUE", "深渊巨鳄", S2, mDefault, "WIND", "爆裂变身后召唤深渊巨鳄，觉醒技能持续8秒");

        initOne(5301, 0, "ZHANXIONG", "钢爪战熊", S3, mDefault, "THUNDER", "爆裂变身后召唤钢爪战熊，觉醒技能持续8秒");
        initOne(5303, 1, "NIU", "烈火狂牛", S3, mDefault, "FIRE", "爆裂变身后召唤烈火狂牛，觉醒技能持续8秒");
        initOne(5302, 1, "SHILONG", "翡翠石龙", S3, mDefault, "ICE", "爆裂变身后召唤翡翠石龙，觉醒技能持续8秒");
        initOne(5304, 1, "FEIMA", "裂空飞马", S3, mDefault, "WIND", "爆裂变身后召唤裂空飞马，觉醒技能持续8秒");

        initOne(5401, 1, "LAOHU", "噬魂战虎", S2, mDefault, "ICE", "爆裂变身后召唤噬魂战虎，觉醒技能持续8秒");

        isInit = true;
    }



    // 初始化单个车和异兽
    private void initOne(int id, int cache, string name, string cName, string identity, string material, string energyType, string desc)
    {
        // 赛车资源
        string resCarPrefab = "Prefabs/Characters/Base/" + name;

        // 实例化赛车
        CarEntity car = new CarEntity(id, name, cName, desc, identity, resCarPrefab, material, energyType,
                        life, speed, moveHorizontalSpeed, accSpeed, jumpHeight, jumpSpeed);

        // 实例化异兽 
        BeastEntity beast = new BeastEntity(id, name, cName, desc, identity, resCarPrefab, material, energyType,
                        life, speed, moveHorizontalSpeed, accSpeed, jumpHeight, jumpSpeed);
        // 交叉引用
        car.beast = beast;
        beast.car = car;

        // 添加所有
        this.cars.Add(name, car);
        this.initLocal(car);
        // A car's browse position is the order of its initOne call, not its id.
        this.carNameList.Add(name);
        // cars.Add and beasts.Add throw on a repeated name, so each name passed to initOne must be
        // unique within one init.
        this.beasts.Add(name, beast);

        // 需要缓存的角色
        if (cache == 1 && !this.initCarCache.Contains(name))
        {
            // init never clears initCarCache, so the Contains check keeps repeated init calls from
            // listing a name twice.
            this.initCarCache.Add(name);
        }
    }

    // 清空本地缓存
    private void clearPlayerPref()
    {
        foreach (string name in carNameList)
        {
            PlayerPrefs.SetInt(name + PRE_ACTIVE, 0);
        }
    }

    private void initLocal(CarEntity car) {
        // 练习车赋默认值
        if ("LIANXI".Equals(car.name))
        {
            // Only the practice car starts active here; every other car stays inactive until
            // SysData or doActive changes it.
            car.isActive = true;
            car.isPraCar = true;
        }
    }



    // 需要缓存初始化的赛车list
    List<string> initCarCache = new List<string>();

    // 创建车顺序集合，用户遍历所有车辆
    List<string> carNameList = new List<string>();

    float p = 10;

    string PRE_MOVE_SPEED = "_MOVE_SPEED";
    string PRE_MOVE_HOR_SPEED = "_MOVE_HOR_SPEED";

    // 设置用户数据
    public void SysData(List<UserCarItem> userCarItemList) {
        // Each item is matched against every car by id; items with no matching id change nothing,
        // and a car not in the list keeps its current state.
        foreach (UserCarItem item in userCarItemList) {

            foreach (CarEntity car in this.cars.Values) {
                if (car.id == item.ItemID) {
                    if (item.CarIsActive)
                    {
                        car.isActive = true;
                    }
                    else {
                        car.isActive = false;
                    }
                    car.desc = item.Desc;
                    car.UserCarItem = item;
                }
            }
        
        }
    }

    // 获取车
    public CarEntity getCarByName(string name)
    {
        // An unknown name throws KeyNotFoundException; otherwise every call creates a new prefab
        // instance and replaces the one stored on the entity.
        CarEntity car = cars[name];

        // 实例化游戏物体
        car.carGameObject = ResourceMgr.GetInstance().CreateGameObject(car.resPrefab,true);

        return car;
    }

    // 获取首次进入的车
    public CarEntity getInitCarByName(string name) {
        CarEntity car = cars[name];

        if (car != null) {
            //进入界面后的车名颜值索引，需要与trackActiveName一致
            this.currentCarName = name;
            // Finds the name's position so later forward and backward steps continue from the car
            // shown on entry.
            int index = 0;
            foreach (string nameTemp in carNameList) {
                if (name.Equals(nameTemp)) {
                    currentCarIndex = index;
                    break;
                }
                index++;
            }

        }

        // 实例化游戏物体
        car.carGameObject = ResourceMgr.GetInstance().CreateGameObject(car.resPrefab,true);

        return car;
    }

    // 获取赛车数量
    public int GetCarCount() {
        return carNameList.Count;
    }
    
    // 获取需要初始化的赛车名字
    public List<string> GetInitCarName() {
        return this.initCarCache;
    }



    // 预运行返回一辆缓存车
    public GameObject PreInitForwardCar()
    {
        // Advances the browse index as a side effect, so the next navigation starts after this
        // car.
        CarEntity car = this.forwardCar();
        if (car != null && car.carGameObject != null) {
            car.carGameObject.SetActive(false);
            return car.carGameObject;
        }
        return null;
    }


    // 重置当前赛车索引
    public void ResetCarIndex()
    {
        this.currentCarIndex = 0;
    }

    // 当前车
    public CarEntity currentCar()
    {
        return this.getCarByIndex(this.currentCarIndex);
    }

    // 当前车实体
    public CarEntity  currentCarEntity() {
        // Unlike currentCar, this returns the entity without instantiating a new game object.
        string name = carNameList.ToArray()[currentCarIndex];
        return cars[name];
    }

    // 下一辆车
    public CarEntity forwardCar()
    {
        // Wraps past the end: with 17 cars, index 16 becomes 17 % 17 = 0.
        this.currentCarIndex = Mathf.Abs(this.currentCarIndex + 1) % this.carNameList.Count;
        return this.getCarByIndex(this.currentCarIndex);
    }

    // 上一辆车
    public CarEntity backwardCar()
    {
        // Going back from index 0 first jumps to the count, so with 17 cars it lands on 16, the
        // last car.
        if (this.currentCarIndex == 0)
        {
            this.currentCarIndex = this.carNameList.Count;
        }
        this.currentCarIndex = Mathf.Abs(this.currentCarIndex - 1) % this.carNameList.Count;
        return this.getCarByIndex(this.currentCarIndex);
    }

    // 根据索引获得车
    private CarEntity getCarByIndex(int n)
    {
        string name = this.carNameList.ToArray()[n];
        // Keeps currentCarName in step with the index, which parkourCar and GetParkourCarName rely
        // on.
        this.currentCarName = name;
        return this.getCarByName(name);
    }

    // 比赛车（车异兽自动变形后）
    public CarEntity parkourCar()
    {
        // Loads the transformed model of the car last selected, e.g. YING gives
        // Prefabs/Characters/YING/CarBeast, and stores it as that entity's carGameObject.
        string resCarBeastPrefab = "Prefabs/Characters/" + currentCarName + "/CarBeast";
        GameObject beast = ResourceMgr.GetInstance().CreateGameObject(resCarBeastPrefab,true);
        CarEntity car = this.cars[this.currentCarName];
        car.carGameObject = beast;
        return car;
    }

    // 激活车辆
    public void doActive(CarEntity car) {
        car.isActive = true;
        // Stores 1 under the car name plus PRE_ACTIVE, the same key clearPlayerPref resets to 0.
        PlayerPrefs.SetInt(car.name + PRE_ACTIVE,1);
        }

    // 取得当前赛车的Name，给界面展示用
    public string GetParkourCarName()
    {
        return this.currentCarName;
    }

    public void doActive(int carID)
    {
        // The loop does not stop at the first match, so every car with that id is activated.
        foreach (CarEntity car in this.cars.Values)
        {
            if (car.id == carID)
            {
                doActive(car);
            }
        }
    }
}

/*
 * Drives the car barn screen. It lays out the 3D barn under the UI Root 3D object, shows one car
 * at the Position1 anchor, and binds labels, buttons and speed sliders to that car. Car selection
 * and instantiation come from the CarBarnMgr singleton, while this scene parents the returned
 * object, updates the UI and routes clicks. InitData must run first because it finds every widget
 * the other methods write to. initCar then shows a car either at once or, when a track name was
 * passed in, after a short portal effect; a 7005 request follows, and its reply redraws the car if
 * one is already placed.
 */
using UnityEngine;
using System.Collections;

public class CarBarnScene : SceneBase
{
    UILabel goldLabel;

    public CarBarnScene()
	{

	}

    protected override void OnInitFront()
    {

        //声明scene（目前采用自行声明）
        base.OnInitFront();
        this._type = SceneType.CarBarnScene;

    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();

        SetMainSkinPath("Game/CarBarn/CarBarnScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();

    }

    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        base.OnDestroyFront();

        // Drops references and then destroys every child of UI Root 3D, which removes the barn
        // scene and the car parented under its anchor.
        this.position = null;
        this.currentCarGO = null;
        this.BtnActivateLock = null;
        this.currentCarEntity = null;

        GameObject rootUI3d = GameObject.FindGameObjectWithTag("UI Root 3D");

        if (rootUI3d != null && rootUI3d.transform != null)
        {
            NGUITools.DestroyChildren(rootUI3d.transform);
        }

    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);

        this.ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);

        this.InitData(sceneArgs);
    }

    //刷新数据（显示出来时）
    public override void OnShowed()
    {
        base.OnShowed();

    }

    // 初始化界面
    void InitData(params object[] sceneArgs)
    {
        // 解析传入的参数
        if (sceneArgs != null && sceneArgs.Length > 0) {
            // An optional first argument names the car to show on entry; without it the scene
            // shows the manager's current car.
            this.trackActiveName = (string)sceneArgs[0];
        }
        UnityEngine.Debug.Log(" trackActiveName:" + this.trackActiveName);

        // 初始化按钮组件
        this.BtnActivateLock = skinTransform.Find("BtnActivateLock").gameObject;
        this.BtnStart = skinTransform.Find("BtnStart").gameObject;
        this.BtnStrong = skinTransform.Find("BtnStrong").gameObject;
        this.BtnTran = skinTransform.Find("BtnTran").gameObject;

        // 初始化车辆信息组件
        carName = skinTransform.Find("CarNameLabel").GetComponent<UILabel>();
        carDesc = skinTransform.Find("CarDescLabel").GetComponent<UILabel>();
        carImg = skinTransform.Find("CarImg").GetComponent<UISprite>();
        
        energyTypeImg = skinTransform.Find("EnergyTypeImg").GetComponent<UISprite>();
        goldLabel = skinTransform.Find("Gold").GetComponent<UILabel>();

        // 初始化编辑车辆信息组件
        speedSlider = skinTransform.Find("EditCarInfo/MoveSpeedPanel/MoveSpeedSliderValue").GetComponent<UISlider>();
        speedValueLabel = skinTransform.Find("EditCarInfo/MoveSpeedPanel/MoveSpeedValue").GetComponent<UILabel>();
        horSpeedSlider = skinTransform.Find("EditCarInfo/MoveHorSpeedPanel/MoveHorSpeedSliderValue").GetComponent<UISlider>();
        horSpeedValueLabel = skinTransform.Find("EditCarInfo/MoveHorSpeedPanel/MoveHorSpeedValue").GetComponent<UILabel>();


        headIconSprite = skinTransform.Find("HeadIconSprite").GetComponent<UISprite>();
        this.UserName = skinTransform.Find("UserName").GetComponent<UILabel>();

        // 初始化车辆
        this.initCar();

        // 用户的车辆（是否激活、强化值）：返回后刷新当前车
        ActionParam carParam = new ActionParam();
        carParam["sEQ"] = string.Empty;
        carParam["type"] = 0;
        // The reply handler refreshes the display only if a car is already on screen.
        Net.Instance.Send(7005, UserCarsResponse, carParam);

        // 数据初始化
        UserModel userModel = ModelMgr.GetInstance().GetModel<UserModel>();

        goldLabel.text = userModel.gold + string.Empty;

        headIconSprite.spriteName = userModel.icon;

        UserName.text = userModel.nickName;


        // 委托事件
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        // Every collider under the skin gets ButtonClick, so buttons are told apart only by their
        // GameObject names.
        foreach (BoxCollider collider in colliders)
        {
            UIEventListener uiEventListener = UIEventListener.Get(collider.gameObject);
            uiEventListener.onClick = ButtonClick;
        }

        
        // EventDelegate finds SliderUpdateCarInfo by its name string, so renaming that method
        // breaks both slider bindings.
        EventDelegate ed = new EventDelegate(this, "SliderUpdateCarInfo");
        speedSlider.onChange.Add(ed);
        horSpeedSlider.onChange.Add(ed);
    }

    // 初始化车辆
    void initCar() {
        
        // 实例化车辆停车场
        GameObject barnScene =  ResourceMgr.GetInstance().CreateGameObject("Game/CarBarn/CarBarn3DScene",true);

        // 挂载ui3D的下面
        GameObject ui3D = GameObject.FindGameObjectWithTag("UI Root 3D");
        // Parenting under UI Root 3D lets OnDestroyFront's cleanup of that root remove the barn.
        barnScene.transform.parent = ui3D.transform;

        // The path relies on the (Clone) suffix Unity gives the instantiated prefab.
        this.position = GameObject.Find("UI Root 3D/CarBarn3DScene(Clone)/Position1");

        ShowCurrentCar();

    }

    // 7005 已把用户的车同步进 CarBarnMgr，已摆好的车按它重新显示
    void UserCarsResponse(ActionResult result)
    {
        // With a track name the car is placed only after the effect coroutine's waits, so a reply
        // arriving earlier skips this and the coroutine's own initCarTransform draws the car.
        if (this.currentCarGO != null)
        {
            this.initCarTransform();
        }
    }

    // 点击按钮
    void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnStart"))
        {

            string carName = this.currentCarEntity.name;
            
            // 这里挂载camera的timeline，不再传递CarName
            SceneMgr.GetInstance().SwitchingScene(SceneType.PlatformScene);
        }
        else if (click.name.Equals("BtnShop"))
        {
        }
        else if (click.name.Equals("BtnBack"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        else if (click.name.Equals("BtnBackward"))
        {
            this.Backward();
        }
        else if (click.name.Equals("BtnForward"))
        {
            this.Forward();
        }
        else if (click.name.Equals("BtnActivateLock"))
        {
            // 激活车辆
            base.name = this.currentCarEntity.name;
            // Passes the car id with the buttons and description label, so the panel can change
            // them after activation.
            PanelMgr.GetInstance().ShowPanel(PanelName.CarActivePanel,this.currentCarEntity.id, this.BtnActivateLock,this.BtnStart,this.BtnStrong,this.carDesc);

        }
        else if (click.name.Equals("BtnCarInfoReset"))
        {
            // 重置车辆速度信息
            this.ResetCarInfo();

        }
        else if (click.name.Equals("BtnCarInfoSave"))
        {
            // 保存车辆速度信息
            this.SaveCarInfo();
        }
        else if (click.name.Equals("BtnTran"))
        {
            // isTran toggles between beast and car form; initCarTransform resets it to false
            // whenever another car is shown.
            if (!this.isTran)
            {
                this.isTran = true;
                // 自动变形
                AnimationMgr.PlayAnimation(this.animation, AnimationName.TranBeast.ToString());
                // 特殊处理飞天模式
                string name = this.currentCarEntity.name;
                // These five cars also queue the fly-up clip after transforming.
                if (name.Equals("YING") || name.Equals("FEILONG") || name.Equals("FEIMA") || name.Equals("ZHANFU") || name.Equals("GANGJIA"))
                {
                    AnimationMgr.PlayQueued(this.animation, AnimationName.FlyMoveUp.ToString());
                }


            }
            else {
                this.isTran = false;
                AnimationMgr.PlayAnimation(this.animation, AnimationName.TranCar.ToString());
            }
            
        }
        else if (click.name.Equals("BtnStrong"))
        {
            // 强劲引擎
            SceneMgr.GetInstance().SwitchingScene(SceneType.StrongScene);
        }
    }

    // 正在展示的车
    GameObject currentCarGO;

    // 车辆位置
    GameObject position;

    // 车辆激活遮瑕
    GameObject BtnActivateLock;

    // 车辆出发按钮
    GameObject BtnStart;

    GameObject BtnStrong;
    GameObject BtnTran;

    // 车辆实体
    CarEntity currentCarEntity;

    private string trackActiveName;

    // 头像及用户名
    UISprite headIconSprite;
    UILabel UserName;

    // 显示车辆
    void ShowCurrentCar()
    {
        // 移除当前车辆
        UnityEngine.Object.Destroy(currentCarGO);

        // 默认直接从缓存中取车
        if (this.trackActiveName == null)
        {
            // On this path the car appears in the same frame; the else path delays it by about
            // half a second.
            UnityEngine.Debug.Log("trackActiveName0:" + this.trackActiveName);
            // 赛车缓存器获取车
            this.currentCarEntity = CarBarnMgr.GetInstance().currentCar();

            // 调取赛车属性
            this.initCarTransform();
        }
        // 披金挂银处理
        else
        {
            // 播放传送门动效
            StartCoroutine(this.initCarTransformWithEffect());
        }
    }
    // 名字
    UILabel carName;
    UILabel carDesc;
    UISprite carImg;

    // 车属性
    UISprite energyTypeImg;

    // 速度及操控性调整
    UISlider speedSlider, horSpeedSlider;
    // 前段调动赛车的速度滑块
    UILabel speedValueLabel, horSpeedValueLabel;



    string PRE_MOVE_SPEED = "_MOVE_SPEED";
    string PRE_MOVE_HOR_SPEED = "_MOVE_HOR_SPEED";

    // 滑块处理
    void SliderUpdateCarInfo()
    {
        Debug.Log("horSpeedSlider.value=" + this.horSpeedSlider.value + "; speedSlider.value =" + this.speedSlider.value);

        // Slider values run 0 to 1 and are scaled and truncated: 0.37 shows 133 (0.37 × 360 =
        // 133.2), and 0.37 on the horizontal slider shows 8 (0.37 × 22 = 8.14).
        speedValueLabel.text = (int)(speedSlider.value * 360) + string.Empty;
        horSpeedValueLabel.text = (int)(horSpeedSlider.value * 22) + string.Empty;

    }

    // 重置车辆信息
    void ResetCarInfo()
    {
        // 180 and 11 are the same defaults CarBarnMgr gives every car; this changes the entity and
        // UI only, and PlayerPrefs keep the old values until SaveCarInfo.
        this.currentCarEntity.speed = 180;
        this.currentCarEntity.moveHorizontalSpeed = 11;

        speedValueLabel.text = currentCarEntity.speed + string.Empty;
        horSpeedValueLabel.text = currentCarEntity.moveHorizontalSpeed + string.Empty;

        // 180 / 360 and 11 / 22 both put the sliders at their midpoint, 0.5.
        speedSlider.value = currentCarEntity.speed / 360;
        horSpeedSlider.value = currentCarEntity.moveHorizontalSpeed / 22;
        LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("重置成功！");
    }

    // 持久化车辆信息
    void SaveCarInfo()
    {
        // Values come from the label text, not the sliders, so the stored number is the one shown;
        // keys are the car name plus the suffix, e.g. YING_MOVE_SPEED.
        PlayerPrefs.SetFloat(currentCarEntity.name + PRE_MOVE_SPEED, float.Parse(speedValueLabel.text));
        PlayerPrefs.SetFloat(currentCarEntity.name + PRE_MOVE_HOR_SPEED, float.Parse(horSpeedValueLabel.text));
        this.currentCarEntity.speed = float.Parse(speedValueLabel.text);
        this.currentCarEntity.moveHorizontalSpeed = float.Parse(horSpeedValueLabel.text);
        LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("保存成功！");

    }

    // 上一辆车
    void Backward()
    {
        // Destroying the displayed object before the manager instantiates the next car keeps a
        // single model at the anchor.
        UnityEngine.Object.Destroy(currentCarGO);
        this.currentCarEntity = CarBarnMgr.GetInstance().backwardCar();
        this.initCarTransform();
    }

    // 下一辆车
    void Forward()
    {
        UnityEngine.Object.Destroy(currentCarGO);
        this.currentCarEntity = CarBarnMgr.GetInstance().forwardCar();
        this.initCarTransform();
    }

    // 披金挂银动效
    IEnumerator initCarTransformWithEffect()
    {
        // Waits 0.2 s before the portal effect and 0.3 s more before placing the car.
        yield return new WaitForSeconds(0.2f);
        // 动效
        GameObject TransferEffectGO = GameObject.Find("UI Root 3D/CarBarn3DScene(Clone)/TransferEffect/Effect");
        if (TransferEffectGO != null)
        {

            ParticleSystem ps = TransferEffectGO.GetComponent<ParticleSystem>();
            ps.Play();
        }
        // Also points the manager's index and name at this car, so browsing continues from it.
        this.currentCarEntity = CarBarnMgr.GetInstance().getInitCarByName(this.trackActiveName);
        yield return new WaitForSeconds(0.3f);
        this.initCarTransform();
    }


    // 车辆变形动效
    bool isTran = false;
    Animation animation;




    // 实例化车辆
    void initCarTransform()
    {
        // A newly shown car always starts in car form.
        this.isTran = false;

        // 设置文字信息
        carName.text = this.currentCarEntity.cName + string.Empty;
        carDesc.text = this.currentCarEntity.desc;
        // Sprite names come from entity data, e.g. id 5101 gives 5101C and energy type WIND gives
        // ENERGY_WIND.
        carImg.spriteName = this.currentCarEntity.id + "C";
        energyTypeImg.spriteName = "ENERGY_" + this.currentCarEntity.energyType.ToString();

        this.currentCarGO = currentCarEntity.carGameObject;
        // Resetting local rotation, scale and position puts the car exactly on the Position1
        // anchor.
        this.currentCarGO.transform.parent = this.position.transform;
        this.currentCarGO.transform.localRotation = Quaternion.identity;
        this.currentCarGO.transform.localScale = Vector3.one;
        this.currentCarGO.transform.localPosition = Vector3.zero;

        // 处理汽车tran动作

        this.animation = this.currentCarGO.GetComponentInChildren<Animation>();

        if (this.animation != null)
        {
            // Stops any coroutine this scene is running when the new car has an Animation; the
            // effect coroutine ends with this method, so stopping it here loses nothing.
            StopAllCoroutines();
        }

        // For non-practice cars, a locked car shows the activation button, hides Start and Strong
        // and gets a 340-wide description; an active one swaps those and narrows the description
        // to 240.
        if (!this.currentCarEntity.isPraCar)
        {
            // 车辆是否激活
            if (!this.currentCarEntity.isActive && !this.currentCarEntity.isPraCar)
            {

                // 钥匙
                this.BtnActivateLock.SetActive(true);
                // 开始
                this.BtnStart.SetActive(false);
                // 强劲引擎
                this.BtnStrong.SetActive(false);

                carDesc.width = 340;

                this.BtnTran.SetActive(true);
            }
            else
            {

                // 钥匙
                this.BtnActivateLock.SetActive(false);
                // 开始
                this.BtnStart.SetActive(true);
                // 强劲引擎
                this.BtnStrong.SetActive(true);

                carDesc.width = 240;

                this.BtnTran.SetActive(true);
            }

            
        }

        // The active practice car gets Start only, with no Strong or transform button; a practice
        // car that is not active matches neither branch and keeps the previous buttons.
        if (this.currentCarEntity.isActive && this.currentCarEntity.isPraCar)
        {

            // 钥匙
            this.BtnActivateLock.SetActive(false);
            // 开始
            this.BtnStart.SetActive(true);
            // 强劲引擎
            this.BtnStrong.SetActive(false);

            this.BtnTran.SetActive(false);


            carDesc.width = 340;
        }
        // 从赛车实体取
        float speed = this.currentCarEntity.speed;
        float horSpeed = this.currentCarEntity.moveHorizontalSpeed;

        speedValueLabel.text = speed + string.Empty;
        horSpeedValueLabel.text = horSpeed + string.Empty;

        // Speed maps onto the slider as value / 360 and horizontal speed as value / 22, the
        // inverse of SliderUpdateCarInfo.
        speedSlider.value = speed / 360;
        horSpeedSlider.value = horSpeed / 22;

    }

    IEnumerator DelayTran(Animation animation)
    {
        
        // Timeline: 3 s in car form, then transform and fly up, then change back after 10 s more,
        // 13 s in all.
        yield return new WaitForSeconds(3f);
        AnimationMgr.PlayAnimation(animation, AnimationName.TranBeast.ToString());
        AnimationMgr.PlayQueued(animation, AnimationName.FlyMoveUp.ToString());
        // 动画一直持续10s
        yield return new WaitForSeconds(10f);
        AnimationMgr.PlayAnimation(animation, AnimationName.TranCar.ToString());
    }
}

/*
 * Runs the parkour game screen. Setup binds HUD labels and buttons from the skin and routes every
 * BoxCollider click to ButtonClick, which forwards controls to the Player object by SendMessage.
 * It also starts a 3-2-1 countdown that moves MainController.gameState from READY to PLAYING.
 * OnUpdate redraws energy, distance and ult energy each frame, shows the transform button when
 * energy is full, and switches to the game-over scene once the state reaches END. When the
 * GuideFlag pref is "0", GuideControl drives a training guide from the GuideStep pref.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ParkourScene : SceneBase
{
    /// <summary>
    /// One-shot latch: OnUpdate calls GuideControl every frame, so guide step 2 would otherwise
    /// schedule its panel again on each frame.
    /// </summary>
    private bool state2Flag = true;
    /// <summary>
    /// One-shot latch for guide step 3, so the forced transform and the CheckTranState loop start
    /// once.
    /// </summary>
    private bool state3TranFlag = true;

    private GameObject player;
    private UserModel userModel;
    private UILabel windCountLabel;
    private UILabel fireCountLabel;
    private UILabel thunderCountLabel;
    private UILabel iceCountLabel;
    /** 标记当前游戏时间距离 */
    private UILabel distanceLabel;
    private UILabel energyPercentLabel;
    private UITexture tipsImg;
    private UISprite headIconImg;
    private GameObject btnTran;
    private UISlider energyPercentSlider;
    private GameObject no3Sprite;
    private GameObject no2Sprite;
    private GameObject no1Sprite;

    /// <summary>
    /// Set when END is first seen, so DelayGameOver is started only once while the state stays END.
    /// </summary>
    private bool gameOverFlag = false;
    /** 能量管理 */
    private UltSkillEnergyMgr ultSkillEnergyMgr;
    /** tips图片的显示次数 */
    private int tipsShowTimes = 0;

    private GameObject BtnSpeedUpHit;
    private GameObject BtnPickup;
    private UILabel SpeedUpHitCount;
    private UILabel PickupCount;
    /** 游戏临时数据 */
    private UserParkourData parkourData;
    /** 动画控制*/
    private AnimationMgr animationMgr;

    /** 是否开启游戏指引 */
    private bool GuideState = false;
    /// <summary>
    /// Starts at 1 in guide mode, set to 2 when the countdown ends, and overwritten from the
    /// GuideStep pref on every guide frame.
    /// </summary>
    private int GuideStep;
    private static Dictionary<string, int> dw;

    /** 构造器*/
    public ParkourScene()
    {
    }

    /// <summary>
    /// 初始化基础信息
    /// </summary>
    protected override void OnInitFront()
    {
        base.OnInitFront();
        this._type = SceneType.ParkourScene;

        // Starting in READY makes ButtonClick ignore movement and item buttons until CountDown
        // reaches 0.
        MainController.gameState = GameState.READY;
    }
    
    /// <summary>
    ///  初始化皮肤
    /// </summary>
    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Parkour/ParkourScene");
    }

    /// <summary>
    /// 初始化完成
    /// </summary>
    protected override void OnInitDone()
    {
        base.OnInitDone();
        // InitData reads skinTransform, so it runs only after base.OnInitDone.
        this.InitData ();
    }

    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        base.OnDestroyFront();
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    private void InitData ()
    {
        // Stops the AudioSource on the object tagged NGUICamera.
        GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>().Stop();

        player = GameObject.FindGameObjectWithTag("Player");
        windCountLabel = skinTransform.Find("energy/WindCount").GetComponent<UILabel>();
        fireCountLabel = skinTransform.Find("energy/FireCount").GetComponent<UILabel>();
        thunderCountLabel = skinTransform.Find("energy/ThunderCount").GetComponent<UILabel>();
        iceCountLabel = skinTransform.Find("energy/IceCount").GetComponent<UILabel>();
        energyPercentLabel = skinTransform.Find("energy/energyPercent").GetComponent<UILabel>();
        tipsImg = skinTransform.Find("TipsImg").GetComponent<UITexture>();
        headIconImg = skinTransform.Find("energy/icon").GetComponent<UISprite>();
        BtnSpeedUpHit = skinTransform.Find ("buttons/BtnSpeedUpHit").gameObject;
        BtnPickup = skinTransform.Find ("buttons/BtnPickup").gameObject;
        SpeedUpHitCount = skinTransform.Find ("buttons/BtnSpeedUpHit/SpeedUpHitCount").GetComponent<UILabel>();
        PickupCount = skinTransform.Find ("buttons/BtnPickup/PickupCount").GetComponent<UILabel>();
        btnTran = skinTransform.Find("buttons/BtnTran").gameObject;
        energyPercentSlider = skinTransform.Find("energy/EnergyPercentSlider").GetComponent<UISlider>();
        distanceLabel = skinTransform.Find ("energy/Distance").GetComponent<UILabel>();

        userModel = ModelMgr.GetInstance().GetModel<UserModel>();


        // 初始化ult能量管理
        ultSkillEnergyMgr = UltSkillEnergyMgr.getInstance();
        ultSkillEnergyMgr.Init();

        headIconImg.spriteName = userModel.icon;

        parkourData = ModelMgr.GetInstance ().GetModel<UserParkourData> ();
        // Parkour data is rebuilt from the current user and the user's package items, so item
        // counts start from the inventory.
        parkourData.Init (userModel,userModel.PackageItemList);

        // Item buttons are turned on only when at least one use is available; at zero they keep
        // their state from the skin.
        if (parkourData.AvailableSpeedUpHitCount() > 0)
        {
            BtnSpeedUpHit.gameObject.SetActive(true);
            SpeedUpHitCount.text = parkourData.AvailableSpeedUpHitCount().ToString();
        }
        if (parkourData.AvailablePickupCount() > 0)
        {
            BtnPickup.gameObject.SetActive(true);
            PickupCount.text = parkourData.AvailablePickupCount().ToString();
        }

        // Every clickable object in the skin, including BtnStop and BtnTran, gets ButtonClick as
        // its click handler.
        BoxCollider[] boxColliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach(BoxCollider b in boxColliders)
        {
            UIEventListener listener = UIEventListener.Get(b.gameObject);
            listener.onClick = ButtonClick;
        }
        no3Sprite = skinTransform.Find("start_no/no3").gameObject;
        no2Sprite = skinTransform.Find("start_no/no2").gameObject;
        no1Sprite = skinTransform.Find("start_no/no1").gameObject;

        // Guide mode runs only when the pref is exactly "0". It resets GuideStep to "0", shows the
        // guide panel, and builds an AnimationMgr over the current car's "CarBeast" child. That
        // AnimationMgr exists only in guide mode, and GuideControl reads its isTran.
        if ("0".Equals(PlayerPrefs.GetString("GuideFlag")))
        {
            PlayerPrefs.SetString("GuideStep", "0");
            this.GuideState = true;
            this.GuideStep = 1;
            PanelMgr.GetInstance().ShowPanel(PanelName.TrainingGuidePanel, PlayerPrefs.GetString("GuideStep"));

            CarEntity carEntity = this.userModel.currentCar;
            GameObject gameObjectCar = carEntity.carGameObject;
            UnityEngine.Animation animation = gameObjectCar.transform.Find("CarBeast").GetComponent<UnityEngine.Animation>();
            this.animationMgr = new AnimationMgr(gameObjectCar.transform.Find("CarBeast").gameObject, animation);
        }

        StartCoroutine(CountDown(3));
    }

    private void ButtonClick(GameObject click) {
        // Movement, transform and item buttons act only while PLAYING; BtnStop, below, works in
        // any state.
        if (MainController.gameState == GameState.PLAYING) {
            if (click.name.Equals ("BtnRight")) {
                player.SendMessage ("ControllMoveRight");
            }
            if (click.name.Equals ("BtnLeft")) {
                player.SendMessage ("ControllMoveLeft");
            }
            if (click.name.Equals ("BtnJump")) {
                player.SendMessage ("ControllMoveJump");
            }
            if (click.name.Equals ("BtnTran")) {
                CarEntity car = userModel.currentCar;
                // A practice car shows the tips image instead of transforming. Since the count is
                // checked before it is raised (0 through 5), the image appears at most six times.
                // Later presses with a practice car do nothing, because the else branch requires a
                // car that is not a practice car.
                if (car != null && car.isPraCar && tipsShowTimes <= 5)
                {
                    tipsImg.gameObject.SetActive(true);
                    tipsShowTimes++;
                    StartCoroutine(DelayHideTips());
                }
                else if (car != null && !car.isPraCar)
                {
                    player.SendMessage("ControllTran");
                }
            }
            // Uses one item, refreshes the count, hides the button at zero, tells the Player, then
            // runs a 5-second cooldown on the button's collider.
            if (click.name.Equals ("BtnSpeedUpHit")) {
                // 使用道具
                parkourData.UseSpeedUpHit ();
                SpeedUpHitCount.text = parkourData.AvailableSpeedUpHitCount().ToString();
                if (parkourData.AvailableSpeedUpHitCount() == 0) {
                    BtnSpeedUpHit.SetActive (false);
                }
                // 通知Player
                player.SendMessage ("ControllTmpUltSpeedUpHit");

                // cd
                StartCoroutine (DelayCD (BtnSpeedUpHit));
            }
              // Same sequence as the speed-up item, for the pickup item.
              if (click.name.Equals ("BtnPickup")) {
                // 使用道具
                parkourData.UsePickup ();
                PickupCount.text =  parkourData.AvailablePickupCount().ToString();
                  if (parkourData.AvailablePickupCount () == 0) {
                      BtnPickup.SetActive (false);
                  }
                // 通知Player 磁铁
                player.SendMessage("ControllTmpUltPickup");
                  
                // cd
                StartCoroutine (DelayCD (BtnPickup));
            }
        }

        if (click.name.Equals("BtnStop")) {
            PanelMgr.GetInstance().ShowPanel(PanelName.StopGamePanel);
        }

    }

    protected override void OnUpdate ()
    {
        // parkourData stays null until InitData runs, so earlier frames skip all HUD work.
        if (parkourData == null)
        {
            return;
        }

        // Each element label shows its collected energy minus the matching pro value.
        windCountLabel.text = (parkourData.energyWind - parkourData.proEnergyWind).ToString ();
        fireCountLabel.text = (parkourData.energyFire - parkourData.proEnergyFire).ToString ();
        iceCountLabel.text = (parkourData.energyIce - parkourData.proEnergyIce).ToString ();
        thunderCountLabel.text = (parkourData.energyThunder - parkourData.proEnergyThunder).ToString ();
        distanceLabel.text = parkourData.distance.ToString ();

        // Example: a percent of 0.35 gives a slider value of 0.35 and a label of about "35 %". An
        // active ult powerup overrides both to full.
        float percent = ultSkillEnergyMgr.GetEnergyPercent();
        energyPercentSlider.value = percent;
        energyPercentLabel.text = (percent * 100) + " %";
        if (MainController.hasUltPowerupsSkill) {
            energyPercentSlider.value = 1;
            energyPercentLabel.text = "100%";
        }

        // 判断按钮load标记
        if (ultSkillEnergyMgr.isFullEnergy || MainController.hasUltPowerupsSkill) {
            btnTran.SetActive(true);
            btnTran.GetComponent<BoxCollider> ().enabled = true;

        } else {
            btnTran.SetActive(false);
        }

        // The 0.2-second delay lets the END frame finish before the scene switches.
        if (MainController.gameState == GameState.END && gameOverFlag == false) {
            gameOverFlag = true;
            StartCoroutine (DelayGameOver ());
        }

        // 游戏指引判定
        if (this.GuideState) {
            this.GuideControl();
        }
    }



    /// <summary>
    /// Updates one element label from a value event; newValue must be a boxed float, which is cut
    /// to an int, so 3.7 shows "3".
    /// </summary>
    private void OnValueUpdateEventArgs(System.Object obj, ValueUpdateEventArgs v) {
        switch (v.key) {
        case "WIND":
            windCountLabel.text = (int)((float)v.newValue) + "";
            break;
        case "FIRE":
            fireCountLabel.text = (int)((float)v.newValue) + "";
            break;
        case "ICE":
            iceCountLabel.text = (int)((float)v.newValue) + "";
            break;
        case "THUNDER":
            thunderCountLabel.text = (int)((float)v.newValue) + "";
            break;
        }
    }




    /// <summary>
    /// Each tips press starts its own 3-second timer.
    /// </summary>
    private IEnumerator DelayHideTips() {
        yield return new WaitForSeconds (3);
        tipsImg.gameObject.SetActive (false);
    }

    /// <summary>
    /// Disabling the collider blocks clicks on the button for 5 seconds.
    /// </summary>
    private IEnumerator DelayCD(GameObject g) {
        g.GetComponent<BoxCollider> ().enabled = false;
        yield return new WaitForSeconds (5);
        g.GetComponent<BoxCollider> ().enabled = true;
    }

    private IEnumerator DelayGameOver() {
        yield return new WaitForSeconds (0.2f);
        SceneMgr.GetInstance ().SwitchingScene (SceneType.GameOverScene);
    }

    /// <summary>
    /// Trace: 3 shows no3, waits 0.2 s then 0.8 s; 2 and 1 each show their sprite for 0.8 s. At 0
    /// all sprites are hidden and the state becomes PLAYING, about 2.6 s after start. After one
    /// more 0.8 s wait the index reaches -1 and the chain stops. Each step runs as a new coroutine.
    /// </summary>
    private IEnumerator CountDown(int index) {
        no3Sprite.SetActive (false);
        no2Sprite.SetActive (false);
        no1Sprite.SetActive (false);
        if (index == 3) {
            MainController.gameState = GameState.READY;
            no3Sprite.SetActive (true);             
            yield return new WaitForSeconds (0.2f);
        }
        if (index == 2) {
            no2Sprite.SetActive (true);
        }
        if (index == 1) {
            no1Sprite.SetActive (true);
        }
        if (index == 0) {
            MainController.gameState = GameState.PLAYING;
            if (this.GuideState)
            {
                this.GuideStep = 2;
                // The panel receives the GuideStep pref string, not the GuideStep field just set
                // to 2.
                PanelMgr.GetInstance().ShowPanel(PanelName.TrainingGuidePanel, PlayerPrefs.GetString("GuideStep"));
            }
        }

        yield return new WaitForSeconds (0.8f);
        index--;
        if (index >= 0) {
            StartCoroutine (CountDown (index));
        }
    }

    /// <summary>
    /// 通知引导下一步
    /// </summary>
    /// <param name="time">Time.</param>
    private IEnumerator SwitchGuideToNextStep(float time)
    {
        yield return new WaitForSeconds(time);
        PanelMgr.GetInstance().ShowPanel(PanelName.TrainingGuidePanel, PlayerPrefs.GetString("GuideStep"));
    }

    /// <summary>
    /// 游戏引导进行到变身检查，每隔8秒检查一次
    /// 如果未变身，提示变身指引dialog
    /// 如果已变身，继续下一轮检查
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckTranState() {
        yield return new WaitForSeconds(8 );

        // The loop ends once a check finds car form and shows the guide panel; it keeps going only
        // while the model is in beast form.
        if (!this.animationMgr.isTran) {
            PanelMgr.GetInstance().ShowPanel(PanelName.TrainingGuidePanel, PlayerPrefs.GetString("GuideStep"));
        } else {
            this.StartCoroutine(this.CheckTranState());
        }

    }

    private void GuideControl()
    {
        // int.Parse requires the pref to hold a number; guide mode writes "0" before the first
        // frame.
        this.GuideStep = int.Parse(PlayerPrefs.GetString("GuideStep"));
        switch (this.GuideStep)
        {
            // step2 guide : my beast ... ，第二步逻辑
            case 2:
                // allow flag 保证一次调用
                if (state2Flag)
                {
                    state2Flag = false;
                    StartCoroutine(this.SwitchGuideToNextStep(5));
                }
                break;
                // step3 guide : transformed ...
            case 3:
                // 获取牧畜模型、判定TranFlag
                CarEntity carEntity = this.userModel.currentCar;
                // Runs once, while the model is still in car form. A non-practice car is sent a
                // transform command, and the 8-second check then shows the panel if the model is
                // not in beast form at that moment.
                if (!this.animationMgr.isTran && state3TranFlag) {
                    state3TranFlag = false;
                    if (!carEntity.isPraCar) {
                        this.player.SendMessage("ControllTran");
                    }
                    StartCoroutine(this.CheckTranState());
                }
                break;
            default:
                break;
        }
    }
}

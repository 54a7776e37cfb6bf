/*
 * Shows the results of a finished run, turns the run into a score and reports it to the server.
 * InitData reads the run data and user models, computes the score from energy gained and distance,
 * and adds it to the user's exp. It then fills the labels and calls ReqUpdateEnergy, which sends
 * the score and run times with request 1030. When Result is 1, RespUpdateEnergy takes the used
 * power-ups out of the player's package. Both buttons clear the 3D UI root before leaving: one
 * goes to the car barn and the other back to the ready scene.
 */
using Assets.Scripts.Server.Game.VO;
using GameRanking.Pack;
using UnityEngine;


public class GameOverScene : SceneBase
{
    UIInput account;

    UIInput pwd;

    UILabel windCountLabel;

    UILabel fireCountLabel;

    UILabel thunderCountLabel;

    UILabel iceCountLabel;

    UILabel distanceCountLabel;

    UILabel expCountLabel;

    UserParkourData parkourData;

    private int score;

    private float exp;

    #region Public Method

    public GameOverScene()
    {

    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.GameOverScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/GameOver/GameOverScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
        InitData();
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
    #endregion

    #region Private Method

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitData()
    {
        parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();

        windCountLabel = skinTransform.Find("WindCount").GetComponent<UILabel>();
        fireCountLabel = skinTransform.Find("FireCount").GetComponent<UILabel>();
        thunderCountLabel = skinTransform.Find("ThunderCount").GetComponent<UILabel>();
        iceCountLabel = skinTransform.Find("IceCount").GetComponent<UILabel>();
        distanceCountLabel = skinTransform.Find("Distance").GetComponent<UILabel>();
        expCountLabel = skinTransform.Find("Exp").GetComponent<UILabel>();

        UserModel user = ModelMgr.GetInstance().GetModel<UserModel>();       

        #region 计分器
        // Both multipliers start at 1, and only the distance one is raised, based on the current
        // car's identity.
        float modifyEnergy = 1.0f;

            float modifyDistance = 1.0f;
            string currentCarIdentity = user.currentCar.identity;
            // S2 gives 1.1 and S3 gives 1.2; any other identity keeps 1.0.
            if (currentCarIdentity == "S2")
            {
                modifyDistance = 1.1f;
            }
            if (currentCarIdentity == "S3")
            {
                modifyDistance = 1.2f;
            }
            // Only the energy gained in this run counts: the total minus the proEnergy value.
            int energy = parkourData.energy - parkourData.proEnergy;

            // Example: 10 energy and a distance of 300 on an S2 car give (10*20 + 300) * 1.1 =
            // 550. A RasieTotal of 0.2 then lifts this to about 660.
            float score = (energy * 20 + parkourData.distance) * modifyDistance * modifyEnergy;
            if (user.currentCar.UserCarItem != null)
            {
                score *= 1f + user.currentCar.UserCarItem.RasieTotal;
            }

        // The score is capped at 5,000,000 before the cast to int, which drops any fraction.
        if (score > 5000000)
        {
            score = 5000000;
        }

        // The local score hides the field here, so the field must be set explicitly. It has to be
        // set before ReqUpdateEnergy runs, because the request reads the field.
        this.score = (int)score;

        // The user's exp is raised on the client right away, without waiting for the server reply.
        user.exp += (int)score;

        // Each element label shows the count gained this run, using the same total-minus-pro
        // subtraction as energy.
        windCountLabel.text = (parkourData.energyWind - parkourData.proEnergyWind).ToString();
        fireCountLabel.text = (parkourData.energyFire - parkourData.proEnergyFire).ToString();
        iceCountLabel.text = (parkourData.energyIce - parkourData.proEnergyIce).ToString();
        thunderCountLabel.text = (parkourData.energyThunder - parkourData.proEnergyThunder).ToString();
        distanceCountLabel.text = parkourData.distance.ToString();
        expCountLabel.text = (int)score + string.Empty;
        #endregion

        ReqUpdateEnergy();

        BoxCollider[] collider = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in collider)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// 请求更新上次PK数据
    /// </summary>
    private void ReqUpdateEnergy()
    {
        ActionParam action = new ActionParam();
        action["UsePickupPowerupCount"] = parkourData.GetUsePickupCount();
        action["UseSpeedUpHitPowerupCount"] = parkourData.GetUseSpeedUpHitCount();
        action["Score"] = score;

        action["startTime"] = parkourData.startTime.ToString("yyyy-MM-dd HH:mm:ss");
        // endTime is stamped when the request is built. Both times are sent in the same yyyy-MM-dd
        // HH:mm:ss form.
        parkourData.endTime = System.DateTime.Now;
        action["endTime"] = parkourData.endTime.ToString("yyyy-MM-dd HH:mm:ss");
        Net.Instance.Send(1030, RespUpdateEnergy, action);
    }

    /// <summary>
    /// 请求更新数据返回
    /// </summary>
    /// <param name="action"></param>
    private void RespUpdateEnergy(ActionResult action)
    {
        if (action == null)
        { //踢账号下线则response会返回null
            return;
        }
        UserParkourData parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();

        // Only Result 1 changes the package; any other result leaves the counts as they were.
        int result = action.Get<int>("Result");
        if (result == 1)
        {
            UserModel user = ModelMgr.GetInstance().GetModel<UserModel>();
            if (user.PackageItemList != null)
            {
                foreach (UserPackageItem item in user.PackageItemList)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    if (item.IsPickupPowerup)
                    {
                        // Counts are clamped at zero, so 3 owned with 5 used becomes 0. An item
                        // marked as both pickup and speed-up is reduced by both counts.
                        int count = item.Num - parkourData.GetUsePickupCount();
                        item.Num = count < 0 ? 0 : count;
                    }
                    if (item.IsSpeedUpHitPowerup)
                    {
                        int count = item.Num - parkourData.GetUseSpeedUpHitCount();
                        item.Num = count < 0 ? 0 : count;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnBack"))
        {
            // Object.Destroy is deferred to the end of the frame, so childCount and the indices
            // stay stable while the loop runs.
            GameObject uiRoot = GameObject.FindGameObjectWithTag("UI Root 3D");
            for (int i = 0; i < uiRoot.transform.childCount; i++)
            {
                GameObject go = uiRoot.transform.GetChild(i).gameObject;
                GameObject.Destroy(go);
            }
            // BtnBack also clears the environment cache before going to the car barn. BtnContinue
            // skips that step and instead sets the game state to READY.
            Platform.ClearEnvGoCache();
            SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene);
        }
        if (click.name.Equals("BtnContinue"))
        {
            GameObject uiRoot = GameObject.FindGameObjectWithTag("UI Root 3D");
            for (int i = 0; i < uiRoot.transform.childCount; i++)
            {
                GameObject go = uiRoot.transform.GetChild(i).gameObject;
                GameObject.Destroy(go);
            }

            MainController.gameState = GameState.READY;
            SceneMgr.GetInstance().SwitchingScene(SceneType.ReadyScene);
        }
    }

    #endregion
}

/*
 * Checks the client version with the server and then either offers an update or plays a loading
 * sequence before the login scene. InitData sends the version check, caches the progress widgets,
 * binds colliders to ButtonClick and hides both buttons. If an update is needed, the async
 * response shows the update panel with the network type and the package size read from the update
 * URL. BtnOK appears only after that size is known. Otherwise the response starts two coroutines:
 * PlayText animates the loading label, and InitCarBarn walks the initial cars while advancing the
 * slider, then switches to LoginScene.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Game.Model;
using System.Collections.Generic;
using System;
using System.Net;

public class LoadingScene : SceneBase {
    /// <summary>
    /// Suffixes that PlayText cycles through, from none to three dots.
    /// </summary>
    private string[] stringArr = new string[] { "", ".", "..", "..." };

    private UILabel mLabel;
    private UILabel mPercent;
    private UISlider percentSlider;

    private UISprite updateConfirmPanel;
    private UILabel tip1;
    private UILabel tip2;
    /// <summary>
    /// Copied from VersionUpdateModel when an update is needed; BtnOK does nothing while it is
    /// null.
    /// </summary>
    private string _updateUrl;
    private int _result;

    protected override void OnInitFront()
    {
        base.OnInitFront();
        this._type = SceneType.LoadingScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        this.SetMainSkinPath("Game/Loading/LoadingScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
        this.InitData();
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
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    private void InitData()
    {
        // Starts the version check, whose reply chooses between the update prompt and the loading
        // sequence.
        this.VersionUpdateCheck();
        this.mPercent = this.skinTransform.Find("PrecentLabel").GetComponent<UILabel>();
        this.percentSlider = this.skinTransform.Find("PrecentSlider").GetComponent<UISlider>();
        this.mLabel = this.skinTransform.Find("LoadingLabel").GetComponent<UILabel>();

        this.updateConfirmPanel = this.skinTransform.Find("UpdateConfirm").GetComponent<UISprite>();

        percentSlider.value = 0.0f;

        BoxCollider[] colliders = this.skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in colliders)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = this.ButtonClick;
        }
        // Both buttons start hidden: BtnCancel reappears when an update is needed, and BtnOK only
        // after the package size has been read.
        this.skinTransform.Find("BtnOK").GetComponent<UISprite>().gameObject.SetActive(false);
        this.skinTransform.Find("BtnCancel").GetComponent<UISprite>().gameObject.SetActive(false);
    }

    private void ButtonClick(GameObject click)
    {
        Debug.Log(click.name);
        if (click.name.Equals("BtnCancel"))
        {
            UnityEngine.Application.Quit();
        }
        else if (click.name.Equals("BtnOK"))
        {
            Debug.Log("开始下载---");
            // Platform types other than iOS and Android do nothing here.
            if(_updateUrl!=null)
            {
                if (GameSetting.Instance.MobileType == GameSetting.SystemType.IOS)
                {
                    UnityEngine.Application.OpenURL(_updateUrl);
                }
                else if(GameSetting.Instance.MobileType == GameSetting.SystemType.Android)
                {
                    SceneMgr.GetInstance().SwitchingScene(SceneType.VersionUpdateScene);
                }
            }
        }
    }
    // 初始化
    private IEnumerator InitCarBarn()
    {
        CarBarnMgr carBarnMgr = CarBarnMgr.GetInstance();
        PlatformMgr platformMgr = PlatformMgr.GetInstance();

        // Each car adds 0.08 to the slider, so three cars bring it to about 0.24; the slider is
        // set to 1 at the end whatever the car count.
        float per = 0.08f;//加载进度条进度比例

        GameObject rootUI3D = GameObject.FindGameObjectWithTag("UI Root 3D");
        List<string> initCarNames = carBarnMgr.GetInitCarName();
        for (int i = 0; i < initCarNames.Count;++i)
        {
            CarEntity carEntity = CarBarnMgr.GetInstance()
                .getCarByName(initCarNames[i]);
            // Names with no car entity or no car object are skipped and add no progress.
            if(null==carEntity||null==carEntity.carGameObject)continue;
            GameObject go = carEntity.carGameObject;
            // Each car object is hidden, moved under the UI Root 3D object, held for 0.01 s, then
            // destroyed.
            go.SetActive(false);
            go.transform.parent = rootUI3D.transform;
            percentSlider.value += per;
            mPercent.text = Math.Ceiling(percentSlider.value * 100) + "%";
            yield return new WaitForSeconds(0.01f);
            GameObject.Destroy(go);
        }
        carBarnMgr.ResetCarIndex();
        mPercent.text = 100 + "%";
        percentSlider.value = 1;
        yield return new WaitForSeconds(0.2f);
        // Holds the full bar for 0.2 s before leaving for the login scene.
        SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
    }

    private IEnumerator PlayText()
    {
        int index = 0;
        // Loops without end, updating every 0.2 s; index wraps from 4 back to 0.
        while (true)
        {
            mLabel.text = "加载中" + stringArr[index];
            yield return new WaitForSeconds(0.2f);
            ++index;
            if (index >= stringArr.Length)
            {
                index = 0;
            }
        }
    }

    private void VersionUpdateCheck()
    {
        // The reply is delivered to VersionUpdateResponse.
        Net.Instance.Send((int)ProtoIndexes.S_CheckLocalVersion, this.VersionUpdateResponse, null, true, true);
    }

    private async void VersionUpdateResponse(ActionResult action)
    {
        Debug.Log("versionUpdate:" + action["result"]);
        int result = action.Get<int>("result");

        // Any nonzero result means an update is required.
        if (0 != result)    //本地版本不是最新
        {
            updateConfirmPanel.gameObject.SetActive(true);
            skinTransform.Find("BtnCancel").GetComponent<UISprite>().gameObject.SetActive(true);

            VersionUpdateModel versionUpdateModel = ModelMgr.GetInstance().GetModel<VersionUpdateModel>();

            tip1 = skinTransform.Find("UpdateConfirm/tip1").GetComponent<UILabel>();
            tip2 = skinTransform.Find("UpdateConfirm/tip2").GetComponent<UILabel>();

            this._updateUrl = versionUpdateModel.updateUrl;
            this._result = versionUpdateModel.Result;

            
            string mobileType = string.Empty;
            // Only the network type text is chosen here; the update flow is the same on every
            // network.
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                mobileType = "WIFI模式";
            }
            else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                mobileType = "流量模式";
            }
            else
            {
                mobileType = "无网络";
            }
            tip1.text = "当前环境为：" + mobileType;

            try
            {
                // Only the response headers are used: ContentLength gives the package size, which
                // is also stored in VersionUpdateModel.fileSize.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(_updateUrl);
                WebResponse response = await httpWebRequest.GetResponseAsync();
                long fileSize = response.ContentLength;
                response.Close();
                versionUpdateModel.fileSize = fileSize;
                // Converts bytes to megabytes rounded to two decimals; e.g. 3,670,016 bytes gives
                // 3.5, shown with an M suffix.
                decimal fileSizeChanged = Math.Round(Convert.ToDecimal(Convert.ToDouble(fileSize) / (1024 * 1024)), 2); //大小。
                tip2.text = "更新包大小：" + fileSizeChanged.ToString() + "M";
                // 下载要用到包的大小，取到之后才能下载
                skinTransform.Find("BtnOK").GetComponent<UISprite>().gameObject.SetActive(true);
            }
            catch (WebException e)
            {
                // A failed request leaves BtnOK hidden, so BtnCancel is the only choice left.
                Debug.Log(e.Message);
            }
        }
        else
        {
            // Both coroutines run side by side: the label animates while the cars load.
            StartCoroutine(this.PlayText());
            StartCoroutine(this.InitCarBarn());
        }
    }
}

/*
 * Lottery wheel panel. InitData finds the UI, fills the prize names and the LotteryTimes sprite
 * from LotteryConfigModel, and calls ReloadLotteryPanel, which reads the remaining count from
 * PlayerPrefs. Clicks go to ButtonClick, which sends request 2010 through Lottery with a type and
 * a draw count, either directly or after a confirmation panel. LotteryReturn spins the needle
 * toward the first record's tier for five seconds and fills a result panel that appears when the
 * spin ends. Prize images are cached as PNG files under persistentDataPath/cache3, named by the
 * hash of their URL.
 */
using Assets.Scripts.Game.Model;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LotteryPanel : PanelBase
{

    /// <summary>
    /// Cache folder for prize images; each file is named path plus url.GetHashCode(), with no
    /// extension.
    /// </summary>
    private string path { get { return Application.persistentDataPath + "/cache3/"; } }
    private GameObject needle;
    private GameObject btnStart;
    private GameObject btnStart10;
    private BoxCollider BtnStartBox;
    private BoxCollider BtnStart10Box;
    private BoxCollider BtnStartOKBox;
    private BoxCollider BtnStartOK10Box;
    private float[] mArea;
    /// <summary>
    /// The TweenRotation currently spinning the needle. Each spin replaces it, and DesTween
    /// destroys it when the spin finishes.
    /// </summary>
    private TweenRotation mNowTween;

    private UITexture LotteryGift1;
    private UITexture LotteryGift2;
    private UITexture LotteryGift3;
    private UITexture LotteryGift4;
    private UITexture LotteryGift5;
    private UILabel GiftLabel1;
    private UILabel GiftLabel2;
    private UILabel GiftLabel3;
    private UILabel GiftLabel4;
    private UILabel GiftLabel5;

    private UISprite RemainNum1;
    private UISprite RemainNum3;
    private UISprite BtnStart;

    private GameObject TipPanel1;
    private GameObject TipPanel2;
    private GameObject TipPanel3;
    private GameObject TipPanel4;
    private UITexture GetLotteryGift_1;
    private UILabel GetGiftLabel_1;

    private UITexture GetLotteryGift10_1;
    private UILabel GetGiftLabel10_1;
    private UITexture GetLotteryGift10_2;
    private UILabel GetGiftLabel10_2;
    private UITexture GetLotteryGift10_3;
    private UILabel GetGiftLabel10_3;
    private UITexture GetLotteryGift10_4;
    private UILabel GetGiftLabel10_4;
    private UITexture GetLotteryGift10_5;
    private UILabel GetGiftLabel10_5;
    private UITexture GetLotteryGift10_6;
    private UILabel GetGiftLabel10_6;
    private UITexture GetLotteryGift10_7;
    private UILabel GetGiftLabel10_7;
    private UITexture GetLotteryGift10_8;
    private UILabel GetGiftLabel10_8;
    private UITexture GetLotteryGift10_9;
    private UILabel GetGiftLabel10_9;
    private UITexture GetLotteryGift10_10;
    private UILabel GetGiftLabel10_10;

    private UILabel TipPanel3Label;

    private LotteryConfigModel lotteryConfig;
    /// <summary>
    /// Remaining-draw count that ReloadLotteryPanel reads from PlayerPrefs; this panel only reads
    /// it and never writes it.
    /// </summary>
    int UserLotteryRemain;


    public LotteryPanel() { }

    #region 生命周期
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.LotteryPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Lottery/LotteryPanel");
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
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();

        // The folder is created again here because OnShowed can also run without InitData, and the
        // writes in DownloadImage need it to exist.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        lotteryConfig = ModelMgr.GetInstance().GetModel<LotteryConfigModel>();

        // Only prize slots with a non-empty URL start a load; a slot with an empty URL keeps the
        // texture from the prefab.
        if (!string.IsNullOrEmpty(lotteryConfig.FirstItemUrl))
        {
            SetAsyncImage(lotteryConfig.FirstItemUrl, LotteryGift1);
        }
        if (!string.IsNullOrEmpty(lotteryConfig.SecondItemUrl))
        {
            SetAsyncImage(lotteryConfig.SecondItemUrl, LotteryGift2);
        }
        if (!string.IsNullOrEmpty(lotteryConfig.ThirdItemUrl))
        {
            SetAsyncImage(lotteryConfig.ThirdItemUrl, LotteryGift3);
        }
        if (!string.IsNullOrEmpty(lotteryConfig.FourthItemUrl))
        {
            SetAsyncImage(lotteryConfig.FourthItemUrl, LotteryGift4);
        }
        if (!string.IsNullOrEmpty(lotteryConfig.FifthItemUrl))
        {
            SetAsyncImage(lotteryConfig.FifthItemUrl, LotteryGift5);
        }

    }
    #endregion

    #region 功能函数
    private void InitData(params object[] sceneArgs)
    {
        // The probability table from XmlMgr is loaded once for each InitData call.
        mArea = XmlMgr.GetInstance().GetProbabilityAll();
        btnStart = skinTransform.Find("LotteryPanel/BtnStart").GetComponent<UISprite>().gameObject;
        btnStart10 = skinTransform.Find("LotteryPanel/BtnStart10").GetComponent<UISprite>().gameObject;
        needle = skinTransform.Find("LotteryPanel/Needle").GetComponent<UISprite>().gameObject;
        TipPanel1 = skinTransform.Find("TipPanel/TipPanel1").GetComponent<UISprite>().gameObject;
        TipPanel2 = skinTransform.Find("TipPanel/TipPanel2").GetComponent<UISprite>().gameObject;
        TipPanel3 = skinTransform.Find("TipPanel/TipPanel3").GetComponent<UISprite>().gameObject;
        TipPanel4 = skinTransform.Find("TipPanel/TipPanel4").GetComponent<UISprite>().gameObject;

        LotteryGift1 = skinTransform.Find("LotteryPanel/LotteryGift1").GetComponent<UITexture>();
        LotteryGift2 = skinTransform.Find("LotteryPanel/LotteryGift2").GetComponent<UITexture>();
        LotteryGift3 = skinTransform.Find("LotteryPanel/LotteryGift3").GetComponent<UITexture>();
        LotteryGift4 = skinTransform.Find("LotteryPanel/LotteryGift4").GetComponent<UITexture>();
        LotteryGift5 = skinTransform.Find("LotteryPanel/LotteryGift5").GetComponent<UITexture>();
        GiftLabel1 = skinTransform.Find("LotteryPanel/LotteryGift1/GiftLable").GetComponent<UILabel>();
        GiftLabel2 = skinTransform.Find("LotteryPanel/LotteryGift2/GiftLable").GetComponent<UILabel>();
        GiftLabel3 = skinTransform.Find("LotteryPanel/LotteryGift3/GiftLable").GetComponent<UILabel>();
        GiftLabel4 = skinTransform.Find("LotteryPanel/LotteryGift4/GiftLable").GetComponent<UILabel>();
        GiftLabel5 = skinTransform.Find("LotteryPanel/LotteryGift5/GiftLable").GetComponent<UILabel>();

        GetLotteryGift_1 = skinTransform.Find("TipPanel/TipPanel1/LotteryGift").GetComponent<UITexture>();
        GetGiftLabel_1 = skinTransform.Find("TipPanel/TipPanel1/GiftLable1").GetComponent<UILabel>();

        TipPanel3Label = skinTransform.Find("TipPanel/TipPanel3/TipLabel").GetComponent<UILabel>();

        RemainNum1 = skinTransform.Find("LotteryPanel/RemainNum/Num1").GetComponent<UISprite>();
        RemainNum3 = skinTransform.Find("LotteryPanel/RemainNum/Num3").GetComponent<UISprite>();
        BtnStart = skinTransform.Find("LotteryPanel/BtnStart").GetComponent<UISprite>();


        // These four colliders are the ones that can start a draw, and DisableBox switches them
        // off together.
        BtnStartBox = skinTransform.Find("LotteryPanel/BtnStart").GetComponent<BoxCollider>();
        BtnStart10Box = skinTransform.Find("LotteryPanel/BtnStart10").GetComponent<BoxCollider>();
        BtnStartOKBox = skinTransform.Find("TipPanel/TipPanel4/BtnOK4").GetComponent<BoxCollider>();
        BtnStartOK10Box = skinTransform.Find("TipPanel/TipPanel3/BtnOK3").GetComponent<BoxCollider>();

        lotteryConfig = ModelMgr.GetInstance().GetModel<LotteryConfigModel>();

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        GiftLabel1.text = lotteryConfig.FirstItemName;
        GiftLabel2.text = lotteryConfig.SecondItemName;
        GiftLabel3.text = lotteryConfig.ThirdItemName;
        GiftLabel4.text = lotteryConfig.FourthItemName;
        GiftLabel5.text = lotteryConfig.FifthItemName;

        // For LotteryTimes n from 1 to 3 the sprite is "NN516_" followed by n+1; any other value
        // falls back to "NN516_22".
        switch (lotteryConfig.LotteryTimes)
        {
            case 1:
                RemainNum3.spriteName = "NN516_2";
                break;
            case 2:
                RemainNum3.spriteName = "NN516_3";
                break;
            case 3:
                RemainNum3.spriteName = "NN516_4";
                break;
            default:
                RemainNum3.spriteName = "NN516_22";
                break;
        }
        // The counters are refreshed before the listeners are attached, so the first frame already
        // shows the stored count.
        ReloadLotteryPanel();

        BoxCollider[] childList = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in childList)
        {
            UIEventListener listener = UIEventListener.Get(box.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    private void ReloadLotteryPanel()
    {
        // PlayerPrefs.GetInt returns 0 when the key is missing, so a device that has never saved
        // this key shows the zero state.
        UserLotteryRemain = PlayerPrefs.GetInt("UserLotteryRemain");
        Debug.Log("lotteyRemain:" + UserLotteryRemain);

        // Counts 1 to 3 get their own number sprite. Zero, negative values and values above 3
        // share the fallback sprites. A count of 4 therefore looks like 0, but BtnStart still
        // draws, because ButtonClick only checks for <= 0.
        switch (UserLotteryRemain)
        {
            case 0:
                BtnStart.spriteName = "NN516_9";
                RemainNum1.spriteName = "NN516_22";
                break;
            case 1:
                BtnStart.spriteName = "NN516_14";
                RemainNum1.spriteName = "NN516_2";
                break;
            case 2:
                BtnStart.spriteName = "NN516_14";
                RemainNum1.spriteName = "NN516_3";
                break;
            case 3:
                BtnStart.spriteName = "NN516_14";
                RemainNum1.spriteName = "NN516_4";
                break;
            default:
                BtnStart.spriteName = "NN516_9";
                RemainNum1.spriteName = "NN516_22";
                break;
        }
    }
    private void ButtonClick(GameObject click)
    {
        Debug.Log(click.name);
        if (click.name.Equals("BtnCancel"))
        {
            Close();
        }
        else if (click.name.Equals("BtnStart"))
        {
            // With no draws remaining, TipPanel4 opens, and its BtnOK4 then sends a single draw of
            // type 1.
            if (UserLotteryRemain <= 0)
            {
                TipPanel4.SetActive(true);
            }
            else
            {
                // The request is sent first and DisableBox starts right after, in the same frame,
                // so a second click cannot start another request.
                Lottery(0, 1);

                StartCoroutine(DisableBox());
            }
        }
        else if (click.name.Equals("BtnStart10"))
        {
            // BtnStart10 sends nothing itself; the ten-draw request goes out only when BtnOK3 is
            // confirmed.
            TipPanel3.SetActive(true);
        }
        else if (click.name.Equals("BtnOK1") || click.name.Equals("BtnCancel1"))
        {
            // Closing any result panel refreshes the counters from PlayerPrefs, in case the stored
            // count changed meanwhile.
            TipPanel1.SetActive(false);
            ReloadLotteryPanel();
        }
        else if (click.name.Equals("BtnOK2") || click.name.Equals("BtnCancel2"))
        {
            TipPanel2.SetActive(false);
            ReloadLotteryPanel();
        }
        else if (click.name.Equals("BtnCancel3"))
        {
            TipPanel3.SetActive(false);
            ReloadLotteryPanel();
        }
        else if (click.name.Equals("BtnOK3"))
        {
            StartCoroutine(DisableBox());
            TipPanel3.SetActive(false);
            ReloadLotteryPanel();
            Lottery(1, 10);
        }
        else if (click.name.Equals("BtnCancel4"))
        {
            TipPanel4.SetActive(false);
            ReloadLotteryPanel();
        }
        else if (click.name.Equals("BtnOK4"))
        {
            StartCoroutine(DisableBox());
            TipPanel4.SetActive(false);
            ReloadLotteryPanel();
            Lottery(1, 1);
        }
        else if (click.name.Equals("BtnAgain"))
        {
            StartCoroutine(DisableBox());
            TipPanel2.SetActive(false);
            ReloadLotteryPanel();
            Lottery(1, 10);
        }
    }

    /// <summary>
    /// Packs the draw count and type and sends request 2010; the reply goes to LotteryReturn.
    /// </summary>
    private void Lottery(int LotteryType, int LotteryTimes)
    {
        ActionParam action = new ActionParam();
        action["LotteryTimes"] = LotteryTimes;
        action["LotteryType"] = LotteryType;
        Net.Instance.Send(2010, LotteryReturn, action);
    }
    public void LotteryReturn(ActionResult actionResult)
    {
        // The key is spelled "RecoredCount". A count of zero or less does nothing: no spin and no
        // tip. For ten draws the needle still spins toward the first record's tier only.
        int RecoredCount = actionResult.Get<int>("RecoredCount");
        if (RecoredCount > 0)
        {
            List<LotteryRecord> recordList = actionResult.Get<List<LotteryRecord>>("list");
            LotteryOne(recordList[0].LotteryTops);
            loadItem(recordList);
        }
    }

    private void loadItem(List<LotteryRecord> list)
    {
        // Only lists of exactly 1 or 10 records fill a result panel; other lengths spin the needle
        // but show no results.
        if (list.Count == 1)
        {
            LotteryRecord record = list[0];
            SetAsyncImage(record.LotteryItemUrl, GetLotteryGift_1);
            GetGiftLabel_1.text = record.LotteryItemName;
            StartCoroutine(ShowPanel(TipPanel1));
        }
        else if (list.Count == 10)
        {
            for (int i = 0; i < 10; i++)
            {
                LotteryRecord record = list[i];
                int index = i + 1;
                // Result slots are looked up by path on each call, as LotteryGift1 to
                // LotteryGift10 under TipPanel2, each with a GiftLable child.
                UITexture texture = skinTransform.Find("TipPanel/TipPanel2/LotteryGift" + index).GetComponent<UITexture>();
                UILabel label = skinTransform.Find("TipPanel/TipPanel2/LotteryGift" + index + "/GiftLable").GetComponent<UILabel>();
                SetAsyncImage(record.LotteryItemUrl, texture);
                label.text = record.LotteryItemName;
            }
            StartCoroutine(ShowPanel(TipPanel2));
        }
    }

    /// <summary>
    /// The 5-second wait matches the 5-second needle tween, so the results appear when the spin
    /// stops.
    /// </summary>
    private IEnumerator ShowPanel(GameObject panel)
    {
        yield return new WaitForSeconds(5f);
        panel.SetActive(true);
    }

    /// <summary>
    /// Turns off the four draw colliders for 3 seconds, which is less than the 5-second spin. If
    /// two calls overlap, each one switches the colliders back on at its own 3-second mark.
    /// </summary>
    IEnumerator DisableBox()
    {
        BtnStartBox.enabled = false;
        BtnStart10Box.enabled = false;
        BtnStartOKBox.enabled = false;
        BtnStartOK10Box.enabled = false;

        yield return new WaitForSeconds(3);

        BtnStartBox.enabled = true;
        BtnStart10Box.enabled = true;
        BtnStartOKBox.enabled = true;
        BtnStartOK10Box.enabled = true;
    }

    private void LotteryOne(int top)
    {

        // GetTopInfo gives the angle range of the prize tier; the needle lands at a random angle
        // inside it.
        AwardsData award = XmlMgr.GetInstance().GetTopInfo(top);

        float area = UnityEngine.Random.Range(award.min, award.max);

        TweenRotation template = needle.GetComponent<TweenRotation>();
        TweenRotation copy = needle.AddComponent<TweenRotation>();
        // Each spin starts from the needle's current z angle, so a new spin carries on from where
        // the last one stopped.
        copy.from = new Vector3(0, 0, template.transform.localEulerAngles.z);
        // -1800 degrees is five full turns. For example, area 45 gives a target of -1755, which is
        // 45 degrees after whole turns, so the needle's final angle equals area.
        copy.to = new Vector3(0, 0, -1800f + area);
        copy.duration = 5.0f;
        // DesTween is registered both by name and as a delegate. It destroys the tween held in
        // mNowTween, which is the only one running.
        copy.callWhenFinished = "DesTween";
        copy.onFinished.Add(new EventDelegate(DesTween));
        // The curve is copied from the first TweenRotation on the needle, which stays in place
        // only as the template for the curve.
        copy.animationCurve = template.animationCurve;

        copy.Play(true);
        // A new spin replaces the previous tween if that one is still running.
        if (mNowTween != null) Destroy(mNowTween);
        mNowTween = copy;

        // The prize name is logged through LogError, so it shows up as an error entry in the
        // console.
        Debug.LogError("获得：" + award.name);
    }
    private void DesTween()
    {
        Destroy(mNowTween);
    }
    /// <summary>
    /// If a cached file exists for this URL's hash, it is loaded from disk; otherwise the image is
    /// downloaded. Only OnShowed checks for an empty URL before calling this; loadItem passes
    /// record URLs unchecked.
    /// </summary>
    public void SetAsyncImage(string url, UITexture texture)
    {
        if (!File.Exists(path + url.GetHashCode()))
        {
            StartCoroutine(DownloadImage(url, texture));
        }
        else
        {
            StartCoroutine(LoadLocalImage(url, texture));
        }
    }
    /// <summary>
    /// 下载图片文件
    /// </summary>
    private IEnumerator DownloadImage(string url, UITexture texture)
    {
        // An empty URL ends the coroutine with nothing downloaded and nothing cached.
        if (string.IsNullOrEmpty(url))
            yield break;

        Debug.Log("downloading new image:" + path + url.GetHashCode());

        WWW www = new WWW(url);
        yield return www;
        // On a download error the coroutine stops, so the texture stays as it was and no cache
        // file is written.
        if (!string.IsNullOrEmpty(www.error))
            yield break;

        Texture2D image = www.texture;
        // The image is re-encoded to PNG before writing, so every cache file is PNG whatever the
        // original format was.
        byte[] pngData = image.EncodeToPNG();
        File.WriteAllBytes(path + url.GetHashCode(), pngData);
        texture.mainTexture = image;
    }
    /// <summary>
    /// 加载本地图片文件
    /// </summary>
    private IEnumerator LoadLocalImage(string url, UITexture texture)
    {
        string filePath = "file:///" + path + url.GetHashCode();
        Debug.Log("getting local image:" + filePath);

        WWW www = new WWW(filePath);
        yield return www;

        texture.mainTexture = www.texture;
    }

    /// <summary>  
    /// 返回存放每个平台数据的文件夹  
    /// </summary>  
    /// <returns>The data path.</returns>  
    public static string GetDataPath()
    {
        // In the Windows or macOS editor this returns the project's Assets folder; on any other
        // platform it returns persistentDataPath. Both results end with a slash.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("-----OSXEditor-------------");
            return Application.dataPath + "/";
        }
        else
        {
            Debug.Log("-----OSXEdpersistentDataPath-------------");
            return Application.persistentDataPath + "/";
        }
    }
    #endregion
}

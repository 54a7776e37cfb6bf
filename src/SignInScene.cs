/*
 * Shows a weekly sign-in board. On init it hides the main panel and sends action 8001. When the
 * reply arrives, it sets each weekday item's state from the server's status code, writes a tip
 * about today and reveals the panel. Clicking an open day sends 8002, and a Result of 1 starts a
 * delayed refresh that re-requests the board and the player's items and then shows a success tip.
 * Item icons are loaded from URLs and kept as PNG files in a cache folder under the persistent
 * data path, each named by the URL's hash code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;
using System.IO;

public class SignInScene : SceneBase
{
    //数据加载Text
    private UILabel TipsLabel;
    private UILabel LoadingTipsLabel;
    //数据列表缓存
    private List<UserPackageItem> itemListCache;

    /// <summary>
    /// Day number from the server, which ShowTips turns into today's weekday name.
    /// </summary>
    private int nowDayOfWeek;
    private bool TodayIsSignIn = false;
    private GameObject panel;
    /// <summary>
    /// Cache folder for icons, created by InitData if it does not exist.
    /// </summary>
    string path { get { return Application.persistentDataPath + "/ImageCache/"; } }

    #region 必要的过程

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.SignInScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/SignIn/SignInScene");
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
    }
    #endregion

    #region private

    /// <summary>
    /// 初始化相关数据内容
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        TipsLabel = skinTransform.Find("Panel/TipsLabel").GetComponent<UILabel>();
        LoadingTipsLabel = skinTransform.Find("LoadingTipsLabel").GetComponent<UILabel>(); 
        panel = skinTransform.Find("Panel").gameObject;
        // Stays hidden, with LoadingTipsLabel showing, until SignInItemListResponse has filled in
        // the items.
        panel.SetActive(false);

        BoxCollider[] BoxColliders = skinTransform.GetComponentsInChildren<BoxCollider>(); 

        foreach (BoxCollider BoxCollider in BoxColliders)
        {   
            UIEventListener listener = UIEventListener.Get(BoxCollider.gameObject);
                    listener.onClick = ButtonClick;
            }

        SignInItemListRequest();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
    private void ButtonClick(GameObject click)
    {
        Debug.Log(click.name);
        if (click.name.Equals("BtnClose"))
        {
            //去主页面
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        } 
        else if (click.name.Equals("BtnSignInBG"))
        {
            // Reachable only on days whose BtnSignInBG collider ShowItemList enabled, which means
            // status 1.
            Net.Instance.Send(8002, SignInTodayResponse);
        }
        else if (click.name.Equals("BtnIsOutOfDay"))
        {
            // This button's collider is enabled only for status 0, so days with status 2 or 3 show
            // the button but ignore clicks on it.
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("签到已过期！");
        }
        else if (click.name.Equals("BtnIsFuturaDay"))
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("还未能签到！");
        }
    }

    #region 请求数据
    /// <summary>
    /// 请求并初始化签到面板物品列表数据
    /// </summary>
    private void SignInItemListRequest()
    {
        Net.Instance.Send(8001, SignInItemListResponse);
    }

    private void SignInItemListResponse(ActionResult action)
    {
        if (action == null)
        {
            return;
        } 
        nowDayOfWeek = action.Get<int>("nowDayOfWeek");
        TodayIsSignIn = action.Get<bool>("TodayIsSignIn");
        List<SignInBaseInfo> itemList = action.Get<List<SignInBaseInfo>>("list");
        ShowItemList(itemList);
        ShowTips();

        // The loading label is hidden and the panel shown only after the items and tip are set, so
        // the unfilled board is never visible.
        LoadingTipsLabel.gameObject.SetActive(false);
        panel.SetActive(true);
    }

    private void ShowItemList(List<SignInBaseInfo> list)
    {
        foreach (SignInBaseInfo item in list)
        {
            int itemWeek = item.Week;
            int status = item.SignInStatus;

            // Each entry is matched to a fixed child named SignInItemWeek plus its Week number. A
            // Week with no matching child makes Find return null, and .gameObject then throws.
            string name = "Panel/ItemsPanel/Items/SignInItemWeek" + itemWeek;
            GameObject ItemUI = skinTransform.Find(name).gameObject;

            GameObject BtnIsOutOfDay = ItemUI.transform.Find("BtnIsOutOfDay").gameObject;
            GameObject BtnIsFuturaDay = ItemUI.transform.Find("BtnIsFuturaDay").gameObject;
            GameObject IsSignToday = ItemUI.transform.Find("IsSignToday").gameObject;
            GameObject IsSignIn = ItemUI.transform.Find("IsSignIn").gameObject;

            BoxCollider BtnIsTake = ItemUI.transform.Find("BtnSignInBG").GetComponent<BoxCollider>();
            BoxCollider BtnIsOutOfDayBox = ItemUI.transform.Find("BtnIsOutOfDay").GetComponent<BoxCollider>();

            UITexture Icon = ItemUI.transform.Find("IconLoading").GetComponent<UITexture>();
            SetAsyncImage(item.ImgID, Icon);

            // Every marker is reset before the status is applied, so a redraw after signing in
            // keeps no stale markers.
            BtnIsOutOfDay.SetActive(false);
            BtnIsFuturaDay.SetActive(false);
            IsSignToday.SetActive(false);
            IsSignIn.SetActive(false);
            BtnIsTake.enabled = false;
            // Status 0 shows the past-day button with its collider on. Status 2 shows it with the
            // collider off plus IsSignIn and IsSignToday, and status 3 shows it with the collider
            // off plus IsSignIn. Status 1 only enables the BtnSignInBG collider, and status 4
            // shows the future-day button. Any other value leaves everything hidden and
            // unclickable.
            if (status == 0 || status == 2 || status == 3)
            {
                BtnIsOutOfDay.SetActive(true);
                if (status == 0)
                {
                    BtnIsOutOfDayBox.enabled = true;
                }
                else
                {
                    BtnIsOutOfDayBox.enabled = false;
                }
            }
            if (status == 3)
            {
                IsSignIn.SetActive(true);
                IsSignIn.SetActive(true);
            }
            if (status == 2)
            {
                IsSignIn.SetActive(true);
                IsSignToday.SetActive(true);
            }
            if (status == 1)
            {
                BtnIsTake.enabled = true;
            } 
            if (status == 4)
            {
                BtnIsFuturaDay.SetActive(true);
            }
        } 
    }

    private void ShowTips()
    {
        if (TodayIsSignIn)
        {
            TipsLabel.text = "今天已经签到，以后再接再厉哦！";
        }
        else
        {
            string week = string.Empty;
            // Values 1 to 6 map to the characters for Monday to Saturday and 7 to Sunday. Any
            // other value leaves the day blank in the message.
            if (nowDayOfWeek == 1)
            {
                week = "一";
            }
            if (nowDayOfWeek == 2)
            {
                week = "二";
            }
            if (nowDayOfWeek == 3)
            {
                week = "三";
            }
            if (nowDayOfWeek == 4)
            {
                week = "四";
            }
            if (nowDayOfWeek == 5)
            {
                week = "五";
            }
            if (nowDayOfWeek == 6)
            {
                week = "六";
            }
            if (nowDayOfWeek == 7)
            {
                week = "日";
            }
            TipsLabel.text = "今天是星期" + week + "啦，记得签到哦！";
        } 
    }

    private void SignInTodayResponse(ActionResult action)
    {
        if (action == null)
        {
            return;
        }
        int result = action.Get<int>("Result");
        // Any result other than 1 does nothing and shows no tip.
        if (result == 1)
        {
            StartCoroutine(DelayRefresh());
        } 
    }

    //延迟提示
    IEnumerator DelayTips()
    {
        yield return new WaitForSeconds(0.2f);
        LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("签到成功！");
    }

    //延迟刷新
    IEnumerator DelayRefresh()
    {
        // Waits 0.5 s, redraws the board through 8001, then sends 7002 without a callback.
        // DelayTips waits another 0.2 s before showing the success tip.
        yield return new WaitForSeconds(0.5f);
        SignInItemListRequest();
        PackageItemListRequest();
        StartCoroutine(DelayTips());
    }

    /// <summary>
    /// 请求并初始化玩家物品列表数据
    /// </summary>
    private void PackageItemListRequest()
    {
        Net.Instance.Send(7002);
    }
    #endregion //请求数据

    private string GetSiblingsText(GameObject MyNode, string siblingsName)
    {
        Transform trans = MyNode.transform.parent.FindChild(siblingsName);
        if (trans == null)
        {
            return null;
        }
        UILabel label = trans.GetComponent<UILabel>();

        return label.text;
    }

    #region 图片缓存方法
    /// <summary>
    /// 异步http图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="texture"></param>
    public void SetAsyncImage(string url, UITexture texture)
    {
        // Looks in the cache folder for a file named by the URL's hash code, then downloads the
        // image if the file is absent or loads the local copy if it exists.
        if (!File.Exists(path + url.GetHashCode())) //实现缓存，如果之前没有缓存过该图片就下载图片，否则就直接从缓存文件夹中"file:///"路径中加载图片
            StartCoroutine(DownloadImage(url, texture));
        else
            StartCoroutine(LoadLocalImage(url, texture));
    }

    IEnumerator DownloadImage(string url, UITexture texture)
    {
        // A null or empty URL leaves the icon unchanged.
        if (string.IsNullOrEmpty(url))
            yield break;
        Debug.Log("downloading new image:" + path + url.GetHashCode());
        WWW www = new WWW(url);
        yield return www;
        // After a download error nothing is cached and the texture keeps its current image.
        if (!string.IsNullOrEmpty(www.error))
            yield break;

        Texture2D image = www.texture;
        // The image is saved as PNG before it is shown, so later calls for the same URL take the
        // LoadLocalImage path.
        byte[] pngData = image.EncodeToPNG();
        File.WriteAllBytes(path + url.GetHashCode(), pngData);
        //apply change
        texture.mainTexture = image;
    }

    IEnumerator LoadLocalImage(string url, UITexture texture)
    {
        string filePath = "file:///" + path + url.GetHashCode();
        Debug.Log("getting local image:" + filePath);
        WWW www = new WWW(filePath);
        yield return www;

        texture.mainTexture = www.texture;
    }
    #endregion

    #endregion   //private
}

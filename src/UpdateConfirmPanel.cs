/*
 * Modal prompt for an app update. It reads the update URL and result from VersionUpdateModel and
 * tells the player whether the device is on a local network, a carrier data network or offline. It
 * then asks the URL for the package size and shows it in megabytes. Cancel quits the application;
 * OK opens the URL on iOS or switches to VersionUpdateScene on Android.
 */
using UnityEngine;
using Assets.Scripts.Game.Model;
using System.Net;

public class UpdateConfirmPanel : PanelBase
{
    private string _title;
    private string _desc;
    private string _updateUrl;
    private int _result;
    private UILabel tip1;
    private UILabel tip2;


    #region 重写父类
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.UpdateConfirmPanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Version/UpdateConfirmPanel");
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

    #region 自定义方法
    /// <summary>
    /// Because it is async void, this method returns to OnInit at the first await. OnInit therefore
    /// finishes before the size is known, and exceptions other than WebException do not reach the
    /// caller.
    /// </summary>
    private async void InitData(params object[] sceneArgs)
    {
        VersionUpdateModel model = ModelMgr.GetInstance().GetModel<VersionUpdateModel>();
        tip1 = skinTransform.Find("tip1").GetComponent<UILabel>();
        tip2 = skinTransform.Find("tip2").GetComponent<UILabel>();
        _updateUrl = model.updateUrl;
        _result = model.Result;
        string mobileMode = string.Empty;
        // The network mode is read once here and is not refreshed while the panel stays open.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        { mobileMode = "WIFI模式"; }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        { mobileMode = "流量模式"; }
        else
        { mobileMode = "无网络"; }
        tip1.text = "当前环境为：" + mobileMode ;

        try
        {
            HttpWebRequest vGetCountRequest = (HttpWebRequest)HttpWebRequest.Create(_updateUrl);
            // Only the headers are used: the response is closed right after ContentLength is read.
            WebResponse vResponse = await vGetCountRequest.GetResponseAsync();
            long vContentLengthtemp = vResponse.ContentLength;
            vResponse.Close();
            // The byte count is divided by 1024 * 1024 and rounded to two places, so 1,572,864
            // bytes shows as 1.5M.
            decimal sizeInMB = System.Math.Round(System.Convert.ToDecimal(System.Convert.ToDouble(vContentLengthtemp) / (1024.0 * 1024.0)), 2);
            tip2.text = "更新包大小：" + sizeInMB.ToString() + "M";
        }
        catch (WebException e)
        {
            // On a WebException, tip2 keeps the text it had in the skin, and the listener setup
            // below still runs.
            Debug.Log(e.Message);
        }

        // Listeners are attached only after the size lookup has finished or failed, so on a slow
        // network the buttons get these handlers late.
        BoxCollider[] btns = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider b in btns)
        {
            UIEventListener listener = UIEventListener.Get(b.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    /// <summary>
    /// 按钮点击事件监听
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            Application.Quit();
        }
        else if (click.name.Equals("BtnOK"))
        {
            // With a null URL, or on a platform that is neither iOS nor Android, OK does nothing
            // and the panel stays open.
            if (_updateUrl != null)
            {

                if (GameSetting.Instance.MobileType == GameSetting.SystemType.IOS)
                {
                    Application.OpenURL(_updateUrl);
                }
                else if (GameSetting.Instance.MobileType == GameSetting.SystemType.Android)
                {
                    SceneMgr.GetInstance().SwitchingScene(SceneType.VersionUpdateScene);
                }
            }
        }
    }
    #endregion
}

/*
 * At startup, server addresses saved in PlayerPrefs replace the built-in defaults and NetWriter is
 * pointed at them. The frame rate is then capped at 30, both fonts get their glyphs pre-rendered
 * and the DCAgent analytics is set up. The loading scene is opened last.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏启动主控开关
/// </summary>
public class Main : MonoBehaviour
{
    private static string chineseTxt;
    
    public static string SERVER_IP_TMP = "203.0.113.1:9001";
    public static string SERVER_IP = "127.0.0.1:9001";
    public static string HTTP_SERVER_IP = "http://203.0.113.2:8088/Service.aspx";
    void Start()
    {
        // A missing key returns an empty string, so the default address stays in place.
        string serverIP = PlayerPrefs.GetString("Config_ServerIP");
        if (!string.IsNullOrEmpty(serverIP))
        {
            SERVER_IP = serverIP;
        }
        string httpIP = PlayerPrefs.GetString("Config_HttpServerIP");
        if (!string.IsNullOrEmpty(httpIP))
        {
            HTTP_SERVER_IP = httpIP;
        }
        NetWriter.SetUrl(SERVER_IP);
        NetWriter.setHttpUrl(HTTP_SERVER_IP);
        // The same SERVER_IP value serves as both the general URL and the socket URL; only the
        // HTTP address is separate.
        NetWriter.setSocketUrl(SERVER_IP);
        Application.targetFrameRate = 30;

        FixBrokenWord();
        string appId = "YOUR_ANALYTICS_APP_ID";
        string channelId = "10000001";
        DCAgent.getInstance().initWithAppIdAndChannelId(appId, channelId);
		DCAgent.setReportMode(DCReportMode.DC_AFTER_LOGIN);
        SceneMgr.GetInstance().SwitchingScene(SceneType.LoadingScene);
    }

    /// <summary>
    /// 修复所有1号字体固定贴图材质问题
    /// </summary>
    public void FixBrokenWord()
    {
        // The text is cached in a static field, so the "chinese" resource is read at most once per
        // run.
        if (chineseTxt == null)
        {
            TextAsset bindata = Resources.Load("chinese") as TextAsset;
            chineseTxt = bindata.ToString();
        }
        // Each dynamic font renders every character of the loaded text into its texture up front;
        // the logged width and height show how large the texture grew.
        baseFont.RequestCharactersInTexture(chineseTxt);
        var tex = baseFont.material.mainTexture;
        Debug.Log(string.Format("texture:{0}   {1}", tex.width, tex.height));
        if (chineseTxt == null)
        {
            TextAsset bindata = Resources.Load("chinese") as TextAsset;
            chineseTxt = bindata.ToString();
        }
        baseFont2.RequestCharactersInTexture(chineseTxt);
        var tex2 = baseFont2.material.mainTexture;
        Debug.Log(string.Format("texture:{0}   {1}", tex2.width, tex2.height));
    }
    public Font baseFont;
    public Font baseFont2;
}

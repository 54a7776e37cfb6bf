/*
 * Update dialog that shows the new version's title, version code and description from
 * VersionUpdateModel. Cancel closes it, unless the model's Result is 1, in which case a tip says
 * the upgrade is required. On iOS, OK opens the update URL. On Android, OK hides both buttons,
 * shows a progress slider and labels, and starts FPointDown, which streams the package into an
 * ApkCache folder under persistentDataPath and then opens the saved file.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Game.Model;
using System.Net;
using System;
using System.IO;

public class VersionUpdatePanel : PanelBase
{
    private string _title;
    private string _desc;
    private string _updateUrl;
    private int _result;
    private UILabel mPercent;//百分比
    private UISlider percentSlider;//百分比滑动条
    private UILabel mLabel;//提示
    private string progressText;
    /// <summary>
    /// Recomputed on each read. It ends with a slash, so file names are appended directly.
    /// </summary>
    private string path { get { return Application.persistentDataPath + "/ApkCache/"; } }

    #region 重写父类
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.VersionUpdatePanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Version/VersionUpdatePanel");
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
    private void InitData(params object[] sceneArgs)
    {
        VersionUpdateModel model = ModelMgr.GetInstance().GetModel<VersionUpdateModel>();
        UILabel title = skinTransform.Find("Title").GetComponent<UILabel>();
        UILabel desc = skinTransform.Find("DescPanel/Desc").GetComponent<UILabel>();
        // A title of Update with VersionCode 12 shows as Update(12).
        title.text = model.title + "(" + model.VersionCode + ")";
        desc.text = model.desc;

        _updateUrl = model.updateUrl;
        _result = model.Result;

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
            // Result 1 marks a required update, so Cancel cannot dismiss the panel.
            if (_result == 1)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("当前版本过低必须升级之后才能继续使用！");
            }
            else
            {
                Close();
            }
        }
        else if (click.name.Equals("BtnOK"))
        {
            if (_updateUrl != null)
            {
                
                if (GameSetting.Instance.MobileType == GameSetting.SystemType.IOS)
                {
                    Application.OpenURL(_updateUrl);
                }
                else if (GameSetting.Instance.MobileType == GameSetting.SystemType.Android)
                {
                    skinTransform.Find("BtnOK").GetComponent<UISprite>().gameObject.SetActive(false);
                    skinTransform.Find("BtnCancel").GetComponent<UISprite>().gameObject.SetActive(false);
                    // The progress widgets are looked up here, before FPointDown starts, because
                    // the coroutine writes to them after every chunk.
                    mPercent = skinTransform.Find("PrecentLabel").GetComponent<UILabel>();
                    percentSlider = skinTransform.Find("PrecentSlider").GetComponent<UISlider>();
                    mLabel = skinTransform.Find("LoadingLabel").GetComponent<UILabel>();
                    mPercent.gameObject.SetActive(true);
                    percentSlider.gameObject.SetActive(true);
                    mLabel.gameObject.SetActive(true);
                    // Each click makes a new GUID name, so the download always starts a fresh
                    // file, and the existing-file branch in FPointDown is not taken from here.
                    string saveName = System.Guid.NewGuid().ToString();
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    StartCoroutine(FPointDown(_updateUrl, path + saveName + ".apk"));
                }
            }
        }
    }



    private IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }


    private IEnumerator FPointDown(string uri, string saveFile)
    {
        // vGetCountRequest is used only to read the total Content-Length. vRequest fetches the
        // body, starting from an offset when the file already exists.
        HttpWebRequest vRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
        HttpWebRequest vGetCountRequest = (HttpWebRequest)HttpWebRequest.Create(uri);
        // The requests and reads are waited for across frames, so a slow network does not hold
        // the game up.
        var vCountResponse = vGetCountRequest.GetResponseAsync();
        while (!vCountResponse.IsCompleted) yield return null;
        long vContentLength = vCountResponse.Result.ContentLength;
        vCountResponse.Result.Close();
        long vStartPos = 0;
        FileStream fs;
        // An existing file counts as a partial download, and its length becomes the resume offset.
        // If it already holds the full length, the coroutine ends with only progressText set.
        if (File.Exists(saveFile))
        {
            fs = File.OpenWrite(saveFile);
            vStartPos = fs.Length;
            if (vContentLength - vStartPos <= 0)
            {
                fs.Close();
                progressText = "已经";
                yield break;
            }
            // OpenWrite starts at position 0, so seeking by the file length from Current lands at
            // the end, where new bytes are appended.
            fs.Seek(vStartPos, SeekOrigin.Current);
        }
        else
        {
            fs = new FileStream(saveFile, FileMode.Create);
        }

        if (vStartPos > 0)
        {
            // The Range header asks the server for the bytes from this offset to the end.
            vRequest.AddRange((int)vStartPos);

            print(vStartPos);
        }
        var vResponse = vRequest.GetResponseAsync();
        while (!vResponse.IsCompleted) yield return null;
        Stream ns = vResponse.Result.GetResponseStream();
        // Reads go through an 8192-byte buffer, and a read that returns 0 ends the loop.
        int length = 8192;
        byte[] nbytes = new byte[length];
        int nReadSize = 0;
        var read = ns.ReadAsync(nbytes, 0, length);
        while (!read.IsCompleted) yield return null;
        nReadSize = read.Result;
        while (nReadSize > 0)
        {
            fs.Write(nbytes, 0, nReadSize);
            read = ns.ReadAsync(nbytes, 0, length);
            while (!read.IsCompleted) yield return null;
            nReadSize = read.Result;
            // Progress compares the file length with the total from the first request, so a
            // resumed file counts its earlier bytes. For example, 4,194,304 of 8,388,608 bytes
            // shows 4096kb /8192kb and a slider value of 0.5.
            progressText = "已下载:" + fs.Length / 1024 + "kb /" + vContentLength / 1024 + "kb";
            decimal progress = System.Math.Round(System.Convert.ToDecimal(System.Convert.ToDouble(fs.Length) / System.Convert.ToDouble(vContentLength)), 2);
            // The ratio is rounded to two places as a decimal and then parsed back into a float
            // for the slider.
            percentSlider.value = float.Parse(progress.ToString());
            mPercent.text = progressText;
            yield return false;//暂停协同程序，然后在下一帧继续运行。
        }
        ns.Close();
        fs.Close();
        mLabel.text = "下载完成！";
        yield return new WaitForSeconds(0.5f);
        // The path is passed to OpenURL after a half-second pause that leaves the completion text
        // on screen.
        Application.OpenURL(saveFile);
    }
    #endregion
}

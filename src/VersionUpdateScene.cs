/*
 * Downloads the update package named by VersionUpdateModel into a cache folder under
 * persistentDataPath, resuming a partial file if one exists, and shows progress and speed on the
 * scene's slider and labels. OnInitDone calls InitData, which finds the UI, picks the file name
 * and starts the FPointDown coroutine. SpeedCount runs once a second alongside the download, and
 * the finished file is opened with Application.OpenURL. The file name stays in PlayerPrefs while a
 * download is under way, so a restart writes to the same file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Assets.Scripts.Game.Model;
using UnityEngine;


public class VersionUpdateScene : SceneBase
{
    private UILabel mLabel;
    private UILabel mPercent;
    private UISlider percentSlider;

    private int _result;
    private string _updateUrl;
    private string[] stringArr = new string[]
        {
            string.Empty,
            ".",
            "..",
            "...",
        };
    private string path { get { return Application.persistentDataPath + "/" + "ApkCache/"; } }
    private long fileSize;
    private string apkName;
    private string progressText;

    public VersionUpdateScene()
    {

    }
    private string downloadSpeed = "0 KB/s";
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.VersionUpdateScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/version/VersionUpdateScene");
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

    protected override void OnClick(UnityEngine.GameObject target)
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

    /// <summary>
    /// The download loop writes downloadLength and SpeedCount reads it, then copies it into
    /// oldDownloadLength on each tick.
    /// </summary>
    private long downloadLength = 0;
    private long oldDownloadLength = 0;

    private void InitData()
    {
        mPercent = skinTransform.Find("PrecentSlider/PrecentLabel").GetComponent<UILabel>();
        percentSlider = skinTransform.Find("PrecentSlider").GetComponent<UISlider>();
        mLabel = skinTransform.Find("LoadingLabel").GetComponent<UILabel>();

        VersionUpdateModel versModel = ModelMgr.GetInstance().GetModel <VersionUpdateModel>();

        _updateUrl = versModel.updateUrl;
        _result = versModel.Result;
        fileSize = versModel.fileSize;
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);

        }
        // A saved name means an earlier download was started, so that file is reused and resumed.
        // Otherwise a new GUID prefix plus the URL's last segment gives a fresh name.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("apkName")))
        {
            apkName = PlayerPrefs.GetString("apkName");
        }
        else
        {
            apkName = Guid.NewGuid().ToString() + getApkName(_updateUrl);
        }

        StartCoroutine(FPointDown(_updateUrl, path + apkName));
        // Every child with a BoxCollider gets ButtonClick, which acts only for the one named
        // "BtnCancel".
        var box = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (var item in box)
        {
            UIEventListener btnLS = UIEventListener.Get(item.gameObject);
             btnLS.onClick = ButtonClick;
        }
    }

    void ButtonClick(UnityEngine.GameObject click)
    {
        if (click.name.Equals("BtnCancel"))
        {
            PanelMgr.GetInstance().ShowPanel(PanelName.UpdateCancelPanel);
        }
    }

    private IEnumerator FPointDown(string uri, string saveFile)
    {
        Debug.Log("uri: " + uri);
        var request = (HttpWebRequest)WebRequest.Create(uri);
        var countLength = fileSize;

        InvokeRepeating("SpeedCount", 2, 1);
        long lStartPos = 0;
        FileStream fs;
        if (File.Exists(saveFile))
        {
            fs = File.OpenWrite(saveFile);
            lStartPos = fs.Length;
            // An existing file at least as long as fileSize counts as complete, so no request is
            // made.
            if (countLength - lStartPos <= 0)
            {
                fs.Close();
                progressText = "已经";
                yield break;
            }

            // OpenWrite starts at position 0, so seeking lStartPos from the current position puts
            // the pointer at the end of the file and new bytes are appended.
            fs.Seek(lStartPos, SeekOrigin.Current); //移动文件流中的当前指针
        }
        else
        {
            fs = new FileStream(saveFile, FileMode.Create);
            PlayerPrefs.SetString("apkName", apkName);
        }
        if (lStartPos > 0)
        {
            // The Range header asks the server only for bytes from lStartPos onward, matching what
            // is already on disk.
            request.AddRange((int)lStartPos); //设置Range值
            MonoBehaviour.print(lStartPos);
        }

        //向服务器请求，获得服务器回应数据流
        // The response and each block are waited for across frames, so a slow network does not
        // hold the game up; a block that has already come is written at once.
        var response = request.GetResponseAsync();
        while (!response.IsCompleted) yield return null;
        var ns = response.Result.GetResponseStream();
        var len = 8192;
        var nbytes = new byte[len];
        var nReadSize = 0;
        var read = ns.ReadAsync(nbytes, 0, len);
        while (!read.IsCompleted) yield return null;
        nReadSize = read.Result;

        while (nReadSize > 0)
        {
            fs.Write(nbytes, 0, nReadSize);
            // The next read starts before the UI is updated, so it runs while this block's
            // progress is being shown.
            read = ns.ReadAsync(nbytes, 0, len);
            downloadLength = fs.Length;
            // Progress is bytes on disk over fileSize, rounded to four places. For example,
            // 5,000,000 of 20,000,000 gives 0.25, shown as "25% " plus the latest speed.
            decimal proc = Math.Round(Convert.ToDecimal(Convert.ToDouble(fs.Length) / Convert.ToDouble(countLength)), 4);
            percentSlider.value = float.Parse(proc.ToString());
            progressText = Math.Round(proc * 100, 2).ToString() + "% " + downloadSpeed;
            mPercent.text = progressText;

            while (!read.IsCompleted) yield return false;
            nReadSize = read.Result;
        }
        ns.Close();
        fs.Close();
        mLabel.text = "下载完成！";
        // Removing the saved name makes the next update use a new file name.
        PlayerPrefs.DeleteKey("apkName");
        CancelInvoke("SpeedCount");
        yield return new WaitForSeconds(0.5f);
        Application.OpenURL(saveFile);
    }

    private void SpeedCount()
    {
        // The speed is the bytes gained since the last tick divided by 1024; 307,200 more bytes
        // gives "300 KB/s".
        downloadSpeed = Math.Round(Convert.ToDecimal(downloadLength - oldDownloadLength) / Convert.ToDecimal(1024)) + " KB/s";
        oldDownloadLength = downloadLength;
    }

    private string getApkName(string url)
    {
        // Returns everything after the last '/'. A URL with no '/' is returned whole, because
        // LastIndexOf gives -1.
        return url.Substring(url.LastIndexOf('/') + 1);
    }
}

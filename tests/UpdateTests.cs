/*
 * Tests the update offer and download against a test server that publishes release 2 with a 1.5 MB
 * random file. Offer boots until the loading screen shows the offer. OK either opens the release
 * URL on IOS or downloads into ApkCache and asks the phone to open the file. Downloaded waits for
 * that request and compares bytes. Cancelling quits or resumes. ReleaseReads holds a value per
 * file request, and after a resume its last value must equal the part length.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Server;
using UnityEngine;
using Xunit;

public class UpdateTests : GameTest
{
    /// <summary>
    /// 1536 KB, shown as 1.5M in the offer and as 1536kb in the panel's finished label.
    /// </summary>
    private readonly byte[] apk = new byte[1536 * 1024];

    public UpdateTests()
    {
        // A fixed seed gives the same content on every run, which the byte comparison in
        // Downloaded checks.
        new System.Random(13).NextBytes(apk);
        server.Release = new Release { VersionCode = 2, Title = "新版本", Desc = "更快的赛车", FileName = "car.apk", File = apk };
    }

    /// <summary>Starts the game until the loading screen offers the update with its size.</summary>
    private void Offer(Action booted = null)
    {
        host.Boot();
        booted?.Invoke();
        // Both names must be in the dump, and the game's output is the failure message.
        Assert.True(host.WaitFor(() => host.Show().Contains("UpdateConfirm") && host.Show().Contains("BtnOK")), string.Join("\n", output));
    }

    private static UILabel Label(string path)
    {
        return GameObject.Find("UI Root/" + path).GetComponent<UILabel>();
    }

    private static string Opened()
    {
        // Searching from the end gives the latest OpenURL request, or null while there is none.
        string request = Application.PhoneRequests.LastOrDefault(r => r.StartsWith("OpenURL "));
        return request?.Substring("OpenURL ".Length);
    }

    /// <summary>Runs frames until the phone is asked to open the downloaded file, keeping the texts the label showed.</summary>
    private string Downloaded(UILabel progress, HashSet<string> seen)
    {
        // The longer limit of 30 leaves room for the whole download, including the stall.
        Assert.True(host.WaitFor(() => { seen.Add(progress.text); return Opened() != null; }, 30), string.Join("\n", output));
        string file = Opened();
        // The file must sit directly in ApkCache under persistentDataPath.
        Assert.Equal(Path.Combine(Application.persistentDataPath, "ApkCache"), Path.GetDirectoryName(file));
        Assert.Equal(apk, File.ReadAllBytes(file));
        File.Delete(file);
        return file;
    }

    /// <summary>The server holds the file back for 3 s: the frames go on meanwhile.</summary>
    private void FramesRunWhileTheDownloadStalls()
    {
        // With the file held back, half a second of frames must finish within 2 s of wall time. A
        // download that blocked the frame loop would push the clock past that range.
        server.ReleaseBlockMs = 3000;
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        host.Wait(0.5f);
        Assert.InRange(clock.Elapsed.TotalSeconds, 0, 2);
        // Restores a short hold so the download can finish.
        server.ReleaseBlockMs = 10;
    }

    [Fact]
    public void LoadingOffersTheUpdateWithItsSize()
    {
        Offer();
        string screen = host.Show();
        Assert.Contains("tip1 \"当前环境为：WIFI模式\"", screen);
        Assert.Contains("tip2 \"更新包大小：1.5M\"", screen);
        Assert.Contains("BtnOK", screen);
        // On IOS, OK opens the release URL instead of downloading, so no VersionUpdateScene
        // appears. The finally block restores Android even if the click throws.
        GameSetting.Instance.MobileType = GameSetting.SystemType.IOS;
        try
        {
            host.Execute("click BtnOK");
        }
        finally
        {
            GameSetting.Instance.MobileType = GameSetting.SystemType.Android;
        }
        Assert.Equal(server.ReleaseUrl, Opened());
        Assert.False(Scene("VersionUpdateScene"));
        host.Execute("click BtnCancel");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void DownloadRunsToTheEndAndOpensTheFile()
    {
        Offer();
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("VersionUpdateScene")));
        FramesRunWhileTheDownloadStalls();
        HashSet<string> seen = new HashSet<string>();
        Downloaded(Label("Scene/VersionUpdateScene/VersionUpdateScene(Clone)/PrecentSlider/PrecentLabel"), seen);
        // At least one reading must show a percent and a nonzero rate, for example "42.5% 120
        // KB/s".
        Assert.Contains(seen, text => Regex.IsMatch(text, @"^\d+(\.\d+)?% [1-9]\d* KB/s$"));
        Assert.Contains(seen, text => text.StartsWith("100% "));
        Assert.Equal("下载完成！", Label("Scene/VersionUpdateScene/VersionUpdateScene(Clone)/LoadingLabel").text);
        // A finished download clears apkName, while a cancelled one leaves it naming the part
        // file.
        Assert.Equal("", PlayerPrefs.GetString("apkName"));
        // A fresh download records only zeros, unlike the resume, whose last value is the part
        // length.
        Assert.Equal(new long[] { 0, 0 }, server.ReleaseReads);
    }

    [Fact]
    public void CancelAsksAndStoppedDownloadResumesFromItsPart()
    {
        Offer();
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("VersionUpdateScene")));
        UILabel progress = Label("Scene/VersionUpdateScene/VersionUpdateScene(Clone)/PrecentSlider/PrecentLabel");
        // Reads the number before '%' in invariant culture, so "12.5% 300 KB/s" gives 12.5.
        Func<double> percent = () => double.Parse(progress.text.Split('%')[0], System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(host.WaitFor(() => percent() >= 10));
        host.Execute("click BtnCancel");
        Assert.NotNull(GameObject.Find("UI Root/Panel/UpdateCancelPanel"));
        // Declining on the cancel panel closes it, and the rising percent after 0.3 s shows the
        // download went on.
        host.Execute("click UpdateCancelPanel(Clone)/BtnCancel");
        double before = percent();
        host.Wait(0.3f);
        Assert.Null(GameObject.Find("UI Root/Panel/UpdateCancelPanel"));
        Assert.True(percent() > before);
        host.Execute("click BtnCancel");
        // Confirming quits and keeps the part file and apkName for the next start.
        host.Execute("click UpdateCancelPanel(Clone)/BtnOK");
        Assert.True(Application.QuitRequested);

        // The game ends there, its open files closed; started again, it downloads the rest only.
        string part = Path.Combine(Application.persistentDataPath, "ApkCache", PlayerPrefs.GetString("apkName"));
        long partLength = 0;
        Offer(() =>
        {
            // The collection and finalizers run right after Boot, before the part length is read
            // and before a new download can add to it.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            partLength = new FileInfo(part).Length;
        });
        // The part must be neither empty nor complete.
        Assert.InRange(partLength, 1, apk.Length - 1);
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("VersionUpdateScene")));
        string file = Downloaded(Label("Scene/VersionUpdateScene/VersionUpdateScene(Clone)/PrecentSlider/PrecentLabel"), new HashSet<string>());
        // The resumed download completes into that same part file.
        Assert.Equal(part, file);
        // Only the remainder after the part was requested.
        Assert.Equal(partLength, server.ReleaseReads.Last());
    }

    [Fact]
    public void UpdateConfirmPanelOffersTheUpdate()
    {
        Offer();
        PanelMgr.GetInstance().ShowPanel(PanelName.UpdateConfirmPanel);
        Assert.Equal("当前环境为：WIFI模式", Label("Panel/UpdateConfirmPanel/UpdateConfirmPanel(Clone)/tip1").text);
        // tip1 is checked at once, but tip2 is polled until it shows the size.
        Assert.True(host.WaitFor(() => Label("Panel/UpdateConfirmPanel/UpdateConfirmPanel(Clone)/tip2").text == "更新包大小：1.5M"));
        host.Execute("click UpdateConfirmPanel(Clone)/BtnOK");
        // OK on this panel starts the download scene and leaves the loading scene.
        Assert.True(host.WaitFor(() => Scene("VersionUpdateScene") && !Scene("LoadingScene")));
        host.Execute("click UpdateConfirmPanel(Clone)/BtnCancel");
        Assert.True(Application.QuitRequested);
        // Removes the part file left by the download the panel started.
        File.Delete(Path.Combine(Application.persistentDataPath, "ApkCache", PlayerPrefs.GetString("apkName")));
    }

    [Fact]
    public void UnservedUpdateFileLeavesTheOfferWithoutItsSize()
    {
        // Without a file, each size request is answered with 400. One comes from the loading offer
        // and one from the panel, hence the count of two. Neither may log an error, and no OK
        // button may appear.
        server.Release.File = null;
        host.Boot();
        Assert.True(host.WaitFor(() => host.Show().Contains("UpdateConfirm") && output.Exists(l => l.Contains("(400)"))), string.Join("\n", output));
        PanelMgr.GetInstance().ShowPanel(PanelName.UpdateConfirmPanel);
        Assert.True(host.WaitFor(() => output.Count(l => l.Contains("(400)")) == 2));
        Assert.DoesNotContain(output, l => l.StartsWith("[error]"));
        Assert.DoesNotContain("BtnOK", host.Show("UI Root/Scene"));
        host.Execute("click UpdateConfirmPanel(Clone)/BtnCancel");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void VersionUpdatePanelDownloadsAfterForcedUpdate()
    {
        Offer();
        PanelMgr.GetInstance().ShowPanel(PanelName.VersionUpdatePanel);
        string panel = "Panel/VersionUpdatePanel/VersionUpdatePanel(Clone)/";
        // The title is the release title with its VersionCode in brackets.
        Assert.Equal("新版本(2)", Label(panel + "Title").text);
        Assert.Equal("更快的赛车", Label(panel + "DescPanel/Desc").text);
        host.Execute("click VersionUpdatePanel(Clone)/BtnCancel");
        // The update is forced, so cancel only shows a tip.
        Assert.True(Tip("当前版本过低必须升级之后才能继续使用！"));
        host.Execute("click VersionUpdatePanel(Clone)/BtnOK");
        // OK hides itself and shows the progress slider.
        Assert.Null(host.FindActive("VersionUpdatePanel(Clone)/BtnOK", go => true));
        Assert.NotNull(host.FindActive("VersionUpdatePanel(Clone)/PrecentSlider", go => true));
        FramesRunWhileTheDownloadStalls();
        Downloaded(Label(panel + "PrecentLabel"), new HashSet<string>());
        // This panel counts progress in kb, 1536 of 1536 at the end.
        Assert.Equal("已下载:1536kb /1536kb", Label(panel + "PrecentLabel").text);
        Assert.Equal("下载完成！", Label(panel + "LoadingLabel").text);
    }
}

/*
 * Base for every game test. Each test instance gets its own GameServer, GameHost and output list.
 * The constructor starts the server on free ports, sends host output and Debug logs into output,
 * resets static client state (Net, ModelMgr, PlayerPrefs) and writes both server addresses into
 * prefs. Dispose stops the server and undoes the global hooks. Parallel runs are turned off
 * because that client state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the server stand-in on free loopback ports, points the game's settings at it and boots the host.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly GameServer server = new GameServer();
    protected readonly GameHost host = new GameHost { FrameSleepMs = 2 };
    /// <summary>
    /// Collects host output and Debug log lines; Tip, and tests that wait on logged errors, search
    /// it.
    /// </summary>
    protected readonly List<string> output = new List<string>();
    /// <summary>
    /// A separate prefs file for each test, deleted in Dispose.
    /// </summary>
    private readonly string prefsFile = Path.GetTempFileName();

    protected GameTest()
    {
        // Port 0 lets the system choose free ports, which are then read back through SocketPort
        // and HttpPort.
        server.Start(0, 0);
        host.Output = output.Add;
        // Debug.Logged is static, so Dispose has to unhook this handler, or the lists of earlier
        // tests would go on receiving lines.
        Debug.Logged += output.Add;
        Net.Reset();
        ModelMgr.GetInstance().Clear();
        // FilePath is set before DeleteAll so that the clearing applies to this test's file.
        PlayerPrefs.FilePath = prefsFile;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Config_ServerIP", "127.0.0.1:" + server.SocketPort);
        PlayerPrefs.SetString("Config_HttpServerIP", "http://127.0.0.1:" + server.HttpPort + "/Service.aspx");
    }

    protected void Boot()
    {
        host.Boot();
        // On failure the message carries the collected output and a dump of the screen.
        Assert.True(host.WaitFor(() => Scene("LoginScene")), "the login screen did not come up: " + string.Join("\n", output) + host.Show());
    }

    /// <summary>An account (password "secret1") whose role is already made.</summary>
    protected User UserWithRole(string account = "racer01", string nickName = "车神")
    {
        User user = server.AddUser(account, "secret1");
        user.HasRole = true;
        user.NickName = nickName;
        return user;
    }

    /// <summary>Starts the game and logs in; waits for the menu with the user's name and the buttons 1090 shows.</summary>
    protected void LogInToMenu(string account = "racer01")
    {
        Boot();
        host.Execute("type AccountInput " + account);
        host.Execute("type PasswordInput secret1");
        host.Execute("click BtnLogin");
        string name = server.FindUser(account).NickName;
        // Waits both for the user's nickname on the menu and for BtnShop to exist.
        Assert.True(host.WaitFor(() => Scene("MainScene") && GameObject.Find("UI Root/Scene/MainScene/MainScene(Clone)/UserName").GetComponent<UILabel>().text == name
            && GameObject.Find("UI Root/Scene/MainScene/MainScene(Clone)/BtnShop") != null), "the menu did not come up: " + host.Show());
    }

    protected static bool Scene(string name)
    {
        return GameObject.Find("UI Root/Scene/" + name) != null;
    }

    protected bool Tip(string text)
    {
        // Matches a whole "[tip] " line exactly and waits with a limit of 2 passed to WaitFor. It
        // returns false instead of failing, so callers assert on it.
        return host.WaitFor(() => output.Contains("[tip] " + text), 2);
    }

    public void Dispose()
    {
        // Stops the server before resetting Net, then unhooks the log handler and removes the
        // prefs file.
        server.Stop();
        Net.Reset();
        Debug.Logged -= output.Add;
        File.Delete(prefsFile);
    }
}

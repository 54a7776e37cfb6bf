/*
 * Drives the login, register and create-role screens with the host's text commands (type, click)
 * and checks the results in three places: scene objects under "UI Root/Scene", the GameServer's
 * user records, and PlayerPrefs together with its backing file. Each test starts from the fresh
 * server and prefs that GameTest sets up, and calls Boot or LogIn before sending any command.
 * Server replies arrive over later frames, so every scene change that depends on the network is
 * awaited with host.WaitFor. Client-side refusals can be checked straight away through Tip.
 */
using System.IO;
using Server;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    /// <summary>
    /// Boots the game and submits the login form, but waits for no reply; each caller waits for the
    /// scene it expects.
    /// </summary>
    private void LogIn(string account, string password)
    {
        Boot();
        host.Execute("type AccountInput " + account);
        host.Execute("type PasswordInput " + password);
        host.Execute("click BtnLogin");
    }

    private static string Label(string path)
    {
        // Throws when no object exists at the path, so callers check that the scene exists before
        // reading a label from it.
        return GameObject.Find("UI Root/Scene/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void RegisterSavesTheAccount()
    {
        Boot();
        host.Execute("click BtnRegister");
        // Scene(...) comes first so that && skips Label while the scene is missing. The non-empty
        // check waits until the captcha text has been filled in.
        Assert.True(host.WaitFor(() => Scene("RegisterScene") && Label("RegisterScene/RegisterScene(Clone)/CodeInput/Captcha") != ""));
        host.Execute("type AccountInput newbie01");
        host.Execute("type PasswordInput secret1");
        // Types back whatever captcha the scene shows, so the test does not depend on how the
        // captcha is produced.
        host.Execute("type CodeInput " + Label("RegisterScene/RegisterScene(Clone)/CodeInput/Captcha"));
        host.Execute("click BtnRegister");
        Assert.True(host.WaitFor(() => Scene("RegisterOKScene")));
        // Checks three things: the server stored the password, the account name is kept in prefs,
        // and the password text appears nowhere in the prefs file.
        Assert.Equal("secret1", server.FindUser("newbie01").Password);
        Assert.Equal("newbie01", PlayerPrefs.GetString("Account"));
        Assert.DoesNotContain("secret1", File.ReadAllText(PlayerPrefs.FilePath));
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("LoginScene")));
        // host.Show() lists inputs as "Name [value]", so both checks mean the login form comes
        // back prefilled with the new account and its password.
        Assert.Contains("AccountInput [newbie01]", host.Show());
        Assert.Contains("PasswordInput [secret1]", host.Show());
    }

    [Fact]
    public void CreateRoleWithCityReachesMenu()
    {
        server.AddUser("newbie01", "secret1");
        LogIn("newbie01", "secret1");
        Assert.True(host.WaitFor(() => Scene("CreateRoleScene")));
        Assert.Equal("newbie01", PlayerPrefs.GetString("Account"));
        Assert.DoesNotContain("secret1", File.ReadAllText(PlayerPrefs.FilePath));
        host.Execute("type NameInput 飞车手");
        host.Execute("click BtnCity");
        // Cancelling the city picker must remove CityPanel. The 0.1 s wait gives the panel time to
        // go before Unity's null/destroyed check in Assert.False.
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        Assert.False(GameObject.Find("UI Root/Panel/CityPanel"));
        host.Execute("click BtnCity");
        // City buttons are clicked by their object name, which is the province text itself.
        host.Execute("click 广东");
        host.Execute("click BtnStart");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        User user = server.FindUser("newbie01");
        Assert.True(user.HasRole);
        Assert.Equal("飞车手", user.NickName);
        Assert.Equal("广东", user.City);
        // Uses WaitFor because the menu's name label can be filled after MainScene appears.
        Assert.True(host.WaitFor(() => Label("MainScene/MainScene(Clone)/UserName") == "飞车手"));
    }

    [Fact]
    public void MenuShowsTheUser()
    {
        User user = UserWithRole();
        // Values are set on the server record before login so that they reach the client in the
        // login data.
        user.Gold = 2500;
        user.NewMailCount = 2;
        LogIn("racer01", "secret1");
        Assert.True(host.WaitFor(() => Scene("MainScene") && Label("MainScene/MainScene(Clone)/Gold") == "2500"));
        Assert.Contains("NewMailTips", host.Show());
        Assert.Equal("车神", Label("MainScene/MainScene(Clone)/UserName"));
        Assert.True(host.WaitFor(() => host.Show().Contains("BtnShop")));
        Assert.True(GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("0", PlayerPrefs.GetString("GuideFlag"));
        // Writing gold on the client's UserModel updates the label at once, with no wait, so the
        // label follows the model directly.
        ModelMgr.GetInstance().GetModel<UserModel>().gold = 2400;
        Assert.Equal("2400", Label("MainScene/MainScene(Clone)/Gold"));
    }

    [Fact]
    public void VersionUnderReviewSeesNoShopExchangeOrRanking()
    {
        UserWithRole();
        // Making ReviewCode equal to the client's version code marks this build as under review.
        // The one-second wait that follows lets any late buttons appear before the absence checks
        // run.
        server.ReviewCode = GameSetting.Instance.ClientAppVersionCode;
        LogIn("racer01", "secret1");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        host.Wait(1f);
        Assert.DoesNotContain("BtnShop", host.Show());
        Assert.DoesNotContain("BtnExchange", host.Show());
    }

    [Fact]
    public void RefusalsShowTheirTips()
    {
        UserWithRole();
        LogIn("racer01", "wrong99");
        Assert.True(host.WaitFor(() => Tip("您输入的账号或密码不正确！")));
        // Leaves the password empty. The client refuses this before sending anything, so Tip's own
        // wait is enough, unlike the server-side refusal above.
        host.Execute("type PasswordInput");
        host.Execute("click BtnLogin");
        Assert.True(Tip("没有输入密码！"));

        // Same session, second account: this user has no role, so login leads to CreateRoleScene.
        server.AddUser("newbie01", "secret1");
        host.Execute("type AccountInput newbie01");
        host.Execute("type PasswordInput secret1");
        host.Execute("click BtnLogin");
        Assert.True(host.WaitFor(() => Scene("CreateRoleScene")));
        host.Execute("click BtnStart");
        Assert.True(Tip("请输入昵称"));
        // This nickname is already used by racer01, made by UserWithRole, so the server refuses it
        // and the screen stays on CreateRoleScene.
        host.Execute("type NameInput 车神");
        host.Execute("click BtnCity");
        host.Wait(0.1f);
        host.Execute("click 北京");
        host.Execute("click BtnStart");
        Assert.True(host.WaitFor(() => Tip("昵称已被使用！")));
        Assert.True(Scene("CreateRoleScene"));
    }

    [Fact]
    public void LoginWithServerDownStaysOnTheLoginScreen()
    {
        server.AddUser("racer01", "secret1");
        Boot();
        // The server stops after the login screen has loaded, so only the login request fails. The
        // test waits for the logged HTTP error, then 0.2 s for any scene change, and checks that
        // no account was saved.
        server.Stop();
        host.Execute("type AccountInput racer01");
        host.Execute("type PasswordInput secret1");
        host.Execute("click BtnLogin");
        Assert.True(host.WaitFor(() => output.Exists(line => line.StartsWith("[error] Net: HTTP"))));
        host.Wait(0.2f);
        Assert.True(Scene("LoginScene"));
        Assert.Equal("", PlayerPrefs.GetString("Account"));
    }

    [Fact]
    public void ServerAddressIsSetAndClearedFromTheLoginScreen()
    {
        Boot();
        // An account text of the form "ccc:host:port" is handled as a command that stores the
        // address in Config_ServerIP instead of logging in; "clear" empties that value.
        host.Execute("type AccountInput ccc:127.0.0.1:" + server.SocketPort);
        host.Execute("click BtnLogin");
        Assert.True(Tip("127.0.0.1:" + server.SocketPort + "设置IP成功，请重启游戏！"));
        Assert.Equal("127.0.0.1:" + server.SocketPort, PlayerPrefs.GetString("Config_ServerIP"));
        host.Execute("type AccountInput clear");
        host.Execute("click BtnLogin");
        Assert.True(Tip("IP初始化完成，请重启游戏！"));
        Assert.Equal("", PlayerPrefs.GetString("Config_ServerIP"));

        // an account that only begins with that word logs in
        server.AddUser("clearsky01", "secret1");
        // Restores the address so the next login still reaches the server.
        PlayerPrefs.SetString("Config_ServerIP", "127.0.0.1:" + server.SocketPort);
        host.Execute("type AccountInput clearsky01");
        host.Execute("type PasswordInput secret1");
        host.Execute("click BtnLogin");
        Assert.True(host.WaitFor(() => Scene("CreateRoleScene")));
        // The address is untouched, so only the exact word clears it, not an account that begins
        // with it.
        Assert.Equal("127.0.0.1:" + server.SocketPort, PlayerPrefs.GetString("Config_ServerIP"));
    }
}

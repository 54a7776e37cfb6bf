/*
 * Tests the profile screens reached from the main menu: the edit-role panel, password change, head
 * icon scene, exit and logout panels, and further screens opened through SceneMgr or PanelMgr
 * calls. Each test seeds a user that has a role, a city and a sex with UserFromBeijing, logs in
 * with LogInToMenu, and checks the server record, the menu labels and the tips that were logged.
 * Find roots every path at "UI Root", Panel checks for an object under "UI Root/Panel", and
 * MenuLabel reads labels on the main scene. Refusals that the server decides are awaited, while
 * client-side ones only go through Tip.
 */
using Server;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
    private User UserFromBeijing()
    {
        User user = UserWithRole();
        user.City = "北京";
        // Sex 1 shows as the first option in SexInput and as BoyCheck; picking the other option
        // makes it 0.
        user.Sex = 1;
        return user;
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find("UI Root/" + path);
    }

    private static bool Panel(string name)
    {
        return Find("Panel/" + name) != null;
    }

    private static string MenuLabel(string name)
    {
        return Find("Scene/MainScene/MainScene(Clone)/" + name).GetComponent<UILabel>().text;
    }

    [Fact]
    public void EditRolePanelSavesNameSexAndCity()
    {
        User user = UserFromBeijing();
        LogInToMenu();
        host.Execute("click BtnUserName");
        Assert.True(host.WaitFor(() => Panel("EditRolePanel")));
        string shown = host.Show();
        // Show quotes label text ("Name \"text\"") and brackets input values ("Name [value]").
        Assert.Contains("UserID \"" + user.UserId + "\"", shown);
        Assert.Contains("NameInput [车神]", shown);
        Assert.Contains("SexInput [男]", shown);
        Assert.Contains("CityLabel \"北京\"", shown);
        host.Execute("type NameInput 极速王");
        host.Execute("pick SexInput 女");
        host.Execute("click BtnCity");
        host.Execute("click 四川");
        host.Execute("click BtnSave");
        Assert.True(Tip("修改成功"));
        Assert.Equal("极速王", user.NickName);
        Assert.Equal(0, user.Sex);
        Assert.Equal("四川", user.City);
        Assert.Equal("极速王", MenuLabel("UserName"));
        // Cancel removes the panel, and the 0.1 s wait lets it go before the check.
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        Assert.False(Panel("EditRolePanel"));
        host.Execute("click BtnUserName");
        host.Execute("click BtnEditIcon");
        // BtnEditIcon on the panel opens IconScene and also closes EditRolePanel.
        Assert.True(host.WaitFor(() => Scene("IconScene") && !Panel("EditRolePanel")));
    }

    [Fact]
    public void PasswordChangeKeepsTheNewPassword()
    {
        User user = UserFromBeijing();
        LogInToMenu();
        host.Execute("click BtnUserName");
        // The password panel is reached from the edit-role panel opened just before.
        host.Execute("click BtnEditPassword");
        Assert.True(host.WaitFor(() => Panel("EditPasswordPanel")));
        host.Execute("type PasswordInput secret1");
        host.Execute("type PasswordInputNew newpass1");
        host.Execute("type PasswordInputNew2 newpass1");
        host.Execute("click BtnOK");
        Assert.True(Tip("修改成功！"));
        Assert.Equal("newpass1", user.Password);
        // The client's stored password in GameSetting changes too, so later logins use the new
        // one.
        Assert.Equal("newpass1", GameSetting.Instance.Password);
        Assert.True(host.WaitFor(() => !Panel("EditPasswordPanel")));
    }

    [Fact]
    public void HeadIconChosenFromTheActiveCars()
    {
        User user = UserFromBeijing();
        // With cars 5102 and 5201 active and icon FEILONG, item 1 starts checked and item 0 shows
        // its not-active button.
        user.ActiveCars.Add(5102);
        user.ActiveCars.Add(5201);
        user.Icon = "FEILONG";
        LogInToMenu();
        host.Execute("click BtnInfo");
        // The LAOHU sprite appearing in Show marks that the icon items have been filled.
        Assert.True(host.WaitFor(() => Scene("IconScene") && host.Show().Contains("<LAOHU>")));
        Transform items = Find("Scene/IconScene/IconScene(Clone)/Panel/ItemsPanel/Items").transform;
        Assert.True(items.Find("1/CheckedSprite").gameObject.activeSelf);
        Assert.False(items.Find("1/BtnNoActive").gameObject.activeSelf);
        Assert.True(items.Find("0/BtnNoActive").gameObject.activeSelf);
        host.Execute("click 0/BtnNoActive");
        // Clicking a locked item opens a detail panel whose text names the car to activate.
        Assert.Contains("TipsLabel \"您还未激活“风暴猎鹰”\"", host.Show());
        host.Execute("click BtnDetailEditPanelClose");
        host.Execute("click 6/BtnDoCheck");
        Assert.True(items.Find("6/CheckedSprite").gameObject.activeSelf);
        // Checking item 6 clears the check on item 1, so only one item stays selected.
        Assert.False(items.Find("1/CheckedSprite").gameObject.activeSelf);
        host.Execute("click BtnSave");
        Assert.True(Tip("头像设置成功！"));
        Assert.Equal("XIONGSHI", user.Icon);
        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        Assert.Contains("HeadIconSprite <XIONGSHI>", host.Show());
    }

    [Fact]
    public void ExitLogsOutAndQuits()
    {
        User user = UserFromBeijing();
        LogInToMenu();
        host.Execute("key Escape");
        Assert.True(host.WaitFor(() => Panel("ExitGamePanel")));
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        Assert.False(Panel("ExitGamePanel"));
        // Records how many analytics calls exist beforehand, so the call made by exiting is found
        // at that index.
        int calls = DCAgent.Calls.Count;
        host.Execute("click BtnExit");
        host.Execute("click BtnOK");
        // Quitting is recorded as "Quit" in Application.PhoneRequests instead of ending the
        // process.
        Assert.Contains("Quit", Application.PhoneRequests);
        Assert.Equal("logout", DCAgent.Calls[calls]);
        // The server drops the session id once the logout arrives.
        Assert.True(host.WaitFor(() => user.SessionId == null));

        // Cleared so the check that follows proves Cancel on LogoutPanel asks for no quit.
        Application.PhoneRequests.Clear();
        PanelMgr.GetInstance().ShowPanel(PanelName.LogoutPanel);
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        Assert.False(Panel("LogoutPanel"));
        Assert.Empty(Application.PhoneRequests);
        PanelMgr.GetInstance().ShowPanel(PanelName.LogoutPanel);
        host.Execute("click BtnOK");
        Assert.Contains("Quit", Application.PhoneRequests);
    }

    [Fact]
    public void ScreensOutsideTheMenuOpenAndAct()
    {
        User user = UserFromBeijing();
        LogInToMenu();
        // The target scene is set through SceneMgr before BtnMore is clicked; the 0.1 s wait lets
        // MoreScene load.
        SceneMgr.GetInstance().SwitchingScene(SceneType.MoreScene);
        host.Execute("click BtnMore");
        host.Wait(0.1f);
        Assert.True(Scene("MoreScene"));
        host.Execute("click BtnEditRole");
        Assert.True(host.WaitFor(() => Scene("EditRoleScene")));
        Assert.Contains("NameInput [车神]", host.Show());
        Assert.Contains("BoyCheck", host.Show());
        host.Execute("type NameInput 飞车手");
        // BtnGirl sets sex 0, the same value the edit-role panel's other option gives.
        host.Execute("click BtnGirl");
        host.Execute("click BtnOK");
        Assert.True(Tip("修改成功"));
        Assert.Equal("飞车手", user.NickName);
        Assert.Equal(0, user.Sex);
        host.Execute("click BtnCancel");
        Assert.True(host.WaitFor(() => Scene("MoreScene")));
        host.Execute("click BtnBack");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        Assert.Equal("飞车手", MenuLabel("UserName"));

        SceneMgr.GetInstance().SwitchingScene(SceneType.SortScene);
        host.Execute("click BtnGame");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        SceneMgr.GetInstance().SwitchingScene(SceneType.NullScene);
        // NullScene must replace MainScene, not be added alongside it.
        Assert.True(host.WaitFor(() => Scene("NullScene") && !Scene("MainScene")));

        // The password passed to ShowPanel shows up in the panel's Desc label.
        PanelMgr.GetInstance().ShowPanel(PanelName.RegisterTipsPanel, "secret1");
        Assert.Contains("Desc \"您的密码是：secret1\"", host.Show());
        host.Execute("click BtnOK");
        host.Wait(0.1f);
        Assert.False(Panel("RegisterTipsPanel"));
    }

    [Fact]
    public void MenuCloudDriftsAndWraps()
    {
        UserFromBeijing();
        LogInToMenu();
        Cloud cloud = Find("Scene/MainScene/MainScene(Clone)/Cloud").GetComponent<Cloud>();
        float x = cloud.transform.position.x;
        host.Wait(0.5f);
        // The cloud moves left. Over 0.5 s the drop in x must lie between 0.5 × 0.09 - 0.01 =
        // 0.035 and 0.5 × 0.11 + 0.01 = 0.065.
        Assert.InRange(x - cloud.transform.position.x, 0.5f * 0.09f - 0.01f, 0.5f * 0.11f + 0.01f);
        // Placed just past endX; within 0.2 s it must jump back to startX and drift left at most
        // 0.2 × 0.14, with 0.01 of slack.
        cloud.transform.position = new Vector3(cloud.endX + 0.001f, 0.8f, 0);
        host.Wait(0.2f);
        Assert.InRange(cloud.transform.position.x, cloud.startX - 0.2f * 0.14f - 0.01f, cloud.startX);
        // After wrapping, the sprite is one of Cloud1 to Cloud4.
        Assert.Matches("^Cloud[1-4]$", cloud.GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void RefusalsShowTheirTips()
    {
        User user = UserFromBeijing();
        // A second user holds the nickname that is tried next, so the server refuses it.
        server.AddUser("other01", "secret1").HasRole = true;
        server.FindUser("other01").NickName = "飞车手";
        LogInToMenu();
        host.Execute("click BtnUserName");
        host.Execute("type NameInput 飞车手");
        host.Execute("click BtnSave");
        Assert.True(Tip("昵称已被使用！"));
        Assert.Equal("车神", user.NickName);
        Assert.Equal("车神", MenuLabel("UserName"));

        host.Execute("click BtnEditPassword");
        host.Execute("click BtnOK");
        // Missing old password, missing new password and mismatched new passwords are refused in
        // that order on the client. Only the wrong old password needs the server, so that check
        // alone uses WaitFor.
        Assert.True(Tip("没有输入原密码！"));
        host.Execute("type PasswordInput wrong99");
        host.Execute("click BtnOK");
        Assert.True(Tip("没有输入新密码！"));
        host.Execute("type PasswordInputNew newpass1");
        host.Execute("type PasswordInputNew2 newpass2");
        host.Execute("click BtnOK");
        Assert.True(Tip("两次输入的密码不一致！"));
        host.Execute("type PasswordInputNew2 newpass1");
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Tip("原密码错误！")));
        Assert.Equal("secret1", user.Password);
        // After the refusals the password panel stays open and the password is unchanged.
        Assert.True(Panel("EditPasswordPanel"));

        host.Execute("click BtnEditIcon");
        Assert.True(host.WaitFor(() => Scene("IconScene") && host.Show().Contains("<LAOHU>")));
        host.Execute("click 0/BtnDoCheck");
        host.Execute("click BtnSave");
        host.Wait(0.5f);
        // With no cars active, saving item 0 leaves the icon at head_1 and logs no success tip.
        Assert.Equal("head_1", user.Icon);
        Assert.DoesNotContain("[tip] 头像设置成功！", output);
    }
}

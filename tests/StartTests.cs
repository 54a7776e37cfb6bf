/*
 * Boots the game and checks its first screens. The loading screen must step its percentage up to
 * 100% and show its loading text. The login screen must then offer its inputs and buttons, and
 * pressing login without an account must raise a tip.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsLoadingThenLogin()
    {
        host.Boot();
        Assert.True(host.WaitFor(() => Scene("LoadingScene")));
        Transform skin = GameObject.Find("UI Root/Scene/LoadingScene").transform.GetChild(0);
        UILabel percent = skin.Find("PrecentLabel").GetComponent<UILabel>();
        UILabel loading = skin.Find("LoadingLabel").GetComponent<UILabel>();
        HashSet<string> seen = new HashSet<string>();
        // Both labels are sampled on every polled frame, so the set keeps the passing texts. More
        // than three distinct percent strings show that the progress rose in steps rather than
        // jumping to 100%.
        Assert.True(host.WaitFor(() =>
        {
            seen.Add(percent.text);
            seen.Add(loading.text);
            return percent.text == "100%";
        }));
        Assert.Contains("加载中.", seen);
        Assert.True(seen.Count(text => text.EndsWith("%")) > 3);
        Assert.True(host.WaitFor(() => Scene("LoginScene")));
        string screen = host.Show();
        foreach (string name in new[] { "AccountInput", "PasswordInput", "BtnLogin", "BtnRegister" })
        {
            Assert.Contains(name, screen);
        }
        Assert.DoesNotContain("LoadingScene", screen);
    }

    [Fact]
    public void LoginWithoutAccountShowsTip()
    {
        Boot();
        host.Execute("click BtnLogin");
        Assert.True(Tip("没有输入账号！"));
    }
}

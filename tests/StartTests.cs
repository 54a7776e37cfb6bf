using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsLoadingThenLogin()
    {
        host.Boot();
        Assert.True(host.WaitFor(() => Scene("LoadingScene")));
        UILabel percent = GameObject.Find("UI Root/Scene/LoadingScene").GetComponentInChildren<UISlider>().transform.parent.Find("PrecentLabel").GetComponent<UILabel>();
        Assert.True(host.WaitFor(() => percent.text == "100%"));
        Assert.StartsWith("加载中", GameObject.Find("UI Root/Scene/LoadingScene").transform.GetChild(0).Find("LoadingLabel").GetComponent<UILabel>().text);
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

using Server;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    private User Racer()
    {
        User user = server.AddUser("racer01", "secret1");
        user.HasRole = true;
        user.NickName = "车神";
        user.GuideFlag = 1;
        return user;
    }

    /// <summary>Logs in, picks the car and the first track as the car barn and track picker do, and asks for ReadyScene.</summary>
    private void StartRun(string car)
    {
        Random.InitState(11);
        Boot();
        host.Execute("type AccountInput racer01");
        host.Execute("type PasswordInput secret1");
        host.Execute("click BtnLogin");
        Assert.True(host.WaitFor(() => Scene("MainScene")), string.Join("\n", output));
        Object.Destroy(CarBarnMgr.GetInstance().getInitCarByName(car).carGameObject);
        MainController.ParkourPlatromEntity = PlatformMgr.GetInstance().CurrentPlatform();
        SceneMgr.GetInstance().SwitchingScene(SceneType.ReadyScene);
    }

    private static string Hud(string path)
    {
        return GameObject.Find("UI Root/Scene/ParkourScene/ParkourScene(Clone)/" + path).GetComponent<UILabel>().text;
    }

    private static GameObject Player()
    {
        return GameObject.FindGameObjectWithTag("Player");
    }

    [Fact]
    public void ReadyLoadsTheTrackAndCountsDown()
    {
        Racer();
        StartRun("YING");
        Assert.True(host.WaitFor(() => Scene("ReadyScene")));
        Assert.StartsWith("加载中", GameObject.Find("UI Root/Scene/ReadyScene/ReadyScene(Clone)/LoadingLabel").GetComponent<UILabel>().text);
        Assert.True(host.WaitFor(() => Scene("ParkourScene")), string.Join("\n", output));
        Assert.NotNull(GameObject.Find("UI Root 3D/Parkour3DScene(Clone)/Player/CarBeast(Clone)"));
        Assert.Equal(GameState.READY, MainController.gameState);
        Assert.True(host.WaitFor(() => MainController.gameState == GameState.PLAYING, 5));
        host.Wait(1);
        Assert.True(int.Parse(Hud("energy/Distance")) > 100, string.Join("\n", output));
        Assert.DoesNotContain(output, l => l.StartsWith("[error]"));
    }
}

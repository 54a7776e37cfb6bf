/*
 * Drives whole runs through the game host, checking lanes, jumps, track items, pause, power-ups,
 * the training guide and track recycling. Each test sets up the user with Racer, starts with
 * StartRun, and lets the ReadyScene count down to PLAYING. It then steers, drops track items ahead
 * of the car with Place, and reads the HUD and result labels. ClearTrackAndPlay must follow
 * StartRun, because it waits for ParkourScene and PLAYING before hiding the obstacle cars laid so
 * far. Checks read the shared host, the captured output lines and MainController's static state.
 */
using System.Collections.Generic;
using Server;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Gives a user with a role and GuideFlag 1; FirstRunShowsTheTrainingGuide sets the flag back
    /// to 0 to get the guide, so 1 keeps it out of every other run.
    /// </summary>
    private User Racer()
    {
        User user = UserWithRole();
        user.GuideFlag = 1;
        return user;
    }

    /// <summary>Logs in, picks the car and the first track (永恒隧道, 3400 long) as the car barn and track picker do, and asks for ReadyScene.</summary>
    private void StartRun(string car)
    {
        // A fixed seed makes each run lay the same track and obstacles, so positions and counts
        // can be asserted.
        Random.InitState(11);
        LogInToMenu();
        Object.Destroy(CarBarnMgr.GetInstance().getInitCarByName(car).carGameObject);
        // The loop ends only once the current platform is named Platform2; a name that never comes
        // up would keep it going.
        while (PlatformMgr.GetInstance().CurrentPlatform().name != "Platform2")
        {
            PlatformMgr.GetInstance().ForwardPlatform();
        }
        // The chosen platform has to be stored before the switch, since ReadyScene loads the track
        // from it.
        MainController.ParkourPlatformEntity = PlatformMgr.GetInstance().CurrentPlatform();
        SceneMgr.GetInstance().SwitchingScene(SceneType.ReadyScene);
    }

    private static string Hud(string path)
    {
        // Only labels under the ParkourScene clone are read, so this works only while that scene
        // is up.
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
        // Exactly one child under UI Root 3D means the 3D scene from the menu was taken down when
        // the run's scene came in.
        Assert.Equal(1, GameObject.Find("UI Root 3D").transform.childCount);
        Assert.False(GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(GameState.READY, MainController.gameState);
        // PLAYING has to follow READY within a limit of 5 here, so a countdown that stalls fails
        // the test.
        Assert.True(host.WaitFor(() => MainController.gameState == GameState.PLAYING, 5));
        host.Wait(1);
        // After at least a second of PLAYING, the distance label must be past 100.
        Assert.True(int.Parse(Hud("energy/Distance")) > 100, string.Join("\n", output));
        Assert.DoesNotContain(output, l => l.StartsWith("[error]"));
    }

    /// <summary>Waits for PLAYING and takes the obstacle cars laid so far off the track.</summary>
    private void ClearTrackAndPlay()
    {
        Assert.True(host.WaitFor(() => Scene("ParkourScene") && MainController.gameState == GameState.PLAYING), string.Join("\n", output));
        // Only cars already tagged Obst are hidden; those laid later can still crash the run.
        ClearObstacles();
    }

    private static void ClearObstacles()
    {
        // Cars are deactivated, not destroyed, so references kept by the platform's obstacle list
        // stay valid.
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Obst"))
        {
            car.SetActive(false);
        }
    }

    [Fact]
    public void ButtonsChangeLaneAndJump()
    {
        Racer();
        StartRun("YING");
        ClearTrackAndPlay();
        host.Execute("click BtnLeft");
        // Lanes sit at x 0, -15 and -29: from the centre one left click lands at -15 and a second
        // at -29, and a right click goes back to -15.
        Assert.True(host.WaitFor(() => Mathf.Abs(Player().transform.position.x + 15) < 0.01f));
        host.Execute("click BtnLeft");
        Assert.True(host.WaitFor(() => Mathf.Abs(Player().transform.position.x + 29) < 0.01f));
        host.Execute("click BtnRight");
        Assert.True(host.WaitFor(() => Mathf.Abs(Player().transform.position.x + 15) < 0.01f));
        host.Execute("click BtnJump");
        // A jump must rise above 20, come back under 0.01, and still be on the ground half a
        // second later, with the run still PLAYING.
        Assert.True(host.WaitFor(() => Player().transform.position.y > 20));
        Assert.True(host.WaitFor(() => Player().transform.position.y < 0.01f));
        host.Wait(0.5f);
        Assert.True(Mathf.Abs(Player().transform.position.y) < 0.01f);
        Assert.Equal(GameState.PLAYING, MainController.gameState);

        // the keys and a swipe steer as the buttons do
        host.Execute("key D");
        Assert.True(host.WaitFor(() => Mathf.Abs(Player().transform.position.x) < 0.01f));
        host.Execute("drag -200");
        Assert.True(host.WaitFor(() => Mathf.Abs(Player().transform.position.x + 15) < 0.01f));
        host.Execute("key W");
        Assert.True(host.WaitFor(() => Player().transform.position.y > 20));
    }

    /// <summary>Puts a copy of a track item that many units ahead of the player, in its lane.</summary>
    private static GameObject Place(string item, float ahead, float y = 0)
    {
        // The prefab path is built from the item name, so a name with no prefab under
        // Prefabs/Evn/Items fails here.
        GameObject go = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Evn/Items/" + item));
        Vector3 p = Player().transform.position;
        // Keeps the player's lane (x) and sets the height from y, so the item lies in the car's
        // path at the given distance.
        go.transform.position = new Vector3(p.x, y, p.z + ahead);
        return go;
    }

    [Fact]
    public void TriggersFollowTheRunRules()
    {
        // The server-side wind energy of 7 must not show up in the HUD, whose counts start from
        // zero for each run.
        Racer().EnergyWind = 7;
        StartRun("YING");
        ClearTrackAndPlay();

        // energy: one each, doubled for the car's own type (YING is WIND); the HUD counts this run only
        GameObject wind = Place("EnergyWind", 40, 1);
        Place("EnergyFire", 80, 1);
        // Fire reads 1 and wind 2: one pickup each, with wind doubled for YING.
        Assert.True(host.WaitFor(() => Hud("energy/FireCount") == "1"), Hud("energy/WindCount"));
        Assert.Equal("2", Hud("energy/WindCount"));
        Assert.False(wind.activeSelf);

        // bomb car: the track's cars up to 350 ahead of it are blown away
        GameObject listed = MainController.currentPlatform.GetComponent<Platform>().getObstList()[0];
        listed.SetActive(true);
        GameObject bomb = Place("BombCar", 40);
        listed.transform.position = bomb.transform.position + new Vector3(0, 0, 150);
        // A blown-away car has its collider off and is lifted above y 10.
        Assert.True(host.WaitFor(() => !listed.GetComponent<BoxCollider>().enabled && listed.transform.position.y > 10));

        // bomb ball: once touched it rushes ahead and knocks out the car in its way
        GameObject ball = Place("BombBall", 40);
        GameObject car = Place("ObstCar", 160);
        Assert.True(host.WaitFor(() => !car.activeSelf));
        // The ball must end within 10 behind the car's z or ahead of it, which shows it moved
        // forward to hit the car.
        Assert.True(ball.transform.position.z > car.transform.position.z - 10);
        // it zig-zags between x -40 and 40, and its last leg crosses back to 15 to 30 on the other side
        float side = 0;
        for (int i = 0; i < 40; i++)
        {
            host.Wait(1f / 30);
            if (Mathf.Abs(ball.transform.position.x) > 35) side = ball.transform.position.x > 0 ? 1 : -1;
        }
        // If the last edge was x > 35, side is 1 and the ball must be at x -10 to -35; from the
        // -35 edge it must be at 10 to 35.
        Assert.InRange(-side * ball.transform.position.x, 10f, 35f);

        // ult power-up 11: speed-up and hit for a while, obstacle cars are knocked away
        Place("UltSpeedUpHit", 40);
        Assert.True(host.WaitFor(() => Player().GetComponent<PlayerParkour>().UltIsHitting));
        GameObject hit = Place("ObstCar", 60);
        // The car is laid after the hitting starts, so this checks that an obstacle met during the
        // power-up loses its collider.
        Assert.True(host.WaitFor(() => !hit.GetComponent<BoxCollider>().enabled));
        host.Wait(0.5f);
        Assert.Equal(GameState.PLAYING, MainController.gameState);
        Assert.True(hit.transform.position.y > 10);
        Assert.DoesNotContain(output, l => l.StartsWith("[error]"));
    }

    /// <summary>
    /// Reads labels of the GameOverScene clone, which exists only once the run has ended.
    /// </summary>
    private static string Result(string name)
    {
        return GameObject.Find("UI Root/Scene/GameOverScene/GameOverScene(Clone)/" + name).GetComponent<UILabel>().text;
    }

    [Fact]
    public void CrashEndsTheRunAndTheResultIsKept()
    {
        User user = Racer();
        StartRun("YING");
        ClearTrackAndPlay();
        Place("EnergyWind", 40, 1);
        Place("EnergyFire", 60, 1);
        host.Wait(1);
        // Waits one second after the energies so both are collected before the car is laid 40
        // ahead in the lane.
        Place("ObstCar", 40);
        Assert.True(host.WaitFor(() => MainController.gameState == GameState.END));
        // The crash must not have led to a RIGHT log line being written.
        Assert.DoesNotContain("[log] RIGHT", output);
        Assert.True(host.WaitFor(() => Scene("GameOverScene")));
        int distance = int.Parse(Result("Distance"));
        // Each energy is worth 20 on top of the distance: 2 wind plus 1 fire is 3, so a distance
        // of 480 gives 540.
        int score = 3 * 20 + distance;
        Assert.Equal("2", Result("WindCount"));
        Assert.Equal("1", Result("FireCount"));
        Assert.Equal(score.ToString(), Result("Exp"));
        Assert.Equal(score, ModelMgr.GetInstance().GetModel<UserModel>().exp);
        // The best score is sent to the server after the result appears, hence the wait rather
        // than a plain check.
        Assert.True(host.WaitFor(() => user.BestScore == score), string.Join("\n", output));
        Assert.Equal(score, user.Exp);

        // a shorter second run: the best score stays, the exp adds up
        host.Execute("click BtnContinue");
        Assert.True(host.WaitFor(() => Scene("ReadyScene")));
        ClearTrackAndPlay();
        Place("ObstCar", 40);
        Assert.True(host.WaitFor(() => Scene("GameOverScene")));
        // The second run crashes straight away, so its Exp is expected to be below the first
        // score, which must stay the best.
        int second = int.Parse(Result("Exp"));
        Assert.True(host.WaitFor(() => user.Exp == score + second));
        Assert.Equal(score, user.BestScore);

        host.Execute("click BtnBack");
        // Going back must bring up the car barn scene and, once it is there, remove the run's 3D
        // scene.
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && GameObject.Find("UI Root 3D/CarBarn3DScene(Clone)") != null));
        Assert.True(host.WaitFor(() => GameObject.Find("UI Root 3D/Parkour3DScene(Clone)") == null));
    }

    [Fact]
    public void PauseStopsTheRunUntilResumed()
    {
        Racer();
        StartRun("YING");
        ClearTrackAndPlay();
        AudioSource music = Camera.main.GetComponent<AudioSource>();
        Assert.True(host.WaitFor(() => music.isPlaying));
        host.Execute("click BtnStop");
        Assert.Contains("StopGamePanel", host.Show());
        // Pause sets timeScale to 0 and stops the music; the distance label is then read twice a
        // second apart and must not change.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(music.isPlaying);
        host.Wait(0.1f);
        string distance = Hud("energy/Distance");
        host.Wait(1);
        Assert.Equal(distance, Hud("energy/Distance"));

        host.Execute("click BtnOK");
        // Resuming puts timeScale back to 1 and the music back on, but it restarts the countdown
        // from READY rather than going straight to PLAYING.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(music.isPlaying);
        Assert.Equal(GameState.READY, MainController.gameState);
        Assert.True(host.WaitFor(() => MainController.gameState == GameState.PLAYING, 5));
        Assert.DoesNotContain("StopGamePanel", host.Show());
        host.Wait(0.5f);
        Assert.NotEqual(distance, Hud("energy/Distance"));

        host.Execute("click BtnStop");
        host.Execute("click BtnExit");
        // Exiting from the pause panel must put timeScale back to 1 as well, or the result scene
        // would stay frozen.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(host.WaitFor(() => Scene("GameOverScene")));
    }

    private static bool Shown(string path)
    {
        // Looks inside the ParkourScene clone with Transform.Find, so it also finds inactive
        // children; a wrong path would throw rather than return false.
        Transform t = GameObject.Find("UI Root/Scene/ParkourScene/ParkourScene(Clone)").transform.Find(path);
        return t.gameObject.activeInHierarchy;
    }

    [Fact]
    public void PowerupsAndTransformWork()
    {
        User user = Racer();
        // The server items (3 and 8) are set here, and the package list below is what the client
        // reads for the HUD.
        user.Items[GameServer.SpeedUpHitPowerup] = 3;
        user.Items[GameServer.PickupPowerup] = 8;
        StartRun("YING");
        // what the package screen (7002) leaves in the model
        List<UserPackageItem> package = new List<UserPackageItem>
        {
            new UserPackageItem { ItemID = GameServer.SpeedUpHitPowerup, Num = 3, IsSpeedUpHitPowerup = true },
            new UserPackageItem { ItemID = GameServer.PickupPowerup, Num = 8, IsPickupPowerup = true },
        };
        ModelMgr.GetInstance().GetModel<UserModel>().PackageItemList = package;
        ClearTrackAndPlay();
        PlayerParkour player = Player().GetComponent<PlayerParkour>();
        Assert.Equal("3", Hud("buttons/BtnSpeedUpHit/SpeedUpHitCount"));
        // The HUD shows 5 pickups although the package holds 8, so the count one run can use is
        // expected to be capped at 5.
        Assert.Equal("5", Hud("buttons/BtnPickup/PickupCount"));

        host.Execute("click BtnSpeedUpHit");
        Assert.Equal("2", Hud("buttons/BtnSpeedUpHit/SpeedUpHitCount"));
        Assert.True(host.WaitFor(() => player.UltIsHitting));
        host.Execute("click BtnSpeedUpHit");
        // A second speed-up tap while one is still running costs nothing: the count stays at 2.
        Assert.Equal("2", Hud("buttons/BtnSpeedUpHit/SpeedUpHitCount"));
        host.Execute("click BtnPickup");
        Assert.Equal("4", Hud("buttons/BtnPickup/PickupCount"));
        Assert.True(host.WaitFor(() => player.UltIsPickup));
        host.Wait(5);
        host.Execute("click BtnSpeedUpHit");
        // After 5 seconds the first speed-up is still on, so this tap spends one (2 to 1) without
        // extending the effect.
        Assert.Equal("1", Hud("buttons/BtnSpeedUpHit/SpeedUpHitCount"));
        host.Execute("click BtnPickup");
        // those two, taken while the first ones still run, end with them and cut no later ones short
        Assert.True(host.WaitFor(() => !player.UltIsHitting && !player.UltIsPickup));
        Place("UltSpeedUpHit", 40);
        Place("UltPickup", 60);
        Assert.True(host.WaitFor(() => player.UltIsHitting && player.UltIsPickup));
        host.Wait(6);
        Assert.True(player.UltIsHitting && player.UltIsPickup);
        ClearObstacles();

        // the gauge is empty: no transform button until the ult power-up fills it
        Assert.False(Shown("buttons/BtnTran"));
        // The UltHasSkill item fills the gauge to 100%, which brings up the transform button.
        Place("UltHasSkill", 40);
        Assert.True(host.WaitFor(() => Shown("buttons/BtnTran")));
        Assert.Equal("100%", Hud("energy/energyPercent"));
        host.Execute("click BtnTran");
        // Transforming swaps the colliders, turning BeastCollider on and CarCollider off, and
        // plays TranBeast.
        Assert.True(Player().transform.Find("BeastCollider").gameObject.activeSelf);
        Assert.False(Player().transform.Find("CarCollider").gameObject.activeSelf);
        Assert.True(Player().GetComponentInChildren<Animation>().IsPlaying("TranBeast"));
        Assert.True(host.WaitFor(() => !Shown("buttons/BtnTran")));

        host.Execute("click BtnStop");
        host.Execute("click BtnExit");
        // Leaving the run sends the use to the server: 3 - 2 speed-ups is 1 and 8 - 2 pickups is
        // 6, and the client package gets the same numbers.
        Assert.True(host.WaitFor(() => user.Items[GameServer.SpeedUpHitPowerup] == 1));
        Assert.Equal(6, user.Items[GameServer.PickupPowerup]);
        Assert.True(host.WaitFor(() => package[1].Num == 6));
        Assert.Equal(1, package[0].Num);
    }

    [Fact]
    public void PracticeCarShowsItsTipInsteadOfTransforming()
    {
        Racer();
        StartRun("LIANXI");
        ClearTrackAndPlay();
        Place("UltHasSkill", 40);
        Assert.True(host.WaitFor(() => Shown("buttons/BtnTran")));
        host.Execute("click BtnTran");
        // LIANXI shows TipsImg instead of transforming, keeps BeastCollider off, and hides the tip
        // within 3.5 seconds.
        Assert.True(Shown("TipsImg"));
        Assert.False(Player().transform.Find("BeastCollider").gameObject.activeSelf);
        host.Wait(3.5f);
        Assert.False(Shown("TipsImg"));
    }

    private bool GuideShows(string tip)
    {
        // Checks both the panel name and the tip name in the host's list of what is shown, so a
        // tip left from a closed panel does not match.
        return host.WaitFor(() => host.Show().Contains("TrainingGuidePanel") && host.Show().Contains(tip));
    }

    [Fact]
    public void FirstRunShowsTheTrainingGuide()
    {
        User user = Racer();
        user.GuideFlag = 0;
        StartRun("XIE");
        Assert.True(GuideShows("TipsPic1"));
        // The guide's first tip freezes time, and after BtnOK the run is PLAYING while the next
        // tip shows.
        Assert.Equal(0f, Time.timeScale);
        host.Execute("click BtnOK");
        Assert.True(GuideShows("TipsPic3"));
        Assert.Equal(GameState.PLAYING, MainController.gameState);
        ClearObstacles();
        host.Execute("click BtnOK");
        Assert.True(GuideShows("TipsPic5"));
        host.Execute("click BtnOK");
        // step 3 transforms the car by itself, then asks again until the player has seen it
        Assert.True(host.WaitFor(() => Player().transform.Find("BeastCollider").gameObject.activeSelf));
        Assert.True(GuideShows("TipsPic4"));
        host.Execute("click BtnOK");
        Assert.True(GuideShows("TipsPic2"));
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("TrainingGuideEndScene")));
        // Finishing the guide saves GuideFlag 1 in PlayerPrefs, puts time back to 1 and empties
        // the 3D root.
        Assert.Equal("1", PlayerPrefs.GetString("GuideFlag"));
        Assert.Equal(1f, Time.timeScale);
        Assert.True(host.WaitFor(() => GameObject.Find("UI Root 3D").transform.childCount == 0));

        host.Execute("click BtnTraining");
        Assert.True(host.WaitFor(() => Scene("CarBarnScene")));
        // The server's flag is set only after the player goes on from the guide's end scene.
        Assert.True(host.WaitFor(() => user.GuideFlag == 1));
    }

    private void DriveTo(float z)
    {
        Transform player = Player().transform;
        // Moves only along z, keeping lane and height, then hides any obstacles laid for the new
        // stretch.
        player.position = new Vector3(player.position.x, player.position.y, z);
        ClearObstacles();
        // A short wait lets the game react to the new position before the test checks the
        // segments.
        host.Wait(0.1f);
    }

    [Fact]
    public void TrackIsLaidAheadAndRecycledBehind()
    {
        Racer();
        StartRun("YING");
        ClearTrackAndPlay();
        Assert.True(host.WaitFor(() => MainController.currentPlatform != null));
        GameObject first = MainController.currentPlatform;
        // Segments are 3400 long: the first sits at z 3400 and the next is laid at 6800.
        Assert.Equal(3400f, first.transform.position.z);
        Assert.NotEmpty(first.GetComponent<Platform>().getEnergyList());

        // a traffic car swerves once the player comes within about 235
        GameObject car = Place("ObstCar", 300);
        // Putting the car one lane over at x +15 lets the test see it swerve back under 10 as the
        // player comes near.
        car.transform.position += new Vector3(15, 0, 0);
        Assert.True(host.WaitFor(() => car.transform.position.x < 10));
        car.SetActive(false);

        // At z 2500 a second segment has been laid at 6800 with its own energies, so there are
        // exactly two.
        DriveTo(2500);
        Platform[] segments = GameObject.Find("UI Root 3D/Parkour3DScene(Clone)").GetComponentsInChildren<Platform>();
        Assert.Equal(2, segments.Length);
        Assert.Equal(6800f, segments[1].transform.position.z);
        Assert.NotEmpty(segments[1].getEnergyList());
        // Past 3400 the first segment is switched off and the second becomes current.
        DriveTo(3600);
        Assert.False(first.activeSelf);
        Assert.Same(segments[1].gameObject, MainController.currentPlatform);
        DriveTo(5900);
        Assert.True(first.activeSelf);
        // At 5900 the first segment comes back one length past the second: 6800 + 3400 = 10200.
        Assert.Equal(10200f, first.transform.position.z);
        Assert.Equal(GameState.PLAYING, MainController.gameState);
    }
}

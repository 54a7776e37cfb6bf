/*
 * Tests the car barn (the car carousel and its lock-state buttons), the upgrade screen and the
 * track picker for a user who already has a role. LogInToBarn seeds gold and active car ids on the
 * server record, logs in, opens the barn, and waits until the first car is shown and the client's
 * car item list has loaded, so each test starts with server data already in the model. Text and
 * Shown find active objects by name through host.FindActive. Forward moves the carousel one step
 * and waits for the expected car name. Car names and their order come from the game's data, and
 * the tests walk through them by name.
 */
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

public class CarBarnTests : GameTest
{
    /// <summary>
    /// activeCars are merged into the server's existing set with UnionWith, so any ids already
    /// present stay.
    /// </summary>
    private User LogInToBarn(int gold, params int[] activeCars)
    {
        User user = UserWithRole();
        user.Gold = gold;
        user.ActiveCars.UnionWith(activeCars);
        LogInToMenu();
        host.Execute("click BtnGame");
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && Text("CarNameLabel") == "练习车"));
        // Lock-state buttons depend on CarItemList, so the helper does not return until that list
        // is loaded.
        Assert.True(host.WaitFor(() => ModelMgr.GetInstance().GetModel<UserModel>().CarItemList != null));
        return user;
    }

    private string Text(string name)
    {
        // Returns null instead of throwing when no active object with that name has a UILabel, so
        // it can be used inside WaitFor before the label exists.
        GameObject label = host.FindActive(name, go => go.GetComponent<UILabel>() != null);
        return label == null ? null : label.GetComponent<UILabel>().text;
    }

    private bool Shown(string name)
    {
        // Matches any active object with that name, whatever its components.
        return host.FindActive(name, go => true) != null;
    }

    private static GameObject Mount()
    {
        // The 3D slot that holds the current car's model; Mount's transform rotation and child
        // Animation are read from here.
        return GameObject.Find("UI Root 3D/CarBarn3DScene(Clone)/Position1");
    }

    private void Forward(string carName)
    {
        host.Execute("click BtnForward");
        Assert.True(host.WaitFor(() => Text("CarNameLabel") == carName));
    }

    [Fact]
    public void BarnShowsEachCarWithItsLockState()
    {
        // Only car 5102 is active for this user.
        LogInToBarn(1000, 5102);
        Assert.Equal("车神", Text("UserName"));
        Assert.Equal("1000", Text("Gold"));
        Assert.True(Shown("BtnStart"));
        Assert.False(Shown("BtnTran") || Shown("BtnStrong") || Shown("BtnActivateLock"));

        // The second car is inactive: activation and transform buttons show, while start and
        // upgrade are hidden. Show lists sprites as "Name <sprite>".
        Forward("风暴猎鹰");
        Assert.Contains("CarImg <5101C>", host.Show());
        Assert.Contains("EnergyTypeImg <ENERGY_WIND>", host.Show());
        Assert.True(Shown("BtnActivateLock") && Shown("BtnTran"));
        Assert.False(Shown("BtnStart") || Shown("BtnStrong"));

        // activated by this user in an earlier login: the server's 7005 unlocks it
        Forward("爆旋飞龙");
        Assert.True(Shown("BtnStart") && Shown("BtnStrong"));
        Assert.False(Shown("BtnActivateLock"));

        // From the third car, three backward steps pass the first car and wrap to the last one, so
        // the carousel wraps in both directions.
        host.Execute("click BtnBackward");
        host.Execute("click BtnBackward");
        host.Execute("click BtnBackward");
        Assert.True(host.WaitFor(() => Text("CarNameLabel") == "噬魂战虎"));
        host.Execute("click BtnBack");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        // Leaving the barn must remove every child under "UI Root 3D".
        Assert.Equal(0, GameObject.Find("UI Root 3D").transform.childCount);

        host.Execute("click BtnGame");
        // Reopening the barn shows the car last viewed, not the first.
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && Text("CarNameLabel") == "噬魂战虎"));
        Assert.True(Shown("BtnActivateLock"));
        host.Execute("click BtnActivateLock");
        Assert.True(host.WaitFor(() => GameObject.Find("UI Root/Panel/CarActivePanel") != null));
    }

    [Fact]
    public void CarTransformsAndTurnsWhenDragged()
    {
        LogInToBarn(1000);
        Forward("风暴猎鹰");
        Forward("爆旋飞龙");
        // Gives the model time to load onto the mount before its Animation is taken.
        host.Wait(0.1f);
        Animation animation = Mount().GetComponentInChildren<Animation>();
        host.Execute("click BtnTran");
        // TranBeast starts on the click itself; FlyMoveUp must follow within the limit of 4 passed
        // to WaitFor.
        Assert.True(animation.IsPlaying("TranBeast"));
        Assert.True(host.WaitFor(() => animation.IsPlaying("FlyMoveUp"), 4));
        host.Execute("click BtnTran");
        Assert.True(animation.IsPlaying("TranCar"));
        Assert.True(host.WaitFor(() => !animation.isPlaying, 4));

        Assert.Equal(0f, Mount().transform.localEulerAngles.y);
        // Accepting anything between 10 and 350 covers a turn in either direction, because
        // localEulerAngles.y wraps into 0..360.
        host.Execute("drag 600");
        host.Wait(0.5f);
        float turned = Mount().transform.localEulerAngles.y;
        Assert.True(turned > 10 && turned < 350, "turned " + turned);
    }

    [Fact]
    public void SavedSpeedsComeBackOnTheNextVisit()
    {
        LogInToBarn(1000);
        Forward("风暴猎鹰");
        // Slider positions 0.75 and 0.25 show as 270 and 5 for this car; these are the values
        // saved below.
        host.Execute("slide MoveSpeedSliderValue 0.75");
        host.Execute("slide MoveHorSpeedSliderValue 0.25");
        Assert.Equal("270", Text("MoveSpeedValue"));
        Assert.Equal("5", Text("MoveHorSpeedValue"));
        host.Execute("click BtnCarInfoSave");
        Assert.True(Tip("保存成功！"));
        // Saving writes the speed under the key YING_MOVE_SPEED.
        Assert.Equal(270f, PlayerPrefs.GetFloat("YING_MOVE_SPEED"));

        host.Execute("click BtnForward");
        host.Execute("click BtnBack");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        host.Execute("click BtnGame");
        // The barn reopens on the car last viewed, so one backward step returns to the car whose
        // values were saved.
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && Text("CarNameLabel") == "爆旋飞龙"));
        host.Execute("click BtnBackward");
        Assert.True(host.WaitFor(() => Text("CarNameLabel") == "风暴猎鹰"));
        Assert.Equal("270", Text("MoveSpeedValue"));
        Assert.Equal("5", Text("MoveHorSpeedValue"));

        // Reset puts back the default display of 180 and 11, but the saved pref keeps 270.
        host.Execute("click BtnCarInfoReset");
        Assert.True(Tip("重置成功！"));
        Assert.Equal("180", Text("MoveSpeedValue"));
        Assert.Equal("11", Text("MoveHorSpeedValue"));
        Assert.Equal(270f, PlayerPrefs.GetFloat("YING_MOVE_SPEED"));
    }

    [Fact]
    public void UpgradeRaisesItsLevelAndLowersTheGold()
    {
        User user = LogInToBarn(1000, 5101);
        Forward("风暴猎鹰");
        host.Execute("click BtnStrong");
        // Level 1 of the first stat is the starting point. Its next level costs 300, so after the
        // upgrade the gold is 1000 - 300 = 700 and the next price becomes 600.
        Assert.True(host.WaitFor(() => Scene("StrongScene") && Shown("Panel") && Text("UltTime/UltTimeLV") == "1"));
        Assert.False(Shown("TipsLabel"));
        Assert.Equal("1000", Text("TotalPanel/Gold"));
        Assert.Equal("0s", Text("UltTime/UltTime/UltTime"));
        Assert.Equal("2", Text("NextUltTimeLV"));
        Assert.Equal("1s", Text("NextUltTime"));
        Assert.Equal("300", Text("NextUltTimePrice"));
        Assert.Equal("5%", Text("NextRasieTotal"));

        host.Execute("click BtnStrongUltTime");
        Assert.True(Tip("升级成功！"));
        Assert.Equal(700, user.Gold);
        // Index 0 of StrongLevelsOf is the stat shown under UltTime.
        Assert.Equal(2, user.StrongLevelsOf(5101)[0]);
        Assert.True(host.WaitFor(() => Text("UltTime/UltTimeLV") == "2" && Text("NextUltTimePrice") == "600" && Text("TotalPanel/Gold") == "700"));

        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && Text("CarNameLabel") == "风暴猎鹰"));
        // The barn's gold label shows the reduced total on return.
        Assert.Equal("700", Text("Gold"));
    }

    [Fact]
    public void TooExpensiveUpgradeIsRefusedAndTopLevelShowsMax()
    {
        User user = LogInToBarn(100, 5101);
        // Set after login has loaded the barn, so the upgrade screen can show level 5 only if it
        // reads the levels again when it opens.
        user.StrongLevelsOf(5101)[0] = 5;
        Forward("风暴猎鹰");
        host.Execute("click BtnStrong");
        Assert.True(host.WaitFor(() => Scene("StrongScene") && Shown("Panel") && Text("UltSpeed/UltSpeedLV") == "1"));
        // At level 5 the current/next section is hidden and the max section shows the top values.
        Assert.False(Shown("UltTime/UltTime") || Shown("UltTime/Desc"));
        Assert.True(Shown("UltTime/MaxDesc"));
        Assert.Equal("5", Text("UltTimeLVMax"));
        Assert.Equal("4s", Text("UltTime/UltTimeMax/UltTimeMax"));

        host.Execute("click BtnStrongUltSpeed");
        Assert.True(host.WaitFor(() => Tip("钻石不足，升级失败！")));
        Assert.Equal(100, user.Gold);
        Assert.Equal(new[] { 5, 1, 1 }, user.StrongLevelsOf(5101));
        // After the refusal the button's collider is enabled again, so it can be clicked once
        // more.
        Assert.True(host.FindActive("BtnStrongUltSpeed", go => go.GetComponent<BoxCollider>().enabled) != null);
    }

    [Fact]
    public void TrackPickerHandsTheChosenTrackToTheRun()
    {
        LogInToBarn(1000);
        host.Execute("click BtnStart");
        Assert.True(host.WaitFor(() => Scene("PlatformScene")));
        Assert.Equal("1000", Text("Gold"));
        Assert.Equal("车神", Text("UserName"));
        string first = Text("PlatformName");
        // After four forward clicks the fourth name equals the first and all four names differ, so
        // there are four tracks and the list wraps.
        string[] names = Enumerable.Range(0, 4).Select(i => { host.Execute("click BtnForward"); return Text("PlatformName"); }).ToArray();
        Assert.Equal(first, names[3]);
        Assert.Equal(4, names.Distinct().Count());
        // One backward step from the first track lands on names[2].
        host.Execute("click BtnBackward");
        Assert.Equal(names[2], Text("PlatformName"));

        host.Execute("click BtnBack");
        Assert.True(host.WaitFor(() => Scene("CarBarnScene") && Shown("BtnStart")));
        host.Execute("click BtnStart");
        // Reopening the picker shows the track last chosen.
        Assert.True(host.WaitFor(() => Scene("PlatformScene") && Text("PlatformName") == names[2]));
        string picture = host.FindActive("PlatformPicBg", go => true).GetComponent<UISprite>().spriteName;
        host.Execute("click BtnStart");
        Assert.True(host.WaitFor(() => Scene("ReadyScene")));
        // The chosen track's name and its picture sprite are handed to
        // MainController.ParkourPlatformEntity for the run.
        Assert.Equal(names[2], MainController.ParkourPlatformEntity.text);
        Assert.Equal(picture, MainController.ParkourPlatformEntity.atlasSprite);
    }
}

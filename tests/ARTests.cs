using System.IO;
using System.Linq;
using Server;
using UnityEngine;
using Vuforia;
using Xunit;

public class ARTests : GameTest
{
    private const string Camera3D = "UI Root 3D/ARVuforiaScene(Clone)";

    /// <summary>
    /// Sets the guide flag on the server's user before logging in; a flag of 0 sends BtnScan
    /// through the guide scene first.
    /// </summary>
    private User LogInToMenu(int arGuideFlag)
    {
        User user = UserWithRole();
        user.ARGuideFlag = arGuideFlag;
        LogInToMenu();
        return user;
    }

    /// <summary>
    /// Flag 1 skips the guide, so BtnScan goes straight to the camera; the short wait lets the
    /// camera's start finish before a test shows a card.
    /// </summary>
    private void OpenCamera()
    {
        LogInToMenu(1);
        host.Execute("click BtnScan");
        Assert.True(host.WaitFor(() => Scene("ARScene") && GameObject.Find(Camera3D) != null));
        host.Wait(0.1f);
    }

    private static Transform Card(string name)
    {
        return GameObject.Find(Camera3D).transform.Find(name);
    }

    private static Animation Model(string card)
    {
        return Card(card).Find("ARObject/Transform/CarBeastPosition/CarBeast").GetComponent<Animation>();
    }

    /// <summary>
    /// Both AR buttons are either shown together or hidden together; one check covers them.
    /// </summary>
    private bool Buttons()
    {
        string screen = host.Show();
        return screen.Contains("BtnJoinCarBarn") && screen.Contains("BtnCapture");
    }

    [Fact]
    public void FirstScanShowsTheGuideAndKeepsItsFlag()
    {
        User user = LogInToMenu(0);
        host.Execute("click BtnScan");
        Assert.True(host.WaitFor(() => Scene("ARGuideScene")));
        host.Execute("click BtnOK");
        Assert.True(host.WaitFor(() => Scene("ARReadyScene")));
        // The OK button stores the flag both locally and on the server's user.
        Assert.Equal("1", PlayerPrefs.GetString("ARGuideFlag"));
        Assert.Equal(1, user.ARGuideFlag);
    }

    [Fact]
    public void ReadyStopsTheMusicAndOpensTheCamera()
    {
        // CameraDevice.Instance is shared by all tests, so the focus is reset first; otherwise a
        // focus left by an earlier test could make the later check pass.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
        LogInToMenu(1);
        AudioSource music = GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>();
        Assert.True(host.WaitFor(() => music.isPlaying));
        host.Execute("click BtnScan");
        // While the ready scene's text is showing, the menu music has stopped and the camera does
        // not exist yet.
        Assert.True(host.WaitFor(() => Scene("ARReadyScene") && host.Show().Contains("\"加载中")));
        Assert.False(music.isPlaying);
        Assert.Null(GameObject.Find(Camera3D));
        Assert.True(host.WaitFor(() => Scene("ARScene")));
        Assert.False(Scene("ARReadyScene"));
        Assert.NotNull(GameObject.Find(Camera3D));
        host.Wait(0.1f);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.Focus);
        Assert.False(Buttons());
    }

    [Fact]
    public void CardShowsItsCarUntilTakenAwayAndBackLeaves()
    {
        OpenCamera();
        host.Execute("card FEILONG");
        Transform effects = Card("FEILONG").Find("ARObject/Transform/EffectPosition/AREffectContainer(Clone)");
        Assert.True(effects.Find("ARObjectShowEffect").GetComponent<ParticleSystem>().isPlaying);
        host.Wait(0.1f);
        Assert.True(Buttons());
        host.Wait(1f);
        Animation model = Model("FEILONG");
        Assert.True(model.gameObject.activeInHierarchy);
        Assert.True(effects.Find("ARObjectAroundEffect").GetComponent<ParticleSystem>().isPlaying);
        AudioSource transformMusic = GameObject.Find(Camera3D + "/Audio/TranBGAudio").GetComponent<AudioSource>();
        Assert.True(host.WaitFor(() => model.IsPlaying("TranBeast") && transformMusic.isPlaying));
        // No host command sets EXTENDED_TRACKED, so the test calls the card's tracker update
        // directly; the show effect must be hidden afterwards.
        Card("FEILONG").GetComponent<TrackableBehaviour>().OnTrackerUpdate(TrackableBehaviour.Status.EXTENDED_TRACKED);
        Assert.False(effects.Find("ARObjectShowEffect").gameObject.activeSelf);
        Assert.True(host.WaitFor(() => model.IsPlaying("FlyMoveUp")));
        Assert.True(host.WaitFor(() => model.IsPlaying("TranCar")));

        // Taking the card away hides the buttons, the model and the around effect, and stops the
        // transform music within 0.1 s.
        host.Execute("nocard FEILONG");
        host.Wait(0.1f);
        Assert.False(Buttons());
        Assert.False(model.gameObject.activeInHierarchy);
        Assert.False(effects.Find("ARObjectAroundEffect").gameObject.activeSelf);
        Assert.False(transformMusic.isPlaying);

        host.Execute("click BtnBack");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        Assert.Null(GameObject.Find(Camera3D));
    }

    [Fact]
    public void TappingTheModelSwitchesCarAndBeastWhileItsCardIsSeen()
    {
        OpenCamera();
        host.Execute("card XIE");
        Animation model = Model("XIE");
        Assert.True(host.WaitFor(() => model.IsPlaying("TranCar")));
        // The wait is long enough for the first transform to finish, so the model is idle before
        // the touches; a touch at 10,10 misses it and starts nothing.
        host.Wait(1.6f);
        host.Execute("touch 10 10");
        Assert.False(model.isPlaying);
        host.Execute("touch 640 360");
        Assert.True(model.IsPlaying("TranBeast"));
        // Key W swaps car and beast in the same way a touch on the model does, one switch per
        // press.
        host.Execute("key W");
        Assert.True(model.IsPlaying("TranCar"));
        host.Execute("key W");
        Assert.True(model.IsPlaying("TranBeast"));

        // Once the card is gone, neither a touch nor W starts a clip again.
        host.Execute("nocard XIE");
        host.Wait(1.6f);
        host.Execute("touch 640 360");
        host.Execute("key W");
        Assert.False(model.IsPlaying("TranCar"));
    }

    [Fact]
    public void JoiningTheBarnTransfersThatCar()
    {
        OpenCamera();
        host.Execute("card ZHANFU");
        // The wait lets the card's model appear before the join, so the transfer has a car to
        // remove.
        host.Wait(1.2f);
        GameObject model = Model("ZHANFU").gameObject;
        ParticleSystem transfer = Card("ZHANFU").Find("ARObject/Transform/EffectPosition/AREffectContainer(Clone)/TransferEffect/Effect").GetComponent<ParticleSystem>();
        host.Execute("click BtnJoinCarBarn");
        Assert.True(transfer.isPlaying);
        // After 0.35 s of the transfer effect the model is hidden, and only then does the barn
        // scene open with its own transfer effect and the car's name.
        host.Wait(0.35f);
        Assert.False(model.activeSelf);
        Assert.True(host.WaitFor(() => Scene("CarBarnScene")));
        ParticleSystem effect = null;
        Assert.True(host.WaitFor(() => (effect = GameObject.Find("UI Root 3D/CarBarn3DScene(Clone)/TransferEffect/Effect")?.GetComponent<ParticleSystem>()) != null && effect.isPlaying));
        Assert.True(host.WaitFor(() => host.Show().Contains("CarNameLabel \"超音战蝠\"")));
        Assert.Contains("[log] modelGO.name=ZHANFU", output);
        Assert.Null(GameObject.Find(Camera3D));
    }

    [Fact]
    public void CaptureSavesAScreenSizedPictureAndRefreshesTheGallery()
    {
        OpenCamera();
        host.Execute("card YING");
        host.Wait(0.1f);
        // The folder listing taken before the capture lets the test pick out exactly one new file;
        // the file is deleted after reading so the folder does not grow from one run to the next.
        string[] before = Directory.GetFiles(GameHost.ScreenshotFolder);
        host.Execute("click BtnCapture");
        Assert.True(host.WaitFor(() => Directory.GetFiles(GameHost.ScreenshotFolder).Length > before.Length));
        string picture = Directory.GetFiles(GameHost.ScreenshotFolder).Except(before).Single();
        byte[] png = File.ReadAllBytes(picture);
        File.Delete(picture);
        Texture2D texture = new Texture2D(1, 1);
        Assert.True(texture.LoadImage(png));
        Assert.Equal(Screen.width, texture.width);
        Assert.Equal(Screen.height, texture.height);
        // The gallery refresh is recorded as an Android call naming the screenshot folder.
        Assert.Contains("AndroidJava com.example.refresgallery.RefreshFromUnity.RefreshGallery(com.unity3d.player.UnityPlayer.currentActivity, "
            + GameHost.ScreenshotFolder + ")", Application.PhoneRequests);
    }

    [Fact]
    public void VirtualButtonCardShowsAndSwapsItsModel()
    {
        OpenCamera();
        Transform card = Card("VirtualButtons");
        Renderer model = card.Find("ARObject/CarBeast").GetComponent<Renderer>();
        WireframeBehaviour outline = card.Find("Outline").GetComponent<WireframeBehaviour>();
        // Until the camera sees this card, its model renderer and outline stay disabled.
        Assert.False(model.enabled);
        Assert.False(outline.enabled);
        host.Execute("card VirtualButtons");
        Assert.True(model.enabled);
        Assert.True(outline.enabled);
        // A press counts only while the card is found, so the `card` command must come first; the
        // press hides the model and shows the cube.
        host.Execute("press btnYoshimitsu");
        Assert.False(card.Find("ARObject").gameObject.activeSelf);
        Assert.True(card.Find("Cube").gameObject.activeSelf);
    }

    [Fact]
    public void ColliderHandlerQueuesTheClipsOfEachForm()
    {
        OpenCamera();
        GameObject touch = Card("VirtualButtons").Find("ARObject/Touch").gameObject;
        Animation model = Card("VirtualButtons").Find("ARObject/CarBeast").GetComponent<Animation>();
        // The message goes straight to the Touch object without showing the card; each call
        // switches form and queues that form's moves: beast is followed by FlyMoveForward and then
        // FlyMoveUp, and car by MoveForward.
        touch.SendMessage("ControllTran");
        Assert.True(model.IsPlaying("TranBeast"));
        Assert.True(host.WaitFor(() => model.IsPlaying("FlyMoveForward")));
        Assert.True(host.WaitFor(() => model.IsPlaying("FlyMoveUp")));
        touch.SendMessage("ControllTran");
        Assert.True(model.IsPlaying("TranCar"));
        Assert.True(host.WaitFor(() => model.IsPlaying("MoveForward")));
    }
}

/*
 * Drives the AR camera screen: after its skin loads it wires every box collider to one click
 * handler, and shows the join and capture buttons only while a tracked car name is held. The
 * trackable handlers report found and lost targets through ShowBtn and HideBtn, which set or clear
 * that name, and OnUpdate mirrors the name onto the buttons each frame. Joining plays the target's
 * transfer effect, clears the 3D UI root and switches to the car barn scene with the car name.
 * Capturing renders the main camera into a PNG on device storage.
 */
using UnityEngine;
using System.Collections;
public class ARScene : SceneBase
{
    public ARScene() { }
    private UIInput account;//账号
    private UIInput pwd;//密码
    private UISprite btnJoin;//进入车库按钮
    private UISprite BtnCapture;//截图按钮
    /// <summary>
    /// Name of the car whose target was last reported found; null means no target, which hides both
    /// buttons.
    /// </summary>
    private string TrackName;

    private System.DateTime currentMouseDownTime;
    private System.DateTime lastMouseDownTime = System.DateTime.Now;

    private string STATISTIC_SCREENSHOT= "statistic.png";
    /// <summary>
    /// Ends with a slash so a bare file name can be appended, as IsFileExist does.
    /// </summary>
    public static string GetDefaultFilePath() {
        return Application.persistentDataPath + "/";
    }
    public static bool IsFileExist(string name)
    {
        return IsFileExistByPath(GetDefaultFilePath() + name);
    }
    public static bool IsFileExistByPath(string path)
    {
        System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
        if (null == fileInfo || !fileInfo.Exists) return false;
        return true;
    }

    //这个函数在加载完场景实例后被调用
    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.ARScene;
    }
    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/AR/ARScene");
    }
    protected override void OnInitDone()
    {
        base.OnInitDone();
        // InitData looks up skin children, so it must run after the base has finished loading the
        // skin.
        InitData();
    }
    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }
    protected override void OnDestroyFront()
    {
        base.OnDestroyFront();
    }
    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
    }

    //当此界面显示的时候调用
    public override void OnShowed()
    {
        base.OnShowed();
    }

    private void InitData()
    {
        btnJoin = skinTransform.Find("BtnJoinCarBarn").GetComponent<UISprite>();
        BtnCapture = skinTransform.Find("BtnCapture").GetComponent<UISprite>();
        
        // Every collider under the skin reports to ButtonClick, which then tells buttons apart
        // only by GameObject name.
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (Collider collider in colliders)
        {
            UIEventListener listener = UIEventListener.Get(collider.gameObject);
            listener.onClick = ButtonClick;
        }
    }


    private void ButtonClick(GameObject click)
    {
        Debug.Log("ButtonClick:" + click.name);
        if (click.name.Equals("BtnBack"))
        {
			//删除
			GameObject uiroot3D = GameObject.FindGameObjectWithTag("UI Root 3D");
			// Destroys everything under the 3D UI root, including the ARVuforiaScene clone and
			// the car models moved into it, before leaving.
			NGUITools.DestroyChildren(uiroot3D.transform);
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        if (click.name.Equals("BtnJoinCarBarn"))
        {
            Debug.Log("BtnJoinCarBarn");
            StartCoroutine(DoTransfer(TrackName));
        }
        if (click.name.Equals("BtnScene"))
        {

        }
        if (click.name.Equals("BtnCapture"))
        {
            StartCoroutine(ShotThumb());
        }
    }


    protected override void OnUpdate()
    {
        // Re-applied every frame, so button visibility always follows TrackName even if something
        // else toggles the buttons.
        if (TrackName != null)
        {
            btnJoin.gameObject.SetActive(true);
            BtnCapture.gameObject.SetActive(true);
        }
        else
        {
            btnJoin.gameObject.SetActive(false);
            BtnCapture.gameObject.SetActive(false);
        }
    }
    

    public void ShowBtn(string carName)
    {
        TrackName = carName;
        btnJoin.gameObject.SetActive(true);
        BtnCapture.gameObject.SetActive(true);        
    }
    public void HideBtn(string carName)
    {
        Debug.Log("TrackName:" + TrackName + " carName:" + carName);
        // Clears only when the lost target is the current one: with A found, then B found, losing
        // A leaves TrackName as B and the buttons shown.
        if (carName != null && carName.Equals(TrackName)) { 
            TrackName = null;
            btnJoin.gameObject.SetActive(false);
            BtnCapture.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Needs a child named after TrackName under ARVuforiaScene(Clone); Find returning null makes
    /// the .gameObject access throw.
    /// </summary>
    private IEnumerator DoTransfer(string carName)
    {
        Debug.Log("DoTransfer");
        GameObject rootUI3D = GameObject.FindGameObjectWithTag("UI Root 3D");
        GameObject modelGO = rootUI3D.transform.Find("ARVuforiaScene(Clone)/" + TrackName).gameObject;
        Debug.Log("modelGO.name="+modelGO.name);
        // The handler hides its beast 0.3 s after starting the transfer effect; the 0.5 s wait
        // lets that play before the 3D root is cleared.
        modelGO.GetComponent<Vuforia.AlphaTrackableEventHandler>().DoTransferMsg();
        yield return new WaitForSeconds(0.5f);

        NGUITools.DestroyChildren(rootUI3D.transform);
        SceneMgr.GetInstance().SwitchingScene(SceneType.CarBarnScene, carName);
    }
    
	private IEnumerator ShotThumb() {
		// ToFileTime gives a tick count, so each capture gets its own file name.
		string picName = "爆裂飞车_" + System.DateTime.Now.ToFileTime() + ".png";
		RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 24);
		int width = rt.width;
		int height = rt.height;
		Texture2D thumb2d = new Texture2D (width, height, TextureFormat.RGB24, false);
		Camera arCamera = Camera.main;
		if (arCamera == null) {
			Destroy(rt);
			Destroy(thumb2d);
			yield break;
		}
		// The camera's own target is saved and put back after the read, so it resumes rendering
		// where it did before.
		RenderTexture tmp = arCamera.targetTexture;
		arCamera.targetTexture = rt;
		arCamera.Render ();

		// ReadPixels copies from the active render texture, which is why rt is made active here
		// and reset to null once the pixels are encoded.
		RenderTexture.active = rt;
		thumb2d.ReadPixels (new Rect (0, 0, width, height), 0, 0);

		Color32[] thumbPixels = thumb2d.GetPixels32();
		thumb2d.SetPixels32(thumbPixels);
		thumb2d.Apply();
		arCamera.targetTexture = tmp;

		byte[] b = thumb2d.EncodeToPNG ();
		RenderTexture.active = null;
		Destroy(rt);
		Destroy(thumb2d);
		string path = "/storage/emulated/0/Pictures/Screenshots/"+picName;
		System.IO.File.WriteAllBytes (path, b);
		
		// Hands the current Android activity and the screenshot folder to a Java helper's
		// RefreshGallery so the new image is picked up; these Java calls work only in an Android
		// build.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass javaClass = new AndroidJavaClass("com.example.refresgallery.RefreshFromUnity");
		javaClass.CallStatic("RefreshGallery", jo, "/storage/emulated/0/Pictures/Screenshots");

		yield return null;
	}

    private IEnumerator CaptureScreenshot(int platform)
    {
        STATISTIC_SCREENSHOT = "Alpha_" + System.DateTime.Now.ToString("MMddss") + ".png";
		Debug.Log ("CaptureScreenshot....");
        Application.CaptureScreenshot(GetDefaultFilePath() + STATISTIC_SCREENSHOT);
		// CaptureScreenshot writes the file later rather than before it returns, so the coroutine
		// polls every 0.05 s until it appears.
		while (!IsFileExist(STATISTIC_SCREENSHOT))
        {
            yield return new WaitForSeconds(0.05f);
        }
    }
}

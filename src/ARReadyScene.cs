/*
 * Loading scene: the init hooks set its scene type and skin path. Once the skin is built, InitData
 * finds "LoadingLabel" and starts two coroutines. One cycles the label through zero to three
 * trailing dots every 0.2 seconds. The other stops the NGUI camera's audio, waits half a second,
 * instantiates the Vuforia AR prefab under the 3D UI root and switches to the AR scene.
 */
using UnityEngine;
using System.Collections;


public class ARReadyScene : SceneBase
{
    private UILabel mLabel;

    /// <summary>
    /// Index 0 is empty, so each cycle shows the bare text, then one, two and three dots.
    /// </summary>
    private string[] stringArr = new string[] { string.Empty, "." , "..", "..." };//文字数组
    private int count = 0;//计数

    private GameObject scene = null;

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.ARReadyScene;

    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();

        SetMainSkinPath("Game/AR/ARReadyScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();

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

    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);

    }



    public override void OnShowed()
    {
        base.OnShowed();
    }

    
    private void InitData()
    {
        // skinTransform is used here, so this must run after the skin exists, which is why it is
        // called from OnInitDone.
        mLabel = skinTransform.Find("LoadingLabel").GetComponent<UILabel>();

        StartCoroutine(PlayText());
        StartCoroutine(ARVuforiaScene());
    }


    IEnumerator PlayText()
    {
        int index = 0;
        while(true)
        {
            mLabel.text = "加载中"+stringArr[index];
            // The loop never exits by itself; it runs until this object's coroutines are stopped
            // or the object is destroyed.
            yield return new WaitForSeconds(0.2f);
            index++;
            if(index >= stringArr.Length)index = 0;
        }
    }

    IEnumerator ARVuforiaScene()
    {

        // Both tag lookups return null if no object has the tag, and the following member access
        // would then throw.
        GameObject.FindGameObjectWithTag("NGUICamera").GetComponent<AudioSource>().Stop();


        yield return new WaitForSeconds(0.5f);
        scene = ResourceMgr.GetInstance().CreateGameObject("Game/AR/ARVuforiaScene",true);
        GameObject rootUI3D = GameObject.FindGameObjectWithTag("UI Root 3D");
        scene.SetActive(true);
        scene.transform.parent = rootUI3D.transform;
        SceneMgr.GetInstance().SwitchingScene(SceneType.ARScene);
    }
}

/*
 * Start finds the "CarBeast" child and fetches particle effects by child path. Update raycasts a
 * single new touch from the main camera against objects tagged "ARCarBeastCollider". Neither the W
 * key branch nor the tag match runs any code. The animation and animationMgr fields are never
 * assigned here.
 */
using System;
using UnityEngine;




public class ARController1 : MonoBehaviour 
{
    //游戏对象
    private GameObject carBeast;         //钢之车形态

    //特效
    private ParticleSystem ARObjectAroundEffect;
    private ParticleSystem ARObjectShowEffect;
    private ParticleSystem UltSkillEffect;
    private ParticleSystem TransferEffect;  //信息回执效果

    private Animation animation;
    private AnimationMgr animationMgr;

    public bool isPlayEffect = true;    //是否播放特效（是否播放动画）

    private bool isFirstPlay;       //是否第一次播放
    private bool isReset = false;   //动画是否重置
    private bool isTran = false;    //true = boat mode;false = car mode
    private bool isCar = true;


    // Use this for initialization
    void Start()
    {
        //获取模型对象

        carBeast = transform.FindChild("CarBeast").gameObject;



        //获取特效
        try
        {
            // A missing child throws and the exception is swallowed, leaving this effect and any
            // later ones null.
            ARObjectAroundEffect = transform.Find("ARObjectAroundEffect").GetComponent<ParticleSystem>();
            ARObjectShowEffect = transform.Find("ARObjectShowEffect").GetComponent<ParticleSystem>();
            TransferEffect = transform.Find("TransferEffect/Effect").GetComponent<ParticleSystem>();

        }
        catch (Exception) { }



    }//开始

    // Update is called once per frame
    void Update()
    {
        //PC端测试变形代码
        if (Input.GetKeyDown(KeyCode.W))
        {

        }

        //手机端测试响应点击变形
        if (Input.touchCount != 1) { return; }

        // Reached only when exactly one finger is down, because Update returns early for any other
        // touch count.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

            if (Physics.Raycast(ray, out hit))
            {
                GameObject obj = hit.transform.gameObject;
                if (obj.transform.tag == "ARCarBeastCollider")
                {
                }
            }
        }

    }//更新



}//类 end

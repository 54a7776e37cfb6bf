/*
 * Sets up the "CarBeast" child's Animation and wraps it in an AnimationMgr that receives the
 * isPlayEffect switch. It also fetches particle effects by child path. Each frame, pressing W or
 * starting a single touch on an object tagged "ARCarBeastCollider" calls ControllTran.
 * DoTransferMsg plays the message-receipt effect only if it was found and is idle.
 */
using System;
using UnityEngine;




public class ARController : MonoBehaviour 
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
    void Start ()
    {
        //获取模型对象

        carBeast = transform.FindChild("CarBeast").gameObject;

       
       
        //获取特效
        try
        {
            // A missing child throws inside this block and the exception is swallowed. Effects
            // assigned before the failure keep their values and the rest stay null; TransferEffect
            // is looked up last.
            ARObjectAroundEffect = transform.Find("ARObjectAroundEffect").GetComponent<ParticleSystem>();
            ARObjectShowEffect = transform.Find("ARObjectShowEffect").GetComponent<ParticleSystem>();
            TransferEffect = transform.Find("TransferEffect/Effect").GetComponent<ParticleSystem>();
           
        }
        catch (Exception) { }

       
        //获取动画
        animation = carBeast.GetComponent<Animation>();
        animationMgr = new AnimationMgr(carBeast, animation);
        // The bool is copied once here, so changing isPlayEffect after Start does not reach the
        // manager.
        animationMgr.isPlayEffect = isPlayEffect;


        isFirstPlay = false;

    }//开始
	
	// Update is called once per frame
	void Update ()
	{
        //PC端测试变形代码
        if (Input.GetKeyDown(KeyCode.W))
        {
         
            ControllTran();
        }

        //手机端测试响应点击变形
        if (Input.touchCount != 1) { return; }

        // Only the Began phase is handled, so a held or dragged finger fires at most once per
        // touch.
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

            // The ray goes from the main camera through the touch point, and only the tag of the
            // first collider hit is checked.
            if (Physics.Raycast(ray, out hit))
            {
                GameObject obj=hit.transform.gameObject;
                if (obj.transform.tag == "ARCarBeastCollider")
                {
                    ControllTran();
                }
            }
        }
               
    }//更新


    /// <summary>
    /// 播放消息回执特效
    /// </summary>
    public void DoTransferMsg()
    {
        Debug.Log("is nulll" + (TransferEffect == null));
        // Null when "TransferEffect/Effect" was not found at Start.
        if (TransferEffect != null)
        {
            if (!TransferEffect.isPlaying)
            {
                Debug.Log("TransferEffect Is Play");
                
                TransferEffect.Play();

            }
        }
        

    }

  

   


    //碰撞进入
    void OnTriggerEnter(Collider other)
	{
	}

    /// <summary>
    /// form transfer
    /// </summary>
    void ControllTran()
    {
       
    }//变形控制


}//类 end

/*
 * Reacts to one Vuforia image target whose GameObject name is a car name. On the first detection,
 * init moves that car's beast model under the target, builds effects for the car's energy type and
 * picks up audio. Each detection then enables child renderers and colliders, runs the timed reveal
 * and transformation in DoARPlay and asks ARScene to show its buttons. Loss disables them, stops
 * every coroutine, hides the beast and asks ARScene to hide the buttons. While found, a touch on
 * the beast collider or the W key toggles forms; ARScene calls DoTransferMsg before leaving.
 */
using UnityEngine;
using System.Collections;
using Vuforia;

namespace Vuforia
{
    public class AlphaTrackableEventHandler : MonoBehaviour,
                                             ITrackableEventHandler
    {
        //是否有特效
        public bool isPlayEffect = true;
        
        //对应的汽车实体
        private GameObject carBeast;
        //发现虚拟模型时环的那个绕特效
        private ParticleSystem ARObjectAroundEffect;
        //发现虚拟模型时地上的那个特效
        private ParticleSystem ARObjectShowEffect;
        //传送时特效
        private ParticleSystem TransferEffect;
        //Unity动画
        private Animation animation;
        //动画管理
        private AnimationMgr animationMgr;
        //是否第一次发现虚拟模型
        private bool isFirstFound = false;
        //是否重新现实
        private bool isReset = false;
        //是否变形
        private bool isTran = false;
        //初始化了
        private bool isInit = false;
        //发现虚拟模型时环那个特效配套声音
        private AudioSource ARShowAudio;
        //虚拟模型变形配套声音
        private AudioSource tranAudio;
        //虚拟模型背景变形配套音乐
        private AudioSource tranBGAudio;
        //发现虚拟模型时音效
        public AudioClip ARShowAudioClip;
        //虚拟模型变形时音效
        public AudioClip TranAudioClip;
        //虚拟模型变形时背景音乐
        public AudioClip TranBGAudioClip;


        //汽车名字
        private string CarName;
        //汽车实体对象
        private CarEntity carEntity;
        //已经发现过了
        private bool hasFound = false;

        private TrackableBehaviour mTrackableBehaviour;
        /// <summary>
        /// Found by its scene path in InitARScene or ARObjectFound, so it need not be assigned in
        /// the inspector.
        /// </summary>
        public ARScene ARSceneGO;
        void Start()
        {
            // Starts the lookup of ARScene before registering for tracking events.
            StartCoroutine(InitARScene());
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Detected, tracked and extended tracked all count as found; any other status counts
            // as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        private void OnTrackingFound()
        {
            // Passing true includes inactive children, so parts shown later by DoARPlay are
            // already enabled.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }
            // Enable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }
            ARObjectFound();
        }
        //发现模型时的初始化
        private void init()
        {
            // Runs once per handler, so the beast is reparented and the effect container created
            // only on the first detection.
            if (isInit == true) { return; }
            isInit = true;
            //找到识别图对应的汽车实体
            CarName = gameObject.name;
            // The target's GameObject name must match a car name known to CarBarnMgr.
            carEntity = CarBarnMgr.GetInstance().getCarByName(CarName);

            GameObject carObj = carEntity.carGameObject;
            GameObject beast = null;
            if (carObj != null)
            {
                beast =carObj.transform.FindChild("CarBeast").gameObject;
            }

            // The beast keeps its local scale across the reparent and sits at the origin of
            // CarBeastPosition.
            Vector3 beastScale = beast.transform.localScale;
            Transform aRObject = transform.Find("ARObject/Transform");
            Transform beastPos = aRObject.Find("CarBeastPosition");
            beast.transform.parent = beastPos.transform;
            beast.transform.localRotation = new Quaternion(0f, -180f, 0f, 0f);
            beast.transform.localScale = beastScale;
            beast.transform.localPosition = Vector3.zero;
            carBeast = beast;

            // AnimationMgr is built once, with its own effects turned off.
            if (carBeast != null && animation == null) {
                animation = carBeast.GetComponent<Animation>();
                animationMgr = new AnimationMgr(carBeast, animation);
                animationMgr.isPlayEffect = false;
            }

            // The effect container is chosen by the car's energy type; its three particle systems
            // are looked up by fixed child paths.
            GameObject effect = ResourcesFactory.GetInstance().CreateAREffectContainer(carEntity.energyType);
            Transform effectPos = aRObject.Find("EffectPosition");
            effect.transform.parent = effectPos.transform;
            effect.transform.localRotation = Quaternion.identity;
            effect.transform.localScale = Vector3.one;
            effect.transform.localPosition = Vector3.zero;
            //发现模型时地上的环形特效
            ARObjectShowEffect = effect.transform.Find("ARObjectShowEffect").GetComponent<ParticleSystem>();
            ARObjectAroundEffect = effect.transform.Find("ARObjectAroundEffect").GetComponent<ParticleSystem>();
            TransferEffect = effect.transform.Find("TransferEffect/Effect").GetComponent<ParticleSystem>();


            // With isFirstFound set, ARObjectFound skips init on later detections.
            isFirstFound = true;
            //发现模型时的声音
            InitAudio();
        }
        private void InitAudio()
        {
            // The audio sources live under the Audio child of this target's parent, not under the
            // target itself.
            ARShowAudio = transform.parent.FindChild("Audio/ARShowAudio").GetComponent<AudioSource>();
            tranAudio = transform.parent.FindChild("Audio/TranAudio").GetComponent<AudioSource>();
            tranBGAudio = transform.parent.FindChild("Audio/TranBGAudio").GetComponent<AudioSource>();
            ARShowAudioClip = ResourcesFactory.GetInstance().CreateARShowAudio(carEntity);
            TranAudioClip = ResourcesFactory.GetInstance().CreateTranAudio(carEntity);
        }
        //发现动画模型以后
        private void ARObjectFound()
        {
            // A change between found states (detected, tracked, extended) is no new detection.
            if (hasFound) { return; }
            hasFound = true;
            if (isFirstFound == false)
            {
                init();
            }
            if (ARSceneGO == null)
            {
                GameObject arSceneGO = GameObject.Find("UI Root/Scene/ARScene");

                if (arSceneGO != null) { ARSceneGO = arSceneGO.GetComponent<ARScene>(); }
                
            }

            // Each detection after a loss restarts the sequence from the start. ARObjectLost stops it midway.
            StartCoroutine(DoARPlay());
            if (ARSceneGO != null)
            {
                ARSceneGO.ShowBtn(CarName);
            }
        }
        //丢失动画模型以后的一些动作
        private void ARObjectLost()
        {
            hasFound = false;
            // This also ends the InitARScene polling loop and any pending DownVolume or DelayHide.
            StopAllCoroutines();
            if (carBeast != null)
            {
                // Hides CarBeastPosition as well; DoARPlay reactivates it on the next detection.
                carBeast.transform.parent.gameObject.SetActive(false);
                carBeast.SetActive(false);
                animationMgr.Reset();
                ARObjectShowEffect.gameObject.SetActive(false);
                ARObjectAroundEffect.gameObject.SetActive(false);
                ARObjectShowEffect.Stop();
                ARObjectAroundEffect.Stop();
                StopAudio();
            }
            if (ARSceneGO != null)
            {
                // ARScene hides the buttons only if this car is still the one it holds.
                ARSceneGO.HideBtn(CarName);
            }
        }

        /// <summary>
        /// Each pass, after at most one frame and then 0.1 s, starts a fresh copy of itself, so the
        /// lookup repeats until StopAllCoroutines ends it, even after ARSceneGO is set.
        /// </summary>
        private IEnumerator InitARScene()
        { 
            if (ARSceneGO == null) {
                GameObject go = GameObject.Find("UI Root/Scene/ARScene");
                if (go != null) { 
                    ARSceneGO = go.GetComponent<ARScene>(); 
                    yield return null;
                } 
            }
            else{
                yield return null;
            }
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(InitARScene());

        }

        //发现ARObject的时候的动画
        private IEnumerator DoARPlay()
        {
            // Timeline from detection: 0 s ground effect and sound, 1 s beast and ring effect, 2.5
            // s ground effect hidden, 3 s transform sound, 4 s TranOnly, 5.45 s isTran true and
            // flyers rise, 8.45 s Tran back with isTran false.
            PlayAudio();
            carBeast.transform.parent.gameObject.SetActive(true);
            ARObjectShowEffect.gameObject.SetActive(true);
            ARObjectShowEffect.Play(true);
            yield return new WaitForSeconds(1.0f);

            carBeast.SetActive(true);
            // isTran is false while the car form shows and true after the transformation, so a tap
            // mid-sequence toggles from the form isTran records.
            isTran = false;
            ARObjectAroundEffect.gameObject.SetActive(true);
            ARObjectAroundEffect.Play(true);
            //汽车显示
            yield return new WaitForSeconds(1.5f);
            
            ARObjectShowEffect.gameObject.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            
            tranAudio.PlayOneShot(TranAudioClip);
            //变形
            yield return new WaitForSeconds(1f);
            animationMgr.TranOnly();
            tranBGAudio.Play();
            yield return new WaitForSeconds(1.45f);
            isTran = true;
            // Only these five cars play the rise after transforming; ControllTran uses the same
            // list.
            if (CarName.Equals("YING") || CarName.Equals("FEILONG") || CarName.Equals("FEIMA") || CarName.Equals("ZHANFU") || CarName.Equals("GANGJIA"))
            {
                //--飞动
                animationMgr.MoveUp();
            }
            yield return new WaitForSeconds(3f);

            animationMgr.Tran();
            
            tranBGAudio.Play();
            isTran = false;
        }

        void Update()
        {
            // Input is read only while the target is found.
            if (hasFound == false) { return; }
            if (Input.GetKeyDown(KeyCode.W))
            {
                ControllTran();
            }
            // Only a single touch in its Began phase can toggle, so multi-touch and held fingers
            // are ignored.
            if (Input.touchCount != 1)
            {
                return;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                if (Physics.Raycast(ray, out hit))
                {
                    GameObject hitObj = hit.transform.gameObject;
                    // Only a hit on an object tagged ARCarBeastCollider counts; other colliders
                    // under the target are ignored.
                    if (hitObj.transform.tag == "ARCarBeastCollider")
                    {
                        ControllTran();
                    }
                }
            }
        }

        private void ControllTran() {
            // Toggles forms: from car it plays TranBeast and queues FlyMoveUp for the five flying
            // cars; from beast it plays TranCar, ignoring taps while TranCar is already playing.
            if (!isTran)
            {
                AnimationMgr.PlayAnimation(animation, AnimationName.TranBeast.ToString());
                tranBGAudio.Play();
                isTran = true;
                //--飞动
                if (CarName.Equals("YING") || CarName.Equals("FEILONG") || CarName.Equals("FEIMA") || CarName.Equals("ZHANFU") || CarName.Equals("GANGJIA"))
                {
                    AnimationMgr.PlayQueued(animation, AnimationName.FlyMoveUp.ToString());
                }
            }
            else
            {
                if (animation.IsPlaying(AnimationName.TranCar.ToString())) { }
                else
                {
                    AnimationMgr.PlayAnimation(animation, AnimationName.TranCar.ToString());
                    tranBGAudio.Play();
                    isTran = false;
                }
            }
        }

        public void DoTransferMsg()
        {
            Debug.Log("is nulll" + (TransferEffect == null));
            // Skips a transfer that is already playing, so repeated joins don't restart it;
            // DelayHide hides the beast 0.3 s after the effect starts.
            if (TransferEffect != null && !TransferEffect.isPlaying)
            {
                Debug.Log("TransferEffect Is Play");
                TransferEffect.Play();
                StartCoroutine(DelayHide());
            }
        }
        //当模型与手机的位置消失的时候，GameoOject也应该消失
        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Disable rendering:
            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }
            // Disable colliders:
            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }
            // Renderers and colliders are off before ARObjectLost resets state, so the model
            // disappears even if no beast was set up.
            ARObjectLost();
        }

        #region 音乐处理
        //发现虚拟模型时的声音
        private void PlayAudio()
        {
            // Null until InitAudio has run, in which case no sound plays.
            if (ARShowAudio != null)
            {
                ARShowAudio.volume = 1f;
                ARShowAudio.PlayOneShot(ARShowAudioClip);
                StartCoroutine(DownVolume());
            }
        }

        #endregion
    #region 一些协程处理
        //延时隐藏
        private IEnumerator DelayHide()
        {
            yield return new WaitForSeconds(0.3f);
            carBeast.SetActive(false);
        }

        //协程调节音量从1~0.3
        private IEnumerator DownVolume()
        {
            // Volume steps 1, then 0.7 at 0.6 s, then 0.3 at 0.7 s.
            ARShowAudio.volume = 1f;
            yield return new WaitForSeconds(0.6f);
            ARShowAudio.volume = 0.7f;
            yield return new WaitForSeconds(0.1f);
            ARShowAudio.volume = 0.3f;
        }

        //停止所有音乐
        private void StopAudio()
        {
            // Each source may be unset if init never ran, hence the separate checks.
            if (ARShowAudio != null)
            {
                ARShowAudio.Stop();
            }
            if (tranAudio != null)
            {
                tranAudio.Stop();
            }
            if (tranBGAudio != null)
            {
                tranBGAudio.Stop();
            }
        }
        #endregion
    }
}

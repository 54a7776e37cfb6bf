/*
 * Drives the life cycle of scenes and panels. InitUI runs the hooks in a fixed order and, between
 * them, instantiates the skin prefab chosen by SetMainSkinPath. DestroyUI wraps removal of the
 * object in two more hooks. Subclasses override only the hooks they need, since each one does
 * nothing by default.
 */
using UnityEngine;

/// <summary>
/// 界面基类：加载皮肤并按顺序调用初始化与销毁的钩子
/// </summary>
public class UIBase : MonoBehaviour
{
    /// <summary>
    /// Stays null when no skin path was set before InitUI.
    /// </summary>
    protected Transform skinTransform;
    private string mainSkinPath;

    /// <summary>
    /// Must be called no later than OnInitSkinFront, because InitUI reads the path right after that
    /// hook. An empty path means no skin is loaded.
    /// </summary>
    protected void SetMainSkinPath(string path)
    {
        mainSkinPath = path;
    }

    /// <summary>
    /// OnInitFront, OnInitSkinFront, the skin loaded under this object with its buttons sent to OnClick, OnInitDone, OnInit(args), OnShowed.
    /// </summary>
    public void InitUI(params object[] args)
    {
        OnInitFront();
        OnInitSkinFront();
        if (!string.IsNullOrEmpty(mainSkinPath))
        {
            GameObject skin = ResourceMgr.GetInstance().CreateGameObject(mainSkinPath, true);
            skin.transform.parent = transform;
            skinTransform = skin.transform;
            // 所有按钮（包括未激活的）先交给 OnClick，界面自己的监听随后覆盖
            foreach (BoxCollider box in skinTransform.GetComponentsInChildren<BoxCollider>(true))
            {
                // Only objects carrying a BoxCollider are wired, and each click calls OnClick with
                // the clicked object.
                UIEventListener.Get(box.gameObject).onClick = OnClick;
            }
        }
        OnInitDone();
        OnInit(args);
        OnShowed();
    }

    /// <summary>
    /// OnDestroyFront, the object destroyed, OnDestroyDone.
    /// </summary>
    public void DestroyUI()
    {
        OnDestroyFront();
        // Unity applies Destroy at the end of the frame, so OnDestroyDone still runs while the
        // object exists.
        Destroy(gameObject);
        OnDestroyDone();
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnInitFront() { }
    protected virtual void OnInitSkinFront() { }
    protected virtual void OnInitDone() { }
    public virtual void OnInit(params object[] sceneArgs) { }
    public virtual void OnShowed() { }
    protected virtual void OnClick(GameObject target) { }
    protected virtual void OnUpdate() { }
    protected virtual void OnDestroyFront() { }
    protected virtual void OnDestroyDone() { }
}

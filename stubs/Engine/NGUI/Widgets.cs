// Stand-in for the NGUI widgets, input controls, UIEventListener, EventDelegate and NGUITools (not the real NGUI).
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    protected int mWidth = 100;
    public virtual int width { get => mWidth; set => mWidth = value; }
    public float alpha { get; set; } = 1f;
}

// Width follows the text (fontSize px per character of the longest line) until width is set explicitly.
public class UILabel : UIWidget
{
    string mText = "";
    bool fixedWidth;
    public int fontSize = 20;
    public string text
    {
        get => mText;
        set
        {
            mText = value ?? "";
            if (fixedWidth) return;
            int longest = 0;
            foreach (var line in mText.Split('\n')) longest = Mathf.Max(longest, line.Length);
            mWidth = Mathf.Max(1, longest * fontSize);
        }
    }
    public override int width { get => mWidth; set { mWidth = value; fixedWidth = true; } }
}

public class UISprite : UIWidget
{
    public string spriteName { get; set; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture { get; set; }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public UILabel label;
    public int characterLimit;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue = "";
    public string value
    {
        get => mValue;
        set
        {
            value ??= "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (value == mValue) return;
            mValue = value;
            if (label != null) label.text = value;
            current = this; EventDelegate.Execute(onChange); current = null;
        }
    }
}

public class UISlider : MonoBehaviour
{
    public static UISlider current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue;
    public float value
    {
        get => mValue;
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            current = this; EventDelegate.Execute(onChange); current = null;
        }
    }
}

// A click toggles it; toggles with the same non-zero group under one root behave as radio buttons.
public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;
    public bool value { get => mValue; set => Set(value); }
    public bool isChecked { get => mValue; set => Set(value); }
    public void Set(bool state)
    {
        if (state == mValue) return;
        mValue = state;
        // Only toggles under the same transform root are unchecked here. NGUI's UIToggle unchecks
        // every enabled toggle of that group in the scene.
        if (state && group != 0 && gameObject != null)
            foreach (var t in transform.root.GetComponentsInChildren<UIToggle>(true))
                if (t != this && t.group == group) t.Set(false);
        current = this; EventDelegate.Execute(onChange); current = null;
    }
    void OnClick() { if (!(mValue && group != 0)) Set(!mValue); }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string mValue;
    public string value
    {
        get => mValue;
        set { if (value == mValue) return; mValue = value; current = this; EventDelegate.Execute(onChange); current = null; }
    }
}

// The host clicks a button by sending its object the "OnClick" message.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    void OnClick() => onClick?.Invoke(gameObject);
    public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    readonly MonoBehaviour mTarget;
    readonly string mMethodName;
    public bool oneShot;

    public EventDelegate(Callback call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }
    public MonoBehaviour target => mTarget ?? callback?.Target as MonoBehaviour;
    public string methodName => mMethodName ?? callback?.Method.Name;
    public override string ToString() => (target != null ? target.GetType().Name + "/" : "") + methodName;

    public bool Execute()
    {
        if (callback != null) { callback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        // The method is looked up with an argument count of 0. NGUI's EventDelegate can also call
        // methods with parameters it stores.
        var methods = UnityEngine.Messages.Find(mTarget.GetType(), mMethodName, 0);
        if (methods.Length == 0) { Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType()); return false; }
        try { methods[0].Invoke(mTarget, null); }
        catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        return true;
    }
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray())
        {
            if (d == null) continue;
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }
}

public static class NGUITools
{
    /// Destroys the children at the end of the frame, detaching them at once so lookups no longer see them.
    public static void DestroyChildren(this Transform t)
    {
        foreach (Transform child in t)
        {
            Object.Destroy(child.gameObject);
            child.parent = null;
        }
    }
}

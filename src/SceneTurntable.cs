/*
 * Spins a needle to a weighted random prize. A click picks an index using the weights from XmlMgr,
 * takes a random angle within that prize's min to max range, and tweens the needle there over five
 * seconds.
 */
using UnityEngine;
using System;

public class SceneTurntable : MonoBehaviour {

    public GameObject needle;
    public GameObject btnStart;

    // 筛选出对应的索引
    float[] mArea;
    // Use this for initialization
    void Start()
    {
        UIEventListener listener = UIEventListener.Get(btnStart);
        listener.onClick = ClickUIButton;

        // The weights are loaded once at start and reused on every click.
        mArea = XmlMgr.GetInstance().GetProbabilityAll();
    }

    void ClickUIButton(GameObject click)
    {
        int t = RandomController.GetInstance().GetRanking(mArea);
        AwardsData data = XmlMgr.GetInstance().GetTopInfo(t);

        float R = UnityEngine.Random.Range(data.min, data.max);

        TweenRotation tween_source = needle.GetComponent<TweenRotation>();
        TweenRotation tween = needle.AddComponent<TweenRotation>();
        tween.from = new Vector3(0, 0, tween_source.transform.localEulerAngles.z);
        // -1800 degrees is five full turns, so the needle spins five times before it settles at
        // angle R.
        tween.to = new Vector3(0, 0, -1800 + R);
        tween.duration = 5;
        tween.callWhenFinished = "DesTween";
        tween.onFinished.Add(new EventDelegate(DesTween));
        tween.animationCurve = tween_source.animationCurve;
        tween.Play(true);
        // Each spin adds a new TweenRotation. The previous one is destroyed here, and DesTween
        // destroys the current one when it finishes.
        if (mNowTween != null) UnityEngine.Object.Destroy(mNowTween);
        mNowTween = tween;

        Debug.LogError("获得："+data.name);
    }

    private TweenRotation mNowTween;

    void DesTween()
    {
        UnityEngine.Object.Destroy(mNowTween);
    }
}

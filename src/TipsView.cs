/*
 * Shows a tip: it sets the label text, widens the background sprite to the label width plus 40,
 * plays the attached position and alpha tweens forward, and destroys its own GameObject once the
 * alpha tween finishes.
 */
using UnityEngine;

public class TipsView : MonoBehaviour {

    public void StartTips(string content)
    {
        TweenPosition tween = transform.GetComponent<TweenPosition>();
        TweenAlpha tweenAlpha = transform.GetComponent<TweenAlpha>();
        UILabel tipsLabel = transform.Find("Label").GetComponent<UILabel>();
        UISprite tipsSprite = transform.Find("TipsSprite").GetComponent<UISprite>();
        tipsLabel.text =content;
        tipsSprite.width = tipsLabel.width + 40;
        tweenAlpha.onFinished.Add(new EventDelegate(ReturnPlayStop));
        tween.Play(true);
        tweenAlpha.Play(true);
    }

    private void ReturnPlayStop()
    {
        GameObject.Destroy(gameObject);
    }
}

using UnityEngine;

public class TipsView : MonoBehaviour {

    public void StartTips(string content)
    {
        TweenPosition tween = transform.GetComponent<TweenPosition>();
        TweenAlpha tween2 = transform.GetComponent<TweenAlpha>();
        UILabel tipsLabel = transform.Find("Label").GetComponent<UILabel>();
        UISprite tipsSprite = transform.Find("TipsSprite").GetComponent<UISprite>();
        tipsLabel.text =content;
        tipsSprite.width = tipsLabel.width + 40;
        tween2.onFinished.Add(new EventDelegate(ReturnPlayStop));
        tween.Play(true);
        tween2.Play(true);
    }

    private void ReturnPlayStop()
    {
        GameObject.Destroy(gameObject);
    }
}

using UnityEngine;


/// <summary>
/// Destroys its GameObject once delayTime seconds have passed. The count starts from the first
/// Update.
/// </summary>
public class AutoDestory : MonoBehaviour
{

    public float delayTime = 1.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        delayTime -= Time.deltaTime;
        // Uses a strict less-than, so a delay of 0 is destroyed on the first frame.
        if (delayTime < 0)
        {
            Destroy(this.gameObject);
        }
    }
}

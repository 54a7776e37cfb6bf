/*
 * Moves a cloud to the left at a small random speed. Once it passes endX it jumps back to startX
 * with a new random sprite and speed, so one object keeps looping across the view.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {  

    public float startX;
    public float endX;

    private float speed;
    
    // Use this for initialization
    void Start () {

        int randSpeed = Random.Range(1, 4);
        speed = randSpeed / 100.0f + 0.08f;	
	}
	
	// Update is called once per frame
	void Update () {
        
        transform.position = new Vector3(transform.position.x - Time.deltaTime * speed, transform.position.y, transform.position.z);

        if(transform.position.x<endX)
        {
            UISprite sprite = gameObject.GetComponent<UISprite>();
            transform.position = new Vector3(startX, transform.position.y, transform.position.z);

            int randSprite = Random.Range(1, 5);
            sprite.spriteName = "Cloud" + randSprite;

            int randSpeed = Random.Range(1, 5);
            // The integer Random.Range excludes its upper bound, so a reset gives a speed of 0.11
            // to 0.14, against 0.09 to 0.11 at Start.
            speed = randSpeed/100.0f + 0.1f;
        }		
	}
}

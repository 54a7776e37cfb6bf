/*
 * Moves a car forward in z every frame at a speed rolled in Start. A police car that is 100 to 500
 * units ahead of the Player picks a side and slides 50 units that way, unless rays show obstacles
 * there. moveNum limits this to a single try.
 */
using UnityEngine;

public class Obstacles : MonoBehaviour 
{
    private GameObject car;

    public bool isPoliceCar;

    private float div=0;

    private bool isMove =false;

    float speed = 100;
    float distanceMax = 500;
    float distanceMin = 100;
    float moveSpeed = 300;
    float needMoveLength = 0;
    float moveLength=50;
    int moveNum = 1;
    
    void Start() 
    {
        car = GameObject.FindGameObjectWithTag("Player");

        if (isPoliceCar) {
            // The integer overload excludes its maximum, so police cars get 110 to 149 and other
            // cars 80 to 99.
            speed = Random.Range (110, 150);
        } else {
            speed = Random.Range (80, 100);
        }
    }
    
    void Update() 
    {
        transform.position = new Vector3(transform.position.x, 
            transform.position.y, 
            transform.position.z+speed*Time.deltaTime);

        if (isPoliceCar) {
            if (transform.position.z - car.transform.position.z < distanceMax && transform.position.z - car.transform.position.z > distanceMin) {
                if (moveNum > 0) {
                    getMoveDiv ();
                    isMove = true;
                    // The slide is cancelled only when both the sideways ray and the ray angled
                    // slightly back hit an obstacles-tagged collider within 100 units; one clear
                    // ray lets it go ahead. The rays are cast before the decrement, so canMove's
                    // moveNum test still passes.
                    if (canMove (new Vector3 (div, 0, 0)) && canMove (new Vector3 (div, 0, -1))) {
                        isMove = false;
                        needMoveLength = 0;
                    }
                    moveNum--;
                }
            }

            moveHorizontal ();
        }
    }

    /// <summary>
    /// A player more than 20 units away in x draws the car toward it. Otherwise the side is a coin
    /// flip on the integer roll of 0 or 1.
    /// </summary>
    private void getMoveDiv(){
        if (car.transform.position.x - transform.position.x > 20)
            div = 1;
        else if (car.transform.position.x - transform.position.x < -20)
            div = -1;
        else
        {
            div = Random.Range(0, 2);
            if (div >= 1)
            {
                div = -1;
            }
            else
            {
                div = 1;
            }
        }

        needMoveLength = moveLength;
    }

    /// <summary>
    /// At 300 units per second the 50-unit slide takes about 0.17 s. After that, each call only
    /// keeps isMove cleared.
    /// </summary>
    private void moveHorizontal(){
        if (isMove && needMoveLength>0)
        {
            transform.position = new Vector3(transform.position.x + div * moveSpeed * Time.deltaTime, 
                transform.position.y,
                transform.position.z);
            needMoveLength -= Mathf.Abs(moveSpeed * Time.deltaTime);
        }else{
            isMove = false;
            needMoveLength = 0;
        }
    }

    
    private bool canMove(Vector3 v){
        RaycastHit hit;
        Ray rightRay = new Ray();
        rightRay.direction = v;
        rightRay.origin = new Vector3(transform.position.x, transform.position.y, transform.position.z);
        if (Physics.Raycast(rightRay,out hit, 100) && moveNum>0)
        {
            if(hit.collider.CompareTag("obstacles"))
                return true;
        }
        return false;
    }
}

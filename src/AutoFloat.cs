/*
 * Makes the object bob up and down around the height it had at Start, on a sine wave whose random
 * phase keeps copies out of step.
 */
using UnityEngine;

public class AutoFloat : MonoBehaviour
{
    private readonly float SpinSpeed = 180;
    private readonly float Height = 5;
    private readonly int Speed = 6;
    internal float OriginalPosition = 0;
    internal float Phase = 0;




    public bool isAutoPickuping
    {

        get;
        set;
    }


    private void Start()
    {
        Phase = Random.value;
        OriginalPosition = transform.position.y;
    }

    private void Update()
    {
        // Only y changes: sin(...) * 5 / 2 keeps it within 2.5 units of the start height.
        transform.position =
            new Vector3(transform.position.x, (OriginalPosition + Mathf.Sin((Time.time + Phase) * Speed) * Height / 2),
                transform.position.z);


    }
}

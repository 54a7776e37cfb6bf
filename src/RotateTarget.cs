/*
 * Spins the object about its vertical axis from horizontal mouse drags, keeping the spin within
 * -5..5 and easing it toward zero once it exceeds ±1.
 */
using UnityEngine;

public class RotateTarget : MonoBehaviour
{
    public ControlType controlType;
    private float currentSpeed;
    private Vector3 lastMouseDownPos = Vector3.zero;
    private bool isRotate = false;

    public float rotSpeedScalar = 15;

    // Update is called once per frame
    void Update()
    {
        Vector3 speed = Vector3.zero;

        if (Input.GetMouseButton(0) && !isRotate)
        {
            // Eases toward the per-second mouse movement by 0.5 × deltaTime of the gap per frame,
            // e.g. 1% at 0.02 s frames.
            this.currentSpeed = Mathf.Lerp(currentSpeed, Input.GetAxis("Mouse X") / Time.deltaTime, 0.5f * Time.deltaTime);
        }

        if (currentSpeed > 5f)
        {
            currentSpeed = 5f;
        }
        if (currentSpeed < -5f)
        {
            currentSpeed = -5f;
        }

        if (Input.GetMouseButtonDown(0))
        {
            lastMouseDownPos = Input.mousePosition;
            isRotate = false;
        }

        if (Input.GetMouseButtonUp(0))
        {
            speed = Input.mousePosition - lastMouseDownPos;
        }

        // A release more than 200 pixels sideways from the press sets isRotate, which stops drag
        // input from steering until the next press or until the spin falls within ±1.
        if (Mathf.Abs(speed.x) > 200)
        {
            isRotate = true;
        }

        if (currentSpeed <= 1f && currentSpeed >= -1f)
        {
            isRotate = false;
        }
        else
        {
            this.currentSpeed = Mathf.Lerp(currentSpeed, 0, 1f * Time.deltaTime);
        }



        // At speed 5 and scalar 15 this turns 75 degrees per second; Vector3.down makes positive
        // speed turn opposite to a rotation about Vector3.up.
        this.transform.Rotate(Vector3.down, Time.deltaTime * currentSpeed * rotSpeedScalar);

    }
}

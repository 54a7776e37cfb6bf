using UnityEngine;

public class RotateSelf : MonoBehaviour
{
    public float SpinSpeed = 20;

    // Update is called once per frame
    void Update()
    {
        // The object spins around the world up axis at SpinSpeed degrees per second, independent
        // of frame rate.
        transform.Rotate(Vector3.up, SpinSpeed * Time.deltaTime);
    }
}

/*
 * Switches the Vuforia camera to continuous autofocus when this component starts.
 */
using UnityEngine;
using Vuforia;

public class CameraAutoFocus : MonoBehaviour
{
    void Start()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }
}

using UnityEngine;
using System.Collections.Generic;
using Vuforia;



/// <summary>
/// Registers itself for every virtual button under this object.
/// </summary>
public class VB : MonoBehaviour, IVirtualButtonEventHandler
{
    private GameObject model;
    void Start()
    {
        // Register with the virtual buttons TrackableBehaviour
        VirtualButtonBehaviour[] vbs = GetComponentsInChildren<VirtualButtonBehaviour>();

        for (int i = 0; i < vbs.Length; ++i)
        {
            vbs[i].RegisterEventHandler(this);
        }
        // Requires an ARObject child.
        model = this.transform.FindChild("ARObject").gameObject;
    }

    private static Dictionary<string, int> dt;

    /// <summary>
    /// Called when the virtual button has just been pressed:
    /// </summary>
    public void OnButtonPressed(VirtualButtonAbstractBehaviour vb)
    {
        Debug.Log("vb.VirtualButtonName" + vb.VirtualButtonName);
        // Only btnYoshimitsu is handled: it hides the model and shows the Cube child. Any other
        // button name throws, so each added button needs a case.
        switch (vb.VirtualButtonName)
        {
            case "btnYoshimitsu":
                model.SetActive(false);
                this.transform.FindChild("Cube").gameObject.SetActive(true);
                break;

            default:
                throw new UnityException("Button not supported: " + vb.VirtualButtonName);
        }
    }

    /// <summary>
    /// Called when the virtual button is released
    /// </summary>
    public void OnButtonReleased(VirtualButtonAbstractBehaviour vb)
    {
    }
}

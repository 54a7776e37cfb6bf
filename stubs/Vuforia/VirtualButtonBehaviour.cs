// Stand-in for the Vuforia AR plug-in's virtual buttons (not the real plug-in): a spot on a card that counts as pressed
// while a hand covers it. The host's commands `press NAME` and `release NAME` cover and uncover it.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface IVirtualButtonEventHandler
    {
        void OnButtonPressed(VirtualButtonAbstractBehaviour vb);
        void OnButtonReleased(VirtualButtonAbstractBehaviour vb);
    }

    /// <summary>A virtual button named VirtualButtonName on the card above it.</summary>
    public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour
    {
        private string mName;
        private bool mPressed;
        private List<IVirtualButtonEventHandler> mHandlers = new List<IVirtualButtonEventHandler>();

        public string VirtualButtonName => mName;

        public void RegisterEventHandler(IVirtualButtonEventHandler handler)
        {
            mHandlers.Add(handler);
        }

        /// <summary>Covered (true) or uncovered; seen only while the camera sees its card.</summary>
        public void OnTrackerUpdated(bool pressed)
        {
            TrackableBehaviour card = GetComponentInParent<TrackableBehaviour>();
            if (pressed == mPressed || card == null || !card.IsFound) return;
            mPressed = pressed;
            foreach (IVirtualButtonEventHandler handler in mHandlers.ToArray())
            {
                // As in the engine, a handler's exception is logged and the others still hear.
                try
                {
                    if (pressed) handler.OnButtonPressed(this);
                    else handler.OnButtonReleased(this);
                }
                catch (System.Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }

    public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
    {
    }
}

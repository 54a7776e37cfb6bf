// Stand-in for the Vuforia AR plug-in's image targets (not the real plug-in): a card the AR camera recognises.
// The camera's recognition is the host: its commands `card NAME` and `nocard NAME` put a card in front of the camera or take it away.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    /// <summary>An image target named TrackableName; its handlers hear each change of what the camera sees of it.</summary>
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        private string mTrackableName;
        private Status mStatus = Status.NOT_FOUND;
        private List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

        public string TrackableName => mTrackableName;

        internal bool IsFound => mStatus != Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            mHandlers.Add(handler);
            // As the camera does at start, a new handler hears the card's current status.
            handler.OnTrackableStateChanged(mStatus, mStatus);
        }

        /// <summary>The camera sees the card in a new way: each handler hears the old and the new status.</summary>
        public void OnTrackerUpdate(Status newStatus)
        {
            Status previous = mStatus;
            if (previous == newStatus) return;
            mStatus = newStatus;
            foreach (ITrackableEventHandler handler in mHandlers.ToArray())
            {
                // As in the engine, a handler's exception is logged and the others still hear.
                try { handler.OnTrackableStateChanged(previous, newStatus); }
                catch (System.Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }

    /// <summary>A target for printed words; this stand-in recognises none.</summary>
    public abstract class WordAbstractBehaviour : MonoBehaviour
    {
    }

    /// <summary>Draws a target's outline while enabled; nothing is drawn here.</summary>
    public class WireframeBehaviour : MonoBehaviour
    {
    }
}

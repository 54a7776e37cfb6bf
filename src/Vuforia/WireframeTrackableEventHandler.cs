/*
 * Shows or hides a Vuforia target's child content as its tracking state changes. Start looks up
 * the TrackableBehaviour on the same object and, if one exists, registers this handler so Vuforia
 * calls OnTrackableStateChanged. A DETECTED or TRACKED status counts as found and enables every
 * child Renderer, Collider and WireframeBehaviour. Any other status disables them. Both paths log
 * the trackable's name.
 */
using UnityEngine;
using Vuforia;

namespace Vuforia
{
    public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
    {
        #region 私有成员

        /// <summary>
        /// This is set in Start. It stays null when the object has no TrackableBehaviour, and then
        /// this handler is never registered there.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion // 私有成员

        #region MonoBehaviour方法

        private void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Unity's object truth test skips registration when the component is missing or
            // destroyed.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }

        #endregion // MonoBehaviour方法

        #region ITrackableEventHandler方法

        /// <summary>
        /// 图片跟踪
        /// </summary>
        public void OnTrackableStateChanged(
            TrackableBehaviour.Status previousStatus,
            TrackableBehaviour.Status newStatus)
        {
            // Only these two statuses count as found; every other status hides the content.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        #endregion // ITrackableEventHandler方法

        #region 私有方法

        private void OnTrackingFound()
        {
            //被跟踪图片识别到
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            // Passing true includes inactive children, so components under disabled child objects
            // are switched as well.
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            foreach (Renderer component in rendererComponents)
            {
                component.enabled = true;
            }

            foreach (Collider component in colliderComponents)
            {
                component.enabled = true;
            }

            foreach (WireframeBehaviour component in wireframeBehaviourComponents)
            {
                component.enabled = true;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        /// <summary>
        /// Works like OnTrackingFound but turns the same three component kinds off, which hides the
        /// content while leaving its GameObjects active.
        /// </summary>
        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
            WireframeBehaviour[] wireframeBehaviourComponents = GetComponentsInChildren<WireframeBehaviour>(true);

            foreach (Renderer component in rendererComponents)
            {
                component.enabled = false;
            }

            foreach (Collider component in colliderComponents)
            {
                component.enabled = false;
            }

            foreach (WireframeBehaviour component in wireframeBehaviourComponents)
            {
                component.enabled = false;
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // 私有方法
    }
}

using UnityEngine;

namespace Assets.Scripts.Game.Parkour.Env
{
    /// <summary>
    /// Pool membership flag. Deactivating through DestroySelf lets the pool reuse the object
    /// instead of destroying it.
    /// </summary>
    class EnvCacheMember : MonoBehaviour
    {
        private bool isActive = false;

        public int Type { get; set; }

        /// <summary>
        /// Determines whether this instance is active.
        /// </summary>
        /// <returns><c>true</c> if this instance is active; otherwise, <c>false</c>.</returns>
        public bool IsActive()
        {
            return this.isActive;
        }

        /// <summary>
        /// Destroies the self.
        /// </summary>
        public void DestroySelf()
        {
            // The flag and the object's active state are changed together so they always agree.
            this.isActive = false;
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Dos the active.
        /// </summary>
        public void DoActive()
        {
            this.isActive = true;
            this.gameObject.SetActive(true);
        }

        public int HashCode()
        {
            return this.GetHashCode();
        }
    }
}

/*
 * Holds the hero's start and death events and its material, and turns the engine's contact
 * callbacks into background events. On entering a contact it passes the whole Collision on; on
 * leaving it passes only the other object.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Levels.Level_TheLine
{
    /// <summary>
    /// The hero's body: its start and death events, its material, and its contacts with the
    /// background.
    /// </summary>
    public class HeroObject : MonoBehaviour
    {
        #region Members
        public UnityEvent OnHeroStarted;
        public UnityEvent OnHeroDied;
        public UnityEvent<Collision> onBackgroundTouch;
        public UnityEvent<GameObject> onBackgroundTouchExit;

        public Material heroMaterial;
        #endregion Members

        #region Getters
        public Material HeroMaterial
        {
            get { return this.heroMaterial; }
        }
        #endregion Getters

        #region Methods
        private void OnCollisionEnter(Collision col)
        {
            this.onBackgroundTouch.Invoke(col);
        }

        private void OnCollisionExit(Collision col)
        {
            this.onBackgroundTouchExit.Invoke(col.gameObject);
        }
        #endregion Methods
    }
}

/*
 * Keeps the focused level and a static instance set in Awake. FocusLevel stores the new level
 * before raising OnLevelChangedFadeCompletedEvent, so listeners that read CurrentFocusedLevel see
 * the new level, and the event is raised even when the same level is focused again.
 */
using UnityEngine;

namespace Levels
{
    /// <summary>
    /// The level picker: knows the focused level and tells listeners when the focus has moved.
    /// </summary>
    public class LevelsButtonsController : MonoBehaviour
    {
        #region Members
        private static LevelsButtonsController instance;
        private LevelBase currentFocusedLevel;

        public event System.Action<LevelBase> OnLevelChangedFadeCompletedEvent;
        #endregion Members

        #region Getters
        public static LevelsButtonsController Instance
        {
            get { return LevelsButtonsController.instance; }
        }

        public LevelBase CurrentFocusedLevel
        {
            get { return this.currentFocusedLevel; }
        }
        #endregion Getters

        #region Methods
        private void Awake()
        {
            LevelsButtonsController.instance = this;
        }

        /// <summary>
        /// A null level is stored and passed on as given.
        /// </summary>
        public void FocusLevel(LevelBase level)
        {
            this.currentFocusedLevel = level;
            if (this.OnLevelChangedFadeCompletedEvent != null)
                this.OnLevelChangedFadeCompletedEvent(level);
        }
        #endregion Methods
    }
}

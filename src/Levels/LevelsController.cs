/*
 * Holds the level being played in a public field that callers such as Scene.Play set directly,
 * with no event on change, and keeps a static INSTANCE set in Awake.
 */
using UnityEngine;

namespace Levels
{
    /// <summary>
    /// Knows the level being played.
    /// </summary>
    public class LevelsController : MonoBehaviour
    {
        #region Members
        private static LevelsController instance;

        public LevelBase currentLevel;
        #endregion Members

        #region Getters
        public static LevelsController INSTANCE
        {
            get { return LevelsController.instance; }
        }

        public LevelBase CurrentLevel
        {
            get { return this.currentLevel; }
        }
        #endregion Getters

        #region Methods
        private void Awake()
        {
            LevelsController.instance = this;
        }
        #endregion Methods
    }
}

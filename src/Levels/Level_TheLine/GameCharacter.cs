/*
 * The game's line character, with a static instance set by Awake: when several exist, the last one
 * to wake becomes Instance, and before any wakes Instance is null.
 */
using UnityEngine;

namespace Levels.Level_TheLine
{
    /// <summary>
    /// The game's hero, reached through Instance.
    /// </summary>
    public class GameCharacter : LineCharacter
    {
        #region Members
        public enum DIRECTION
        {
            LEFT,
            RIGHT
        }

        private static GameCharacter instance;
        #endregion Members

        #region Getters
        public static GameCharacter Instance
        {
            get { return GameCharacter.instance; }
        }
        #endregion Getters

        #region Methods
        private void Awake()
        {
            GameCharacter.instance = this;
        }
        #endregion Methods
    }
}

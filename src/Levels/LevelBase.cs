using UnityEngine;

namespace Levels
{
    /// <summary>
    /// The names the levels are known by in the shop and in per-level settings.
    /// </summary>
    public enum LevelInAppName
    {
        LEVEL_1,
        LEVEL_2,
        LEVEL_3
    }

    /// <summary>
    /// A level: its name, where the hero starts, its save points, and its pause and resume, told
    /// to every listener.
    /// </summary>
    public class LevelBase : MonoBehaviour
    {
        #region Members
        public LevelInAppName levelInAppName;
        public SavePoint startPosition;
        public LevelSavePoints savePoints;

        public static event System.Action<LevelBase> LevelPausedEvent;
        public static event System.Action<LevelBase> LevelResumedEvent;
        #endregion Members

        #region Getters
        public LevelInAppName LevelInAppName
        {
            get { return this.levelInAppName; }
        }

        public SavePoint StartPosition
        {
            get { return this.startPosition; }
        }

        public LevelSavePoints SavePoints
        {
            get { return this.savePoints; }
        }
        #endregion Getters

        #region Methods
        public void Pause()
        {
            if (LevelBase.LevelPausedEvent != null)
                LevelBase.LevelPausedEvent(this);
        }

        public void Resume()
        {
            if (LevelBase.LevelResumedEvent != null)
                LevelBase.LevelResumedEvent(this);
        }
        #endregion Methods
    }

    /// <summary>
    /// The save points of a level. rescuePoint, when set, is where the hero starts again.
    /// </summary>
    [System.Serializable]
    public class LevelSavePoints
    {
        public SavePoint rescuePoint;
    }
}

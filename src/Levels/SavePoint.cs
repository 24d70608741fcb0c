using UnityEngine;
using Levels.Level_TheLine;

namespace Levels
{
    /// <summary>
    /// A place the hero starts from, and the direction it then runs.
    /// </summary>
    public class SavePoint : MonoBehaviour
    {
        #region Members
        public GameCharacter.DIRECTION direction;
        #endregion Members

        #region Getters
        public GameCharacter.DIRECTION Direction
        {
            get { return this.direction; }
        }
        #endregion Getters
    }
}

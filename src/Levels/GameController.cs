using UnityEngine;

namespace Levels
{
    /// <summary>
    /// The game's screens. MENU is outside play; LEVEL_PICK and TAP_TO_PLAY lead into a level.
    /// </summary>
    public enum GameState
    {
        MENU,
        LEVEL_PICK,
        TAP_TO_PLAY
    }

    /// <summary>
    /// Moves the game between its states and tells listeners of each change.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        #region Members
        private static GameController instance;

        public event System.Action<GameState, object[]> OnGameStateChangedEvent;
        #endregion Members

        #region Getters
        public static GameController Instance
        {
            get { return GameController.instance; }
        }
        #endregion Getters

        #region Methods
        private void Awake()
        {
            GameController.instance = this;
        }

        public void ChangeState(GameState state, params object[] args)
        {
            if (this.OnGameStateChangedEvent != null)
                this.OnGameStateChangedEvent(state, args);
        }
        #endregion Methods
    }
}

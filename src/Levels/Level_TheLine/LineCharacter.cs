using UnityEngine;

namespace Levels.Level_TheLine
{
    /// <summary>
    /// A line that runs forward and turns at each tap. GameCharacter is the game's hero and
    /// LinePreviewCharacter the one shown in the customization preview.
    /// </summary>
    public class LineCharacter : MonoBehaviour
    {
        #region Members
        public HeroObject heroObject;
        public GameCharacter.DIRECTION startDirection;
        public float speed = 2f;

        public event System.Action<GameCharacter.DIRECTION> OnDirectionChanged;

        private GameCharacter.DIRECTION direction;
        private bool isRunning;
        #endregion Members

        #region Getters
        public HeroObject HeroObject
        {
            get { return this.heroObject; }
        }
        #endregion Getters

        #region Methods
        /// <summary>
        /// A standing hero starts toward startDirection; a running one turns to the other side.
        /// </summary>
        public void Tap()
        {
            if (!this.isRunning)
            {
                this.isRunning = true;
                this.Face(this.startDirection);
                this.heroObject.OnHeroStarted.Invoke();
            }
            else
            {
                this.Face(this.direction == GameCharacter.DIRECTION.LEFT ? GameCharacter.DIRECTION.RIGHT : GameCharacter.DIRECTION.LEFT);
                if (this.OnDirectionChanged != null)
                    this.OnDirectionChanged(this.direction);
            }
        }

        public void Die()
        {
            this.isRunning = false;
            this.heroObject.OnHeroDied.Invoke();
        }

        /// <summary>
        /// The hero runs forward in z, 45 degrees to the left or to the right.
        /// </summary>
        private void Face(GameCharacter.DIRECTION dir)
        {
            this.direction = dir;
            this.heroObject.transform.rotation = Quaternion.Euler(0f, dir == GameCharacter.DIRECTION.LEFT ? -45f : 45f, 0f);
        }

        private void Update()
        {
            if (this.isRunning)
            {
                Transform hero = this.heroObject.transform;
                hero.position = hero.position + hero.rotation * Vector3.forward * (this.speed * Time.deltaTime);
            }
        }
        #endregion Methods
    }
}

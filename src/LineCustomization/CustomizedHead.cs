/*
 * Base head component that turns character and game events into inspector UnityEvents and swaps
 * material shaders and colours per level. In Start it subscribes either to a LinePreviewCharacter
 * found on itself or a parent, or to the global GameCharacter. It also subscribes to game-state,
 * level pause/resume and level-change fade events. OnDestroy removes all of these. Subclasses
 * override the virtual handlers and call base so the UnityEvents still fire.
 */
using UnityEngine;
using UnityEngine.Events;
using AssemblyCSharp;
using Levels;
using Levels.Level_TheLine;

namespace LineCustomization
{
    public class CustomizedHead : MonoBehaviour
    {
        /// <summary>
        /// Each entry pairs a material with per-level shader overrides and a default that is
        /// restored for levels without an override.
        /// </summary>
        public MatParams[] matParams;

        #region Members

        /// <summary>
        /// When true, HeroStarted fires one show/hide pair of the OnStart events, chosen by the
        /// level's starting or rescue direction.
        /// </summary>
        public bool isInitLeftOrRight_HideOrShow = false;
        public UnityEvent OnStartLeftHide;
        public UnityEvent OnStartLeftShow;
        public UnityEvent OnStartRightHide;
        public UnityEvent OnStartRightShow;

        public UnityEvent OnHeroStarted;
        public UnityEvent OnHeroStopped;
        public UnityEvent OnDirectionChanged;
        public UnityEvent OnTurnSingularChanged;
        public UnityEvent OnTurnEvenChanged;
        public UnityEvent OnTurnRightChanged;
        public UnityEvent OnTurnLeftChanged;
        public UnityEvent OnKilled;
        public UnityEvent OnBackgroundTouched;
        public UnityEvent OnBackgroundLeaved;

        public UnityEvent OnValidGameState;
        public UnityEvent OnInValidGameState;

        public UnityEvent OnLevelInit;
        public UnityEvent OnClear;

        public UnityEvent OnGamePaused;
        public UnityEvent OnGameResumed;        

        /// <summary>
        /// Update copies the hero material's colour into this every frame.
        /// </summary>
        public ColorComponent colorComponent;
        public GameObject[] destroyWithComponent;

        #endregion Members

        #region Methods
        
        private LinePreviewCharacter linePreviewCharacter = null;

        /// <summary>
        /// Reset to true on hero start and flipped on each direction change, so the first turn
        /// fires OnTurnEvenChanged, the second OnTurnSingularChanged, and so on.
        /// </summary>
        private bool isSingular = true;

        protected virtual void Start()
        {
            // In preview, only direction changes and hero start are wired, so OnKilled and the
            // background events never fire from that path.
            this.linePreviewCharacter = this.GetComponentInParent<LinePreviewCharacter>();
            if (this.linePreviewCharacter != null)
            {
                this.linePreviewCharacter.OnDirectionChanged += this.ChangedDirection;
                this.linePreviewCharacter.HeroObject.OnHeroStarted.AddListener(this.HeroStarted);
            }
            else
            {
                // Without a preview parent, the head follows the GameCharacter singleton,
                // including death and background contact.
                GameCharacter.Instance.HeroObject.OnHeroStarted.AddListener(this.HeroStarted);
                GameCharacter.Instance.OnDirectionChanged += this.ChangedDirection;
                GameCharacter.Instance.HeroObject.OnHeroDied.AddListener(this.Died);
                GameCharacter.Instance.HeroObject.onBackgroundTouch.AddListener(this.BackgroundTouched);
                GameCharacter.Instance.HeroObject.onBackgroundTouchExit.AddListener(this.BackgroundLeaved);
            }
            GameController.Instance.OnGameStateChangedEvent += this.GameStateChanged;

            LevelBase.LevelPausedEvent += this.LevelPaused;
            LevelBase.LevelResumedEvent += this.LevelResumed;

            LevelsButtonsController.Instance.OnLevelChangedFadeCompletedEvent += this.LevelChangedFadeCompleted;
            // Called once after subscribing so the materials match the level that is already
            // focused.
            LevelChangedFadeCompleted(LevelsButtonsController.Instance.CurrentFocusedLevel);
        }

        public virtual void Init()
        {
            if (this.OnLevelInit != null)
                this.OnLevelInit.Invoke();
        }

        public virtual void Clear()
        {
            if (this.OnClear != null)
                this.OnClear.Invoke();
        }

        /// <summary>
        /// Both character sources are unsubscribed whatever path Start took. Removing a handler
        /// that was never added has no effect for either C# events or UnityEvents.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (this.linePreviewCharacter != null)
            {
                this.linePreviewCharacter.OnDirectionChanged -= this.ChangedDirection;
                this.linePreviewCharacter.HeroObject.OnHeroStarted.RemoveListener(this.HeroStarted);
            }
            if (GameCharacter.Instance != null)
            {
                GameCharacter.Instance.HeroObject.OnHeroStarted.RemoveListener(this.HeroStarted);
                GameCharacter.Instance.OnDirectionChanged -= this.ChangedDirection;
                GameCharacter.Instance.HeroObject.OnHeroDied.RemoveListener(this.Died);
                GameCharacter.Instance.HeroObject.onBackgroundTouch.RemoveListener(this.BackgroundTouched);
                GameCharacter.Instance.HeroObject.onBackgroundTouchExit.RemoveListener(this.BackgroundLeaved);
            }
            if (GameController.Instance != null)
                GameController.Instance.OnGameStateChangedEvent -= this.GameStateChanged;

			LevelBase.LevelPausedEvent -= this.LevelPaused;
			LevelBase.LevelResumedEvent -= this.LevelResumed;

            if (LevelsButtonsController.Instance != null)
                LevelsButtonsController.Instance.OnLevelChangedFadeCompletedEvent -= this.LevelChangedFadeCompleted;

            this.OnHeroStarted.RemoveAllListeners();
            this.OnDirectionChanged.RemoveAllListeners();
            this.OnKilled.RemoveAllListeners();
            this.OnBackgroundTouched.RemoveAllListeners();
            this.OnBackgroundLeaved.RemoveAllListeners();
            this.OnValidGameState.RemoveAllListeners();
            this.OnInValidGameState.RemoveAllListeners();
            this.OnLevelInit.RemoveAllListeners();
            this.OnClear.RemoveAllListeners();
            this.OnStartLeftHide.RemoveAllListeners();
            this.OnStartLeftShow.RemoveAllListeners();
            this.OnStartRightHide.RemoveAllListeners();
            this.OnStartRightShow.RemoveAllListeners();

            // The listed objects are destroyed together with this component.
            if (this.destroyWithComponent != null && this.destroyWithComponent.Length > 0)
            {
                foreach (GameObject obj in this.destroyWithComponent)
                    GameObject.Destroy(obj);
            }
        }

        protected virtual void LevelPaused(LevelBase level)
        {
            if (this.OnGamePaused != null)
                this.OnGamePaused.Invoke();
        }

        protected virtual void LevelResumed(LevelBase level)
        {
            if (this.OnGameResumed != null)
                this.OnGameResumed.Invoke();
        }

        /// <summary>
        /// For each non-null material, the first ShaderParams whose level matches is applied.
        /// Otherwise defaultParams is applied. A null level leaves every material unchanged.
        /// </summary>
        protected virtual void LevelChangedFadeCompleted(LevelBase level)
        {
            if (level == null)
                return;

            foreach (MatParams param in this.matParams)
            {
                if (param.material != null)
                {
                    bool findRes = false;
                    foreach (ShaderParams sparam in param.shaderParams)
                    {
                        if (sparam.level == level.LevelInAppName)
                        {
                            // An empty shader name keeps the current shader and changes only the
                            // colour.
                            if (!string.IsNullOrEmpty(sparam.shaderName))
                                param.material.shader = Shader.Find(sparam.shaderName);

                            if (!string.IsNullOrEmpty(sparam.shaderColorName) && param.material.HasProperty(sparam.shaderColorName))
                                param.material.SetColor(sparam.shaderColorName, sparam.shaderColor);

                            findRes = true;
                            break;
                        }
                    }
                    // If the level has no entry, restore defaultParams. The shader is only looked
                    // up again when its name is set and differs.
                    if (!findRes)
                    {
                        if (!string.IsNullOrEmpty(param.defaultParams.shaderName) && param.material.shader.name != param.defaultParams.shaderName)
                            param.material.shader = Shader.Find(param.defaultParams.shaderName);

                        if (param.material.HasProperty(param.defaultParams.shaderColorName))
                            param.material.SetColor(param.defaultParams.shaderColorName, param.defaultParams.shaderColor);
                    }
                }
            }
        }

        /// <summary>
        /// LEVEL_PICK and TAP_TO_PLAY fire OnLevelInit and then OnClear, and, not being MENU, then
        /// OnValidGameState. MENU fires OnInValidGameState and then OnClear. Every other state
        /// fires only OnValidGameState.
        /// </summary>
        protected virtual void GameStateChanged(GameState state, object[] args)
        {
            if (state == GameState.LEVEL_PICK || state == GameState.TAP_TO_PLAY)
            {
                this.Init();
                this.Clear();
            }
            if (state == GameState.MENU)
            {
                if (this.OnInValidGameState != null)
                    this.OnInValidGameState.Invoke();

                this.Clear();
            }
            else
            {
                if (this.OnValidGameState != null)
                    this.OnValidGameState.Invoke();
            }
        }

        protected virtual void BackgroundTouched(Collision col)
        {
            if (this.OnBackgroundTouched != null)
                this.OnBackgroundTouched.Invoke();
        }

        protected virtual void BackgroundLeaved(GameObject go)
        {
            if (this.OnBackgroundLeaved != null)
                this.OnBackgroundLeaved.Invoke();
        }

        public virtual void HeroStarted()
        {
            if (this.OnHeroStarted != null)
                this.OnHeroStarted.Invoke();

            isSingular = true;
            if (this.isInitLeftOrRight_HideOrShow && LevelsController.INSTANCE && LevelsController.INSTANCE.CurrentLevel != null)
            {
                // A rescue point, when present, decides the direction instead of the level's start
                // position. Directions other than LEFT and RIGHT fire nothing.
                if (LevelsController.INSTANCE.CurrentLevel.SavePoints.rescuePoint == null)
                {
                    switch (LevelsController.INSTANCE.CurrentLevel.StartPosition.Direction)
                    {
                        case GameCharacter.DIRECTION.LEFT:
                            this.OnStartLeftShow.Invoke();
                            this.OnStartRightHide.Invoke();
                            break;
                        case GameCharacter.DIRECTION.RIGHT:
                            this.OnStartLeftHide.Invoke();
                            this.OnStartRightShow.Invoke();
                            break;
                    }
                }
                else
                {
                    switch (LevelsController.INSTANCE.CurrentLevel.SavePoints.rescuePoint.Direction)
                    {
                        case GameCharacter.DIRECTION.LEFT:
                            this.OnStartLeftShow.Invoke();
                            this.OnStartRightHide.Invoke();
                            break;
                        case GameCharacter.DIRECTION.RIGHT:
                            this.OnStartLeftHide.Invoke();
                            this.OnStartRightShow.Invoke();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Not subscribed here, so it runs only when called directly. With clear set, Clear runs
        /// before OnHeroStopped.
        /// </summary>
        public virtual void HeroStopped(bool clear)
        {
            if (clear)
                this.Clear();
            if (this.OnHeroStopped != null)
                this.OnHeroStopped.Invoke();
        }

        /// <summary>
        /// OnDirectionChanged fires on every change, then the parity event, then the event for the
        /// new direction. A turn to RIGHT right after a start fires OnDirectionChanged,
        /// OnTurnEvenChanged and OnTurnRightChanged.
        /// </summary>
        protected virtual void ChangedDirection(GameCharacter.DIRECTION dir)
        {
            if (this.OnDirectionChanged != null)
                this.OnDirectionChanged.Invoke();

            this.isSingular = !this.isSingular;
            if (this.isSingular)
            {
                if (this.OnTurnSingularChanged != null)
                    this.OnTurnSingularChanged.Invoke();
            }
            else
            {
                if (this.OnTurnEvenChanged != null)
                    this.OnTurnEvenChanged.Invoke();
            }
            if (this.OnTurnRightChanged != null && dir == GameCharacter.DIRECTION.RIGHT)
                this.OnTurnRightChanged.Invoke();

            if (this.OnTurnLeftChanged != null && dir == GameCharacter.DIRECTION.LEFT)
                this.OnTurnLeftChanged.Invoke();
        }

        protected virtual void Died()
        {
            if (this.OnKilled != null)
                this.OnKilled.Invoke();
        }

        /// <summary>
        /// This reads GameCharacter.Instance even when the head follows a preview character.
        /// </summary>
        protected virtual void Update()
        {
            if (this.colorComponent != null)
            {
                this.colorComponent.Color = GameCharacter.Instance.HeroObject.HeroMaterial.color;
            }
        }
        #endregion Methods

        /// <summary>
        /// One per-level override. shaderName is looked up with Shader.Find, and shaderColor is
        /// written to the property shaderColorName if the material has it.
        /// </summary>
        [System.Serializable]
        public struct ShaderParams
        {
            public LevelInAppName level;
            public string shaderName;
            public string shaderColorName;
            public Color shaderColor;
        }

        /// <summary>
        /// material may be null, in which case the entry is skipped.
        /// </summary>
        [System.Serializable]
        public struct MatParams
        {
            public Material material;
            public ShaderParams defaultParams;
            public ShaderParams[] shaderParams;
        }
    }

}

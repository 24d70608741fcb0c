/*
 * Builds, in code, the game's controllers, two levels, a hero carrying a brush, a dragon head, a
 * customized head with a balloon and a paper line, a jelly and a rotating neck, plus a separate
 * preview line with its own head. The hero and preview objects stay inactive while their
 * components are added and their fields are set, then are activated, so each component's Awake
 * runs with the wiring already in place. The constructor ends by stepping one frame. After that,
 * Play, Touch, Leave and Frames drive the game, and Dispose destroys the objects listed in roots.
 */
using AssemblyCSharp;
using HeadsHelpers;
using Levels;
using Levels.Level_TheLine;
using LineCustomization;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the scene a scene file would hold: the game's controllers, two levels, the hero with
    /// a head of each kind, and a preview with its own head, set and wired as the inspector does,
    /// then runs the first frame. Touch, Leave and Frames stand for the physics and the loop.
    /// </summary>
    public class Scene : System.IDisposable
    {
        #region Members
        /// <summary>
        /// One frame is 1/30 s, so Frames(15) covers half a second and Frames(30) a full second.
        /// </summary>
        public const float Frame = 1f / 30f;

        public GameController game;
        public LevelsButtonsController levelButtons;
        public LevelsController levels;
        public LevelBase levelLeft;
        public LevelBase levelRight;
        public GameCharacter character;
        public HeroObject hero;
        public GameObject background;

        public PaintBrush brush;
        public DragonHead dragon;
        public CustomizedHead head;
        public BaloonHead balloon;
        public PaperLine paperLine;
        public JellyMat jelly;
        public DirectRotateHead rotateHead;
        public RotateController rotator;
        public LinePreviewCharacter preview;
        public CustomizedHead previewHead;

        public Material headMaterial;
        public Material tintMaterial;
        public Material jellyMaterial;

        /// <summary>
        /// The top-level objects that Dispose destroys; the paper line is not among them.
        /// </summary>
        private GameObject[] roots;
        #endregion Members

        #region Methods
        public Scene()
        {
            // All three controllers share one active object, so each one's Awake sets its static
            // instance as soon as it is added.
            GameObject controllers = new GameObject("Controllers");
            this.game = controllers.AddComponent<GameController>();
            this.levelButtons = controllers.AddComponent<LevelsButtonsController>();
            this.levels = controllers.AddComponent<LevelsController>();
            // Through each level's start SavePoint, level 1 starts the hero LEFT and level 2
            // starts it RIGHT.
            this.levelLeft = Scene.Level(LevelInAppName.LEVEL_1, GameCharacter.DIRECTION.LEFT);
            this.levelRight = Scene.Level(LevelInAppName.LEVEL_2, GameCharacter.DIRECTION.RIGHT);
            this.background = new GameObject("Background");

            GameObject heroObject = new GameObject("Hero");
            // Kept inactive until the hero's wiring is done, so GameCharacter's Awake, which sets
            // GameCharacter.Instance, waits for that activation.
            heroObject.SetActive(false);
            this.character = heroObject.AddComponent<GameCharacter>();
            this.hero = heroObject.AddComponent<HeroObject>();
            this.hero.heroMaterial = new Material(Shader.Find("Standard")) { color = new Color(0.8f, 0.6f, 0.4f) };
            this.character.heroObject = this.hero;

            this.brush = Scene.Child("PaintBrush", this.hero).AddComponent<PaintBrush>();
            this.brush.rotateTrans = Scene.Child("Brush", this.brush).transform;
            this.brush.brushAnim = this.brush.rotateTrans.gameObject.AddComponent<Animator>();
            this.brush.trailsParent = Scene.Child("Trails", this.brush).transform;
            // Both trails begin parented to trailsParent, which PrintBrush reports as held.
            this.brush.trails = new[]
            {
                Scene.Child("Trail 1", this.brush.trailsParent).AddComponent<TrailRenderer>(),
                Scene.Child("Trail 2", this.brush.trailsParent).AddComponent<TrailRenderer>()
            };
            this.brush.myAnim = Scene.Child("Walk", this.brush).AddComponent<AnimContainer>();
            this.brush.myDeadAnim = Scene.Child("Dead", this.brush).AddComponent<AnimContainer>();
            // The paint system and its controller share one object, and the controller drives that
            // single system.
            ParticleSystem paint = Scene.Child("Paint", this.brush).AddComponent<ParticleSystem>();
            this.brush.particlesController = paint.gameObject.AddComponent<ParticlesController>();
            this.brush.particlesController.particles = new[] { paint };

            this.dragon = Scene.Child("DragonHead", this.hero).AddComponent<DragonHead>();
            this.dragon.tailPrefab = Scene.Child("Tail", this.dragon);
            this.dragon.tailPoolCount = 4;

            this.head = Scene.Child("Head", this.hero).AddComponent<CustomizedHead>();
            this.head.isInitLeftOrRight_HideOrShow = true;
            this.headMaterial = new Material(Shader.Find("Standard"));
            // The head's defaults are Standard and white, and its single override applies only to
            // LEVEL_2, with Unlit/Color and colour (1, 0.2, 0.2), so level 1 has no entry of its
            // own.
            this.head.matParams = new[]
            {
                new CustomizedHead.MatParams
                {
                    material = this.headMaterial,
                    defaultParams = new CustomizedHead.ShaderParams { shaderName = "Standard", shaderColorName = "_Color", shaderColor = new Color(1f, 1f, 1f) },
                    shaderParams = new[]
                    {
                        new CustomizedHead.ShaderParams { level = LevelInAppName.LEVEL_2, shaderName = "Unlit/Color", shaderColorName = "_Color", shaderColor = new Color(1f, 0.2f, 0.2f) }
                    }
                }
            };
            this.tintMaterial = new Material(Shader.Find("Standard"));
            // Setting this component's Color writes the colour into tintMaterial, the only
            // material it holds.
            this.head.colorComponent = this.head.gameObject.AddComponent<ColorComponent>();
            this.head.colorComponent.materials = new[] { this.tintMaterial };

            this.balloon = Scene.Child("Balloon", this.head).AddComponent<BaloonHead>();
            this.balloon.airParticles = this.balloon.gameObject.AddComponent<ParticleSystem>();
            // The paper line is a root of its own and follows the hero's transform as its target;
            // it is tied to the head through destroyWithComponent rather than through Dispose.
            this.paperLine = new GameObject("PaperLine").AddComponent<PaperLine>();
            // Four pieces at z = 0.25, 0.5, 0.75 and 1.0, each hidden and each with an end
            // rotation of 90 degrees about x.
            for (int i = 1; i <= 4; i++)
            {
                GameObject piece = Scene.Child("Piece " + i, this.paperLine);
                piece.transform.position = new Vector3(0f, 0f, i * 0.25f);
                piece.AddComponent<Renderer>().enabled = false;
                piece.AddComponent<PaperPiece>().endQuaternion = Quaternion.Euler(90f, 0f, 0f);
            }
            this.paperLine.target = heroObject.transform;
            this.head.destroyWithComponent = new[] { this.paperLine.gameObject };
            // Each head event feeds the balloon first and the paper line second: start starts
            // both, kill plays the balloon's kill and stops the line, and stop ends the balloon's
            // animations and clears the line.
            this.head.OnHeroStarted.AddListener(this.balloon.StartAnimations);
            this.head.OnHeroStarted.AddListener(this.paperLine.StartLine);
            this.head.OnKilled.AddListener(this.balloon.PlayKill);
            this.head.OnKilled.AddListener(this.paperLine.StopLine);
            this.head.OnHeroStopped.AddListener(this.balloon.StopAnimations);
            this.head.OnHeroStopped.AddListener(this.paperLine.ClearLine);

            this.jelly = Scene.Child("Jelly", this.hero).AddComponent<JellyMat>();
            this.jelly.refMat = this.hero.heroMaterial;
            // The chained assignment also keeps the end material on the Scene, so Program can
            // print its colour.
            this.jelly.endMat = this.jellyMaterial = new Material(Shader.Find("Transparent"));
            this.jelly.endAlpha = 0.5f;
            this.jelly.brightnessParams.Add(new JellyMat.BrightnessParam { level = LevelInAppName.LEVEL_1, brightness = 0.5f });

            this.rotateHead = Scene.Child("Neck", this.hero).AddComponent<DirectRotateHead>();
            this.rotator = Scene.Child("Propeller", this.rotateHead).AddComponent<RotateController>();
            this.rotator.RotVec = new Vector3(0f, 90f, 0f);
            heroObject.SetActive(true);

            // The preview sits 100 units along x, away from the hero, and is built inactive for
            // the same reason as the hero; its head gets no settings at all.
            GameObject previewObject = new GameObject("Preview");
            previewObject.SetActive(false);
            previewObject.transform.position = new Vector3(100f, 0f, 0f);
            this.preview = previewObject.AddComponent<LinePreviewCharacter>();
            this.preview.heroObject = Scene.Child("Preview hero", this.preview).AddComponent<HeroObject>();
            this.previewHead = Scene.Child("Preview head", this.preview.heroObject).AddComponent<CustomizedHead>();
            previewObject.SetActive(true);

            this.roots = new[] { heroObject, previewObject, controllers, this.levelLeft.gameObject, this.levelRight.gameObject, this.background };
            // This first frame runs before Program attaches its listeners.
            Engine.Step(Scene.Frame);
        }

        private static GameObject Child(string name, Component parent)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = parent.transform;
            return child;
        }

        private static LevelBase Level(LevelInAppName name, GameCharacter.DIRECTION direction)
        {
            // The object is named after the enum value, for example "LEVEL_1".
            LevelBase level = new GameObject(name.ToString()).AddComponent<LevelBase>();
            level.levelInAppName = name;
            level.startPosition = Scene.Child("Start", level).AddComponent<SavePoint>();
            level.startPosition.direction = direction;
            return level;
        }

        /// <summary>
        /// Focuses the level and makes it the current one, then LEVEL_PICK and TAP_TO_PLAY.
        /// </summary>
        public void Play(LevelBase level)
        {
            // Focus and current level are both set before either state change, so listeners of
            // LEVEL_PICK and TAP_TO_PLAY already find the level in both controllers.
            this.levelButtons.FocusLevel(level);
            this.levels.currentLevel = level;
            this.game.ChangeState(GameState.LEVEL_PICK);
            this.game.ChangeState(GameState.TAP_TO_PLAY);
        }

        public void Touch()
        {
            // SendMessage calls HeroObject's private OnCollisionEnter, which raises
            // onBackgroundTouch with a contact whose object is the background.
            this.hero.gameObject.SendMessage("OnCollisionEnter", new Collision(this.background));
        }

        public void Leave()
        {
            this.hero.gameObject.SendMessage("OnCollisionExit", new Collision(this.background));
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Step(Scene.Frame);
        }

        public void Dispose()
        {
            foreach (GameObject root in this.roots)
                Object.Destroy(root);
        }
        #endregion Methods
    }
}

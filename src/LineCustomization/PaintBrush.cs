/*
 * Paint-brush head that draws trails while the hero moves over the background. It holds a fixed
 * set of TrailRenderers. One is attached to trailsParent while touching the background, and it is
 * detached to the scene root on leaving, stopping or death so the drawn stroke stays. Trails are
 * taken back once they are enabled but no longer visible. The class also drives the brush
 * Animator, particles and AnimContainers, and eases rotateTrans toward its parent's rotation.
 */
using System.Collections.Generic;
using Levels.Level_TheLine;
using UnityEngine;

namespace LineCustomization
{
    public class PaintBrush : CustomizedHead
    {
        #region Members
        /// <summary>
        /// Written to the Animator's "State" integer as its int value.
        /// </summary>
        public enum AnimState
        {
            None,
            Walk,
            Death,
            JumpTrick,
            LENGTH
        }

        private const string brushStateName = "State";

        public Animator brushAnim;

        public AnimContainer myAnim;

        public AnimContainer myDeadAnim;

        public ParticlesController particlesController;

        public Transform trailsParent;

        public TrailRenderer[] trails;

        private Transform[] trailsTrans;

        /// <summary>
        /// Unscaled time after which enabled but invisible trails are recycled. It is set 0.5s
        /// after a trail is enabled.
        /// </summary>
        private float timeToClear;

        /// <summary>
        /// Ping-pongs between 0 and 1 to swing the active trail's time between trailTimeFrom and
        /// trailTimeTo.
        /// </summary>
        private float trailTimeFactore;
        public float trailTimeFrom = 0.4f;
        public float trailTimeTo = 0.7f;
        public float trailTimeSpeed = 1f;
        private int trailTimeFactoreSign = 1;

        public Transform rotateTrans;
        private Quaternion targetRot;
        private Quaternion prevRot;
        private Quaternion localRot;
        private Vector3 targetRotVec;
        public float rotateSpeed = 10f;


        /// <summary>
        /// Holds trails that are drawing or detached, and frees them only in ClearTrail.
        /// </summary>
        private List<Transform> usedTrails = new List<Transform>();

        /// <summary>
        /// Index of the trail drawing now, or −1 if none.
        /// </summary>
        private int currentTrail = -1;

        private bool isBackgroundTouched;

        private bool isStarted;
        #endregion Members

        #region Methods

        #region Check
        /// <summary>
        /// Does nothing if a trail is already drawing. It takes the first trail not in usedTrails,
        /// so when all are in use no new stroke starts.
        /// </summary>
        private void EnableTrail()
        {
            if (currentTrail != -1)
                return;

            for (var i = 0; i < this.trails.Length; i++)
            {
                if (!this.usedTrails.Contains(this.trailsTrans[i]))
                {
                    this.trailTimeFactore = 0;
                    this.currentTrail = i;
                    this.usedTrails.Add(this.trailsTrans[i]);
                    this.trailsTrans[i].parent = this.trailsParent;
                    this.trailsTrans[i].localPosition = Vector3.zero;
                    this.trails[i].Clear();
                    this.trails[i].enabled = true;
                    this.trails[i].Clear();
                    this.timeToClear = Time.unscaledTime + 0.5f;
                    return;
                }
            }
        }

        private void DisableTrail()
        {
            if (this.currentTrail == -1)
                return;

            // Detaching to the scene root leaves the drawn trail in place. It stays in usedTrails
            // until ClearTrail.
            this.trailsTrans[this.currentTrail].parent = null;
            this.currentTrail = -1;
        }

        /// <summary>
        /// Out-of-range indexes are ignored. Otherwise the trail is disabled, reattached to
        /// trailsParent and freed for reuse.
        /// </summary>
        private void ClearTrail(int index)
        {
            if (this.trailsTrans == null || this.trailsTrans.Length <= index || this.trailsTrans[index] == null)
                return;

            this.trails[index].enabled = false;
            if (index == this.currentTrail)
                this.currentTrail = -1;
            this.trailsTrans[index].parent = this.trailsParent;
            if (this.usedTrails.Contains(this.trailsTrans[index]))
                this.usedTrails.Remove(this.trailsTrans[index]);
        }

        /// <summary>
        /// Frees every trail and resets the flags so the next background leave is handled.
        /// </summary>
        private void ClearTrails()
        {
            for (var i = 0; i < this.trails.Length; i++)
            {
                this.ClearTrail(i);
            }
            this.isStarted = false;
            this.isBackgroundTouched = true;
            this.currentTrail = -1;
        }
        #endregion Check

        #region Logic
        /// <summary>
        /// trailsTrans must be filled before ClearTrails, because ClearTrail reads it.
        /// </summary>
        private void Awake()
        {
            this.localRot = this.rotateTrans.localRotation;
            this.trailsTrans = new Transform[this.trails.Length];
            for (int i = 0; i<this.trails.Length; i++) 
            {
                this.trailsTrans[i] = this.trails[i].transform;
            }
            this.ClearTrails();
        }

        public override void Init()
        {
            this.isStarted = false;
            this.isBackgroundTouched = true;
            // This sets rotateTrans to identity, not to the localRot captured in Awake.
            rotateTrans.localRotation = Quaternion.identity;
            if (this.particlesController)
                this.particlesController.StopParticles(true);

            if (this.brushAnim)
                this.brushAnim.SetInteger(brushStateName, (int)PaintBrush.AnimState.None);

            if (this.myAnim)
                this.myAnim.StopAnim(true);

            if (this.myDeadAnim)
                this.myDeadAnim.StopAnim(true);

            base.Init();
        }

        public override void HeroStarted()
        {
            // ClearTrails frees every trail before one is taken. The flags are set afterwards
            // because ClearTrails resets isStarted.
            this.ClearTrails();
            this.EnableTrail();
            this.isStarted = true;
            this.isBackgroundTouched = true;
            this.prevRot = this.rotateTrans.rotation;

            if (this.particlesController)
                this.particlesController.PlayParticles();

            if (this.brushAnim)
                this.brushAnim.SetInteger(brushStateName, (int)PaintBrush.AnimState.Walk);

            if (this.myAnim)
                this.myAnim.StartAnim();

            base.HeroStarted();
        }

        public override void HeroStopped(bool clear)
        {
            this.DisableTrail();
            base.HeroStopped(clear);
        }

        /// <summary>
        /// The dead animation plays only if the brush was still on the background.
        /// </summary>
        protected override void Died()
        {
            this.isStarted = false;
            this.DisableTrail();

            if (this.particlesController)
                this.particlesController.StopParticles(false);

            if (this.brushAnim)
                this.brushAnim.SetInteger(brushStateName, (int)PaintBrush.AnimState.Death);

            if (this.myAnim)
                this.myAnim.StopAnim(false);

            if (this.myDeadAnim && this.isBackgroundTouched)
                this.myDeadAnim.StartAnim();

            base.Died();
        }

        /// <summary>
        /// While started, this restores the world rotation from the last Update so the brush does
        /// not jump when its parent turns. Update then eases it to the new heading.
        /// </summary>
        protected override void ChangedDirection(GameCharacter.DIRECTION dir)
        {
            if(this.isStarted)
                this.rotateTrans.rotation = this.prevRot;
            base.ChangedDirection(dir);
        }

        /// <summary>
        /// Only the first leave after a touch stops particles and detaches the trail, but
        /// OnBackgroundLeaved still fires every time.
        /// </summary>
        protected override void BackgroundLeaved(GameObject go)
        {
            if (this.isBackgroundTouched)
            {
                this.isBackgroundTouched = false;
                if (this.particlesController)
                    this.particlesController.StopParticles(false);
                this.DisableTrail();
            }
            base.BackgroundLeaved(go);
        }

        protected override void BackgroundTouched(Collision col)
        {
            if (!this.isBackgroundTouched)
            {
                this.isBackgroundTouched = true;
                if (this.particlesController)
                    this.particlesController.PlayParticles();

                this.EnableTrail();
            }
            base.BackgroundTouched(col);
        }
        #endregion Logic

        public override void Clear()
        {
            this.isStarted = false;
            this.rotateTrans.localRotation = Quaternion.identity;
            this.ClearTrails();

            if (this.particlesController)
                this.particlesController.StopParticles(true);

            if (this.brushAnim)
                this.brushAnim.SetInteger(brushStateName, (int)PaintBrush.AnimState.None);

            if (this.myAnim)
                this.myAnim.StopAnim(true);

            if (this.myDeadAnim)
                this.myDeadAnim.StopAnim(true);

            base.Clear();
        }

        /// <summary>
        /// With trailTimeSpeed 1, the factor climbs from 0 to 1 in about a second, so the trail
        /// time goes from 0.4 to 0.7 and back. Lerp clamps any small overshoot.
        /// </summary>
        protected override void Update()
        {
            if (this.currentTrail != -1)
            {
                if (this.trailTimeSpeed > 0f)
                {
                    if (this.trailTimeFactore >= 1f)
                        this.trailTimeFactoreSign = -1;

                    if (this.trailTimeFactore <= 0f)
                        this.trailTimeFactoreSign = 1;

                    this.trailTimeFactore += Time.smoothDeltaTime * this.trailTimeSpeed * this.trailTimeFactoreSign;
                    this.trails[this.currentTrail].time = Mathf.Lerp(this.trailTimeFrom, this.trailTimeTo, this.trailTimeFactore);
                }
            }

            // Once the delay has passed, each enabled trail that is off screen is recycled,
            // including the one drawing.
            if (this.timeToClear < Time.unscaledTime)
            {
                for (var i = 0; i < this.trails.Length; i++)
                {
                    if (this.trails[i].enabled && !this.trails[i].isVisible)
                        this.ClearTrail(i);
                }
            }

            if (this.isStarted)
            {
                // Moves rotateSpeed × deltaTime of the way to parent × localRot each frame. At 10
                // and 60 fps, that is about 17% of the remaining gap per frame.
                this.targetRot = Quaternion.Lerp(this.rotateTrans.rotation, this.rotateTrans.parent.rotation * this.localRot, this.rotateSpeed * Time.deltaTime);
                rotateTrans.rotation = this.targetRot;
                this.prevRot = this.rotateTrans.rotation;
            }

            base.Update();
        }
        #endregion Methods
    }
}

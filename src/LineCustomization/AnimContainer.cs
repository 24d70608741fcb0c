using UnityEngine;

namespace LineCustomization
{
    /// <summary>
    /// Plays an animation through its Animator's "state": 1 runs it, 0 ends it, and an immediate
    /// stop goes straight back to "idle".
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class AnimContainer : MonoBehaviour
    {
        #region Members
        private const string stateName = "state";

        private Animator animator;
        #endregion Members

        #region Methods
        private void Awake()
        {
            this.animator = this.GetComponent<Animator>();
        }

        public void StartAnim()
        {
            this.animator.SetInteger(stateName, 1);
        }

        public void StopAnim(bool immediate)
        {
            this.animator.SetInteger(stateName, 0);
            if (immediate)
                this.animator.CrossFade("idle", 0f);
        }
        #endregion Methods
    }
}

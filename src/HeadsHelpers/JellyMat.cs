/*
 * Keeps endMat's colour equal to refMat's colour scaled by a per-level brightness, with alpha
 * fixed at endAlpha. The brightness is read for the focused level on Awake and again on each
 * level-change fade event. Update writes endMat only when refMat's colour or the brightness
 * differs from the values it last applied.
 */
using UnityEngine;
using Levels;
using System.Collections.Generic;

namespace HeadsHelpers
{
    public class JellyMat : MonoBehaviour
    {
        #region Members
        public Material refMat;
        public Material endMat;
        public float endAlpha;

        /// <summary>
        /// The first entry whose level matches is used. If the level is null or no entry matches,
        /// brightness stays 1.
        /// </summary>
        public List<BrightnessParam> brightnessParams = new List<BrightnessParam>();
        private Color lastColor;
        private float lastBrightness;
        private Color tmpColor;

        private float brightness = 1f;
        #endregion Members

        #region Methods
        private void Awake()
        {
            // Applying the current level before subscribing gives endMat the right brightness
            // before the first fade event arrives.
            this.LevelChangedFadeCompleted(LevelsButtonsController.Instance.CurrentFocusedLevel);
            LevelsButtonsController.Instance.OnLevelChangedFadeCompletedEvent += this.LevelChangedFadeCompleted;
        }

        private void OnDestroy()
        {
            if (LevelsButtonsController.Instance != null)
                LevelsButtonsController.Instance.OnLevelChangedFadeCompletedEvent -= this.LevelChangedFadeCompleted;
        }

        private void LevelChangedFadeCompleted(LevelBase level)
        {
            this.brightness = 1f;
            if (level == null)
                return;

            foreach (BrightnessParam param in this.brightnessParams)
            {
                if (param.level == level.LevelInAppName)
                {
                    this.brightness = param.brightness;
                    break;
                }
            }
        }

        private void Update()
        {
            // endMat updates when refMat's colour or the brightness changes. For example,
            // (0.8, 0.6, 0.4) at brightness 0.5 with endAlpha 0.3 becomes (0.4, 0.3, 0.2, 0.3).
            if (this.lastColor != this.refMat.color || this.lastBrightness != this.brightness)
            {
                // lastColor keeps the unscaled refMat colour, so the next comparison is against
                // the source colour and not the scaled one.
                this.tmpColor = this.lastColor = this.refMat.color;
                this.lastBrightness = this.brightness;
                // Multiplying a Color also scales alpha, which is why alpha is set separately on
                // the next line.
                this.tmpColor *= this.brightness;
                this.tmpColor.a = this.endAlpha;
                this.endMat.color = this.tmpColor;
            }
        }
        #endregion Methods

        [System.Serializable]
        public struct BrightnessParam
        {
            public LevelInAppName level;
            public float brightness;
        }
    }
}

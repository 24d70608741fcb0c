/*
 * Keeps a colour and writes each new value into every material it holds; before the first set,
 * Color reads as the default Color (0, 0, 0, 0).
 */
using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// Gives its materials one colour.
    /// </summary>
    public class ColorComponent : MonoBehaviour
    {
        #region Members
        public Material[] materials;
        private Color color;
        #endregion Members

        #region Getters
        public Color Color
        {
            get { return this.color; }
            set
            {
                this.color = value;
                foreach (Material material in this.materials)
                    material.color = value;
            }
        }
        #endregion Getters
    }
}

using UnityEngine;

namespace LineCustomization
{
    /// <summary>
    /// Plays and stops a group of particle systems together.
    /// </summary>
    public class ParticlesController : MonoBehaviour
    {
        #region Members
        public ParticleSystem[] particles;
        #endregion Members

        #region Methods
        public void PlayParticles()
        {
            foreach (ParticleSystem system in this.particles)
                system.Play();
        }

        /// <summary>
        /// Stops emitting; with clear, the particles already out go too.
        /// </summary>
        public void StopParticles(bool clear)
        {
            foreach (ParticleSystem system in this.particles)
            {
                system.Stop();
                if (clear)
                    system.Clear();
            }
        }
        #endregion Methods
    }
}

/*
 * Drives an Animator's integer "state" and thins an air particle emitter over time.
 * StartAnimations sets state 1 and restores the full particle cap. StopAnimations sets state 0 and
 * calls PlayRise, which records the time and cross-fades to "idle". From that time on, Update
 * lowers the particle cap linearly.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	[RequireComponent (typeof(Animator))]
	public class BaloonHead : MonoBehaviour
	{	
		public ParticleSystem airParticles;
		public int airMaxParticles = 100;
		public int airMinParticles = 5;
		public float airTimeDuration = 1f, growDuration = 0.5f, killDuration = 0.25f;
		
		private Animator animator;
		private float lastTimeRise;
		
		private void Awake()
		{
			this.animator = GetComponent<Animator>();
		}
		
		public void StartAnimations()
		{
			if (animator!=null)
			{
				this.animator.SetInteger("state", 1);
			}
			if(airParticles!=null)
			{
				airParticles.maxParticles = airMaxParticles;
			}
		}
		
		public void StopAnimations()
		{
			if (animator!=null)
				this.animator.SetInteger("state", 0);
			
			this.PlayRise();			
		}
		
		public void PlayRise()
		{
			lastTimeRise = Time.time;
			if (animator!=null)
				this.animator.CrossFade ("idle", growDuration);
		}
		
		public void PlayKill()
		{
			if (animator!=null)
				this.animator.CrossFade ("kill", killDuration);
		}
		
		public void Update()
		{
			// The cap falls linearly from airMaxParticles to zero over airTimeDuration seconds
			// since lastTimeRise. For example, with 100 and 1s, 0.25s later gives 75, and after 1s
			// it is clamped up to airMinParticles (5).
			int curParticles = (int) (airMaxParticles*((airTimeDuration - (Time.time - lastTimeRise))/airTimeDuration));			
			if(curParticles<airMinParticles)
				curParticles = airMinParticles;
			
			if(airParticles!= null)
				airParticles.maxParticles = curParticles;
		}
	}
}

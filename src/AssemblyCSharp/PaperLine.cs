/*
 * Reveals the child PaperPiece objects as a target moves past them. StartLine must be called and a
 * target set. Each frame, every piece whose z is below the target's is shown, then scaled and
 * rotated by its distance from the target. The other pieces are hidden.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	[ExecuteInEditMode]
	public class PaperLine : MonoBehaviour
	{
		public Transform target;
		
		private PaperPiece[] pieces;
		private bool _started;
		
		public void StartLine()
		{
			this._started =  true;
		}
		
		public void StopLine()
		{
			this._started =  false;

		}

		public void ClearLine ()
		{
			StopLine();
			target = null;
			
			for(int i=0;i<pieces.Length;i++)
			{
				pieces[i].renderer.enabled = false;
			}
		}

		public void Start ()
		{
			pieces= GetComponentsInChildren<PaperPiece>();
		}
		
		private void Update()
		{
			if(this._started && target!=null)
			{
				for(int i=0;i<this.pieces.Length;i++)
				{
					PaperPiece p = this.pieces[i];
					
					if(this.target.position.z > p.transform.position.z)
					{
						p.renderer.enabled = true;
						// Half the distance, clamped to 0..1, drives both scale and rotation: at
						// distance 1 the piece has scale 0.5 and is halfway from startQuaternion
						// to endQuaternion, and at 2 or more it is fully grown.
						float value = Vector3.Distance (target.position, p.transform.position)/2f;
						
						value = value<0f? 0f : value>1f ? 1f : value;
						
						p.transform.localScale = new Vector3(value, value, value);
						p.transform.localRotation = Quaternion.Lerp (p.startQuaternion, p.endQuaternion, value);
					}
					else
					{
						p.renderer.enabled = false;
					}
				}
			}
		}
	}
}

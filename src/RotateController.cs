/*
 * Spins the object every frame at RotVec degrees per second, around the axes of the chosen space.
 */
using UnityEngine;

public class RotateController : MonoBehaviour {
	public Vector3 RotVec;
	public Space space = Space.Self;
	
	private void Update() {
		transform.Rotate (RotVec * Time.deltaTime, this.space);
	}
}

/*
 * Makes an object trail its parent's rotation. Each LateUpdate it lerps from its own last world
 * rotation toward the parent's by smoothDeltaTime × rotateSpeed, then records the remaining yaw
 * gap. The gap is exposed through DiffAngle.
 */
using UnityEngine;

namespace LineCustomization
{
	public class DirectRotateHead : MonoBehaviour
	{
		#region Members
		private Transform parentRotate;
		private Quaternion lastRotation;
		public float rotateSpeed = 10f;

		private float diffAngle;
		#endregion Members

		#region Getters
		public float DiffAngle
		{
			get
			{
				return this.diffAngle;
			}
		}
		#endregion Getters

		#region Methods
		private void Awake()
		{
			this.parentRotate = this.transform.parent;
		}

		private void LateUpdate()
		{
			this.transform.rotation = Quaternion.Lerp(this.lastRotation, this.parentRotate.rotation, Time.smoothDeltaTime * this.rotateSpeed);
			this.lastRotation = this.transform.rotation;
			this.diffAngle = this.CalculateDiffAngle(this.transform.rotation, this.parentRotate.rotation);
		}

		/// <summary>
		/// Yaw of each forward vector on the XZ plane, in degrees. DeltaAngle returns the signed
		/// shortest gap, for example −10° to 10° gives 20.
		/// </summary>
		private float CalculateDiffAngle(Quaternion before, Quaternion after)
		{
			float before_angle = Mathf.Atan2((before * Vector3.forward).x, (before * Vector3.forward).z) * Mathf.Rad2Deg;
			float after_angle = Mathf.Atan2((after * Vector3.forward).x, (after * Vector3.forward).z) * Mathf.Rad2Deg;
			return Mathf.DeltaAngle(before_angle, after_angle);
		}
		#endregion Methods
	}
}

/*
 * Turns the object about world up each frame at a yaw rate in degrees per second read from the
 * Animator. The rate is either RealRotation directly or Rotation scaled by NoCurvesRotationSpeed.
 * Start destroys the object if no Animator is present.
 */
using UnityEngine;

namespace AIHelpers
{
	public class NoAnimationRotater : CachedMonoBehaviour
	{
		// private:
		private static int RealRotation = Animator.StringToHash("RealRotation");
		private static int Rotation     = Animator.StringToHash("Rotation"); 
		
		private Animator animator;
		
		//public settings:
		public bool  HasCurves           = true;
		public float NoCurvesRotationSpeed = 50f;
		
		public void Start() {
			animator = GetComponent<Animator>();
			if ( animator == null ) {
				Debug.LogError("WTF, no animation mover still needs animator");
				Destroy(CachedGameObject);
			}
		}

		public void Update () {
			float rot;
			if ( HasCurves ) { // nice and smart
				rot = animator.GetFloat(RealRotation);
			}
			else { // the data form palyer walker should be fixed with this mod ...
				// Example: a Rotation of 0.5 with the default speed of 50 turns the object 25
				// degrees per second.
				rot = animator.GetFloat(Rotation)*NoCurvesRotationSpeed;
			}

			if ( Mathf.Abs(rot) >= 0.001 ) {
				// Multiplying on the left applies the turn in world space, so the yaw is about
				// world up even when the object is tilted.
				CachedTransform.rotation = Quaternion.AngleAxis(rot*Time.deltaTime, Vector3.up)*CachedTransform.rotation;
			}
		}
	}
}

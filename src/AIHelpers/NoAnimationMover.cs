/*
 * Moves a character forward through its CharacterController at the speed given by the Animator's
 * RealSpeed parameter. Start destroys the object if either component is missing.
 */
using UnityEngine;

namespace AIHelpers
{
	public class NoAnimationMover : CachedMonoBehaviour
	{
		
		private static int RealSpeed = Animator.StringToHash("RealSpeed");
		
		private Animator animator;
		private CharacterController characterController;
		
		public void Start() {
			animator = GetComponent<Animator>();
			if ( animator == null ) {
				Debug.LogError(name + " says: \"WTF, no animation mover still needs animator\"");
				Destroy(CachedGameObject);
			}
			
			characterController = GetComponent<CharacterController>();
			if ( characterController == null ) {
				Debug.LogError(name + " disappeares, because he can not survive without Character Controller");
				Destroy(CachedGameObject);
			}
		}
		
		public void Update () {
			float speed = animator.GetFloat(RealSpeed);
			// Speeds below 0.001, negative ones included, give no movement, and a disabled
			// controller also halts it.
			if ( speed >= 0.001 && characterController != null && characterController.enabled ) {
				Vector3 move = CachedTransform.forward;
				// Flattening keeps a tilted model from steering up or down, and SimpleMove applies
				// gravity itself.
				move.y = 0;
				move = move.normalized * speed; characterController.SimpleMove(move);
			}
		}
	}
}

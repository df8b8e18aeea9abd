/*
 * Plays the attached particle system at a set position and scale, then destroys its object after
 * EmitTime seconds. The spawner must set UseSystem and the other fields before Start runs.
 */
using UnityEngine;

namespace AIHelpers
{
	public class SelfControlledParticles : MonoBehaviour {
		
		[System.NonSerialized, HideInInspector] public bool    UseSystem = false;
		
		[System.NonSerialized, HideInInspector] public float   EmitTime = 2f;
		[System.NonSerialized, HideInInspector] public float   ScaleFactor = 1f;
		
		[System.NonSerialized, HideInInspector] public Vector3 Position = Vector3.zero;
		
		//privates:
		private float disposeTime;
		private ParticleSystem partSyst;
		
		
		public void Start() {
			// Disabling also stops Update, so an instance left unused is never destroyed by this
			// component.
			if ( ! UseSystem ) { enabled = false; return; }
			
			partSyst = GetComponent<ParticleSystem>();
			if ( partSyst == null ) {  Debug.LogError(name + ": \"What a particle controller without particle system?\"");
				Destroy(gameObject); return;
			}
			
			// The deadline is fixed once here, and Update compares Time.time against it every
			// frame.
			disposeTime = Time.time + EmitTime;
			transform.localScale = Vector3.one*ScaleFactor;
			transform.position = Position;
			partSyst.Play();
		}
		
		public void Update() {
			if ( Time.time > disposeTime ) {
				partSyst.Stop();
				Destroy(gameObject);
			}
		}
	}
}

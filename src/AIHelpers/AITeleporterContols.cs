/*
 * Makes a hit AI vanish and reappear behind its target. OnHit blocks re-entry and starts
 * TeleporterLogics as a coroutine on the player. The coroutine plays the out effect where the AI
 * stood, waits, deactivates the AI and registers it with MasterSpawner, then waits a random time.
 * If the target is within Distance, it moves the AI to a nav-mesh point behind the target. It then
 * plays the in effect, reactivates the AI and clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AIHelpers
{
	[System.Serializable]
	public class AITeleporterContols 
	{
		// public:
		public bool IsTeleporter;

		public ParticleSystem OutPartSyst;
		public ParticleSystem InPartSyst;

		public AudioClip OutSound;
		public AudioClip InSound;

		public float Distance = 50f;
		public float DisappearTime = 0.7f;
		public float MinTPTime = 3f;
		public float MaxTPTime = 15f;
		public float AppearTime = 1.5f;
		public float AppearDist = 7f;
		
		// private:
		[System.NonSerialized]
		private bool firstTime = true;
		[System.NonSerialized]
		private Vector3 hidePosition = Vector3.zero;
		// Set from the hit until the AI is back, so a hit during the disappear delay starts no
		// second hide.
		[System.NonSerialized]
		private bool teleporting;
		// public funcs:
		
		public void OnHit(AI ai, FPSPlayer player, int mask) { 
			// A hit while a teleport is running is ignored, because the flag is cleared only at
			// the end of TeleporterLogics.
			if ( teleporting ) return;
			teleporting = true;
			// The coroutine runs on the player's behaviour, not the AI's, because deactivating the
			// AI's GameObject would stop any coroutine it owned.
			player.StartCoroutine(TeleporterLogics(ai,player.CachedTransform,mask));
		}
		
		// Core logics - when to appear, when to go away:
		public IEnumerator TeleporterLogics(AI ai, Transform target, int mask) {
			
			// make a particle system if need be:
			hidePosition = ai.CachedTransform.position;

			// On the first run the fields hold prefab references, so they are replaced by scene
			// instances that are kept and reused on later teleports.
			if ( firstTime && OutPartSyst != null ) { 
				OutPartSyst =(ParticleSystem) GameObject.Instantiate( OutPartSyst );
			}
			
			// hide guy, dispose particle data, stop particle system and make it unfindable :
			
			if ( OutPartSyst != null ) {
				Transform outEffectTransform = OutPartSyst.transform;
				outEffectTransform.position = hidePosition;
				// Detached so the effect stays at the hide spot and is not switched off along with
				// the AI.
				outEffectTransform.parent = null;
				OutPartSyst.Play();

				if ( OutSound != null && OutPartSyst.audio != null ) {
					OutPartSyst.audio.PlayOneShot(OutSound);
				}

				yield return new WaitForSeconds(DisappearTime);
				OutPartSyst.Stop();

				// Parked under the AI so the instance moves with it and is ready for the next
				// teleport.
				outEffectTransform.parent = ai.CachedTransform;
				outEffectTransform.localPosition = Vector3.zero;
			}
			else {
				yield return new WaitForSeconds(DisappearTime);
			}
			
			MasterSpawner.S.AllTriggerableObjects.Add( ai.CachedGameObject ) ;
			ai.CachedGameObject.SetActive(false);
			
			// wait! then appear !:
			float tpTime = Random.Range(MinTPTime,MaxTPTime);
			yield return new WaitForSeconds( tpTime  );


			bool teleported = false;

			// A squared comparison needs no square root: with Distance 50 the squared gap must be
			// under 2500, otherwise the AI comes back where it vanished and is reset below.
			if ( (target.position - hidePosition).sqrMagnitude < Distance*Distance ) {
				Vector3 behindTarget = target.position - target.forward*AppearDist;
				NavMeshPath path = new NavMeshPath();
				// The path starts at the target, so the AI lands on the reachable point nearest
				// the spot AppearDist behind it.
				NavMesh.CalculatePath(target.position,behindTarget,mask,path);
				
				if (path.status != NavMeshPathStatus.PathInvalid ) {
					// The last corner is the end of the path; for a partial path it is where the
					// mesh stops short of behindTarget.
					ai.CachedTransform.position = path.corners[ path.corners.Length -1];
					Vector3 lookTarget = target.position;
					lookTarget.y = ai.CachedTransform.position.y;
					ai.CachedTransform.LookAt( lookTarget ); // try, no matter the probabilities ...

					if ( path.status == NavMeshPathStatus.PathPartial ) {
						// forget about hunting, my friend, nothing personal ...						
						ai.State = MobState.Idle;
						ai.realLastSeenPos = target.position;
					}
					
					teleported = true;
				}
			}

			if ( firstTime && InPartSyst != null ) {
				InPartSyst = (ParticleSystem) GameObject.Instantiate(InPartSyst);
			}
			if (InPartSyst != null)
			{
				Transform inEffectTransform = InPartSyst.transform;
				inEffectTransform.parent = null;
				inEffectTransform.position = ai.CachedTransform.position;
				InPartSyst.Play();
				if ( InSound != null && InPartSyst.audio != null ) {
					InPartSyst.audio.PlayOneShot(InSound);
				}
				
				yield return new WaitForSeconds(AppearTime);
				InPartSyst.Stop();

				inEffectTransform.parent = ai.CachedTransform;
				inEffectTransform.localPosition = Vector3.zero;
			} else {
				yield return new WaitForSeconds(AppearTime);
			}
			// Cleared only after both effects have had their chance to be instantiated, so later
			// runs reuse them.
			firstTime = false;
			
			MasterSpawner.S.AllTriggerableObjects.Remove( ai.CachedGameObject ) ;
			ai.CachedGameObject.SetActive(true);

			// Without a placement, the AI reappears at its hide spot and its state is cleared.
			if ( ! teleported) {
				ai.ClearAll();
			}

			if ( InPartSyst != null ) InPartSyst.Stop();
			if ( OutPartSyst != null ) OutPartSyst.Stop();
			teleporting = false;
		}
	}
}

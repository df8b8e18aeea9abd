using UnityEngine;

namespace AIHelpers
{
	[System.Serializable]
	public class AIVisionController
	{
		private Transform player;
		
		[System.NonSerialized,HideInInspector]public float MinNoConeRadius;
		[System.NonSerialized,HideInInspector]public float MaxNoConeRadius;
		
		private Transform  myTransform;
		private BetterAI     myAI;
		
		[System.NonSerialized,HideInInspector]public float visionRange = 10f;
		public float eyeHeight = 2f;
		
		public float CrouchedMult = 0.7f;
		
		//mods for shaping:
		public float NoConeAgressionLimit = 10f;
		[System.NonSerialized, HideInInspector]public float MinVisionCone = 30f, MaxVisionCone = 90f;
		public float VisionAgressionLimit = 10f;
		
		[System.NonSerialized, HideInInspector]public float AntiSnipingVisionMod = 1f;
		
		// who have I just seen?
		[System.NonSerialized, HideInInspector]public Vector3 LastSeenPosition = Vector3.zero;
		[System.NonSerialized, HideInInspector]public bool    haveJustSeenHim = false;
		[System.NonSerialized, HideInInspector]public float   lastSeenSqrDist = 0f;
		
		public LayerMask   playerSearchMask = (1 << 10) | (1 << 11);
		
		//calculated:
		public float CurVisionCone
		{
			get {
				// Cone grows with aggression and is capped at the limit. With Min 30, Max 90,
				// limit 10 and aggression 5 it is 60 degrees.
				return MinVisionCone + (MaxVisionCone - MinVisionCone) * Mathf.Clamp01( myAI.Agression / VisionAgressionLimit );
			}
		}
		public float CurNoConeRadius {
			get {
				return MinNoConeRadius + (MaxNoConeRadius - MinNoConeRadius) * Mathf.Clamp01( myAI.Agression / NoConeAgressionLimit );
			}
		}

		/// <summary>
		/// Must run before any vision query; the fields it sets are used unguarded.
		/// </summary>
		public void Init(BetterAI ai)
		{
			player = FPSPlayer.Instance.transform;
			myTransform = ai.CachedTransform;
			myAI = ai;
		}
		
		// vision question (is enough for all stuff we have right now)
		public bool CanSeePlayerTarget() {
			haveJustSeenHim = false; // not any more ...
			
			// Effective range is a product of multipliers, e.g. 10 × 1 × 0.7 when crouched gives
			// 7.
			float curVisionRange = visionRange*AntiSnipingVisionMod;
			
			if (   ! haveJustSeenHim  ) {
				// slow down player first
				
				if (GameClient.HasPlayer) {
					curVisionRange *= GameClient.player.PlayerData.InvisibleMult;
				}

				if (FPSPlayer.Instance.FPSWalkerComponent.crouched) curVisionRange *= CrouchedMult;
				// sad, but I have to make it a mult. Not bonuses and OOP:(
			}
			
			bool clicked = myAI.Clicker.CheckClick();

			Vector3 toPlayer = player.position - myTransform.position;
			// Only horizontal distance counts; height difference is ignored.
			toPlayer.y = 0;
			// 1-st step vision range distance computation:
			float sqrDist = toPlayer.sqrMagnitude;
			if ( sqrDist > curVisionRange*curVisionRange ) return false; // too far :( 
			toPlayer.Normalize();
			

			// 2-nd vision cone computation:
			float noConeRadius = CurNoConeRadius;
			// Inside the no-cone radius, or after a click, the facing direction does not matter.
			if (    ! clicked && sqrDist >  noConeRadius*noConeRadius ) {
				if ( myAI.Clicker.IsClicker ) {
					return false; // VanishClickers ignore vision cones
				}

				float myCone = CurVisionCone;
				
				// The angle is measured from forward, so the cone is twice as wide. 60 degrees
				// gives 0.5, and 90 gives 0, the whole front half.
				float minConeDot   = Mathf.Cos(myCone*Mathf.Deg2Rad);
					
				if ( Vector3.Dot(myTransform.forward, toPlayer) < minConeDot ) {
					return false; // You are way out of my cone :(
				}
			}
			
			// line of sight raycasting:
			RaycastHit hit;
			// The line must reach the player's own transform; any other collider on the mask
			// layers blocks sight.
			if ( Physics.Linecast(myTransform.position + myTransform.up*(1 + eyeHeight), player.position,out hit,playerSearchMask) &&
				hit.transform == player  ) {
				LastSeenPosition = player.position;
				haveJustSeenHim = true;
				lastSeenSqrDist = sqrDist;
				return true;
			} // is there anything between me and the player

			return false;
		}
		
		// state event:
		public void OnAttackingState() {
			myAI.Blind.OnSeenTarget(myTransform.position, LastSeenPosition);
		}

	}
}

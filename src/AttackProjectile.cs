using UnityEngine;
using System;

public class AttackProjectile : CachedMonoBehaviour {

	// sometimes the attack projectile
	// stays and do not want to remove itself. 
	// its a legacy, and just should be changed
	// when we'll have time (do we?)
	 
	public LayerMask CaresAboutLayers = (1 << 10) | (1 << 11) | (1 << 13);
	
	//user data
	public float LifeTime = 20f;
	
	// do you know how to make a bullet from a high structure?
	public float GravityAcceleration = 9.8f;
	
	public float XSpeed = 20f;
	
	[System.NonSerialized,HideInInspector]public Vector3 Direction = Vector3.zero;
	
	[System.NonSerialized,HideInInspector]public Quaternion Inaccuracy = Quaternion.identity;
	
	[System.NonSerialized,HideInInspector]public Action<Collider, GameObject> Callback; /* when we'll hit anyone */
	
	[System.NonSerialized,HideInInspector]public GameObject Source;//don't hit a player who is the source
	
	
	//time to dispose
	private float deathTime;
	
	//initial data
	private float ySpeed;
	
	private float startTime;
	
	private Vector3 origPosition = Vector3.zero;
	
	public void Start() {
		deathTime = Time.time + LifeTime;
		startTime = Time.time;
		
		origPosition = CachedTransform.position;
		
		//math magic:
		float directionY = Direction.y;
		Direction.y = 0;
		
		float xzSqrLength = Direction.sqrMagnitude;
		
		float xzLength = Mathf.Sqrt(xzSqrLength);
		
		// Straight above or below, or with no direction, there is no horizontal speed to scale:
		// the projectile goes straight up or down at XSpeed.
		if ( xzLength == 0f ) {
			ySpeed = directionY < 0f ? -XSpeed : XSpeed;
			return;
		}
		
		Direction = Direction*XSpeed/ xzLength;
		
		Direction.y = XSpeed*directionY/xzLength + GravityAcceleration*xzLength/(XSpeed*2);
		
		// Rotates the whole velocity, so the arc no longer passes exactly through the target.
		Direction = Inaccuracy*Direction;
		
		ySpeed = Direction.y;
		
		// From here on Direction holds only the horizontal velocity.
		Direction.y = 0;
		
	}
	
	public void Update() {
		float t = Time.time - startTime;
		
		if ( deathTime > Time.time ) {
			// Position is computed from elapsed time, not integrated, so frame rate does not
			// change the path.
			CachedTransform.position = origPosition + Direction*t + Vector3.up*(ySpeed*t - GravityAcceleration*t*t/2);
		} else {
			GameObject.Destroy( CachedGameObject);
		}
	}
	
	public void OnTriggerEnter(Collider col) {
		GameObject hitObject = col.gameObject;
		if ( hitObject == Source )  return;
		
		// Only colliders on the masked layers trigger the callback and the projectile's death.
		if ( (CaresAboutLayers.value & (1 << hitObject.layer ) ) > 0 ) {
			if ( Callback != null ) { 
				Callback(col, CachedGameObject);
			}
			
			// and quickly die!
			deathTime = Time.time - 10;
			collider.enabled = false;
		}
	}
}

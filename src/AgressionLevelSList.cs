/*
 * Keeps a running aggression total from heard sounds that expire one by one. HearSound scores a
 * sound by distance, adds it to the total, and files it in a list sorted by expiry time. Reading
 * agressionLevel, at most once per AgrRefreshPeriod, subtracts and removes expired entries from
 * the front of that list.
 */
using UnityEngine;

public class AgressionLevelSList {
	
	
	/// <summary>
	/// The sign of the difference orders keys ascending, so the soonest expiry sits at index 0.
	/// </summary>
	private static System.Func<float,float, float> compareExpiryTimes = (left,right)=>{ return (left - right); };
	
	
	
	public AgressionLevelSList(Transform myTransform, float maxMagnitude, float timeMod = 1f) {
		heardSounds = new SortedBetterList<float,float>(compareExpiryTimes);
		
		_agressionLevel = 0;
		
		this.myTransform  = myTransform;
		this.maxMagnitude = maxMagnitude;
		
		this.timeMod      = timeMod;
	}
	
	
	public float agressionLevel {
		get {
			
			if ( Time.time - lastUpdTime >= AgrRefreshPeriod) {
				lastUpdTime = Time.time;
				
				SortedBetterList<float,float>.Node node = null;
				for ( int i = 0; i < heardSounds.Count; ++i) {
					node = heardSounds[i];
					float expiryTime = node.key;
					// Because the list is sorted, the first entry that has not expired ends the
					// scan.
					if ( expiryTime < Time.time ) {
						_agressionLevel -= node.value;
						heardSounds.RemoveAt(i);
						// Stepping back rechecks the entry that shifted into slot i.
						--i;
					}
					else break;

				}
				
			}
			return _agressionLevel;
		}
	}
	
	// returns this sound aggression and saves it for a while ...
	public float HearSound(HeardSoundData data,float extraMult = 1f, bool bHearOwnSounds = false) {
		float aggression = 0;
		
		if ( ! bHearOwnSounds && data.SoundPosition == myTransform.position){
			return 0;
		}
		
		float dist = (data.SoundPosition - myTransform.position).magnitude;
		
		float hrange = data.SoundHearingRange; // hrange!
		
		// when all the suspect data changes
		float expiryTime = Time.time + data.SoundMemoryTime*timeMod;
		
		float distanceBeyondReach = dist - maxMagnitude - hrange;
		if ( distanceBeyondReach  < 0 ) {

			// Sounds within maxMagnitude score full points, and beyond it the score falls
			// quadratically toward zero at maxMagnitude plus hrange. Example: with maxMagnitude 5,
			// hrange 10 and distance 10, the ratio is 0.5, giving 0.75 of AggresionPoints times
			// extraMult.
			aggression = Mathf.Max(0,dist - maxMagnitude)/hrange;
			
			aggression = (1 - aggression*aggression)*data.AggresionPoints*extraMult;

			heardSounds.Add(expiryTime, aggression);

			_agressionLevel += aggression;
			LastHeardPosition = data.SoundPosition;
		}

		return aggression;
	}
	
	public Vector3 LastHeardPosition;
	
	public void ForgetAllSounds() {
		heardSounds.Clear();
		_agressionLevel = 0;
		
		// Moving the timestamp back two periods makes the next read pass the refresh check.
		lastUpdTime = Time.time - AgrRefreshPeriod*2;
	}
	
	
	protected SortedBetterList<float,float> heardSounds;
	
	
	protected Transform myTransform;
	
	public float maxMagnitude;
	
	public float timeMod = 1f;
	
	const float AgrRefreshPeriod = 0.07f;
	
	protected float lastUpdTime;
	
	protected float _agressionLevel;
}

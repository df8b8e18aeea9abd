/*
 * Sums aggression from remembered sounds. Reading Value adds the points of each stored sound still
 * inside its memory time, scaled by the owner's clamped MemoryMod, and drops the expired sounds.
 */
using UnityEngine;


// slow variant!
public class AggressionLevel {
	public AggressionLevel(AI owner) {
		this.owner = owner;
	}
	
	public float Value {
		get {
			float aggression = 0;
			float time = Time.time;
			
			float memoryMod = Mathf.Clamp01(owner.MemoryMod);
			
			// The loop walks backwards so that RemoveAt does not skip the element shifted into the
			// freed slot.
			for ( int i = heardSoundsList.size - 1; i >= 0; --i ) {
				HeardSoundData sound = heardSoundsList.buffer[i];
				// A MemoryMod of 0 or less makes every sound expire on the next read.
				if ( time - sound.SoundTime < sound.SoundMemoryTime*memoryMod) {
					aggression += sound.AggresionPoints;
				} else {
					// do not listen it anymore!
					heardSoundsList.RemoveAt(i);
				}
			}

			return aggression;
		}
	}
	
	public void OnHeardSound(HeardSoundData data) {
		heardSoundsList.Add(data);
		LastHeardSoundPosition = data.SoundPosition;
	}
	
	public Vector3 LastHeardSoundPosition {get; private set;}
	
	private AI owner;
	private BetterList<HeardSoundData> heardSoundsList = new BetterList<HeardSoundData>();
}

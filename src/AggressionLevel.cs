using UnityEngine;


// slow variant!
public class AggressionLevel {
	/// <summary>
	/// Sum of the points of sounds still remembered, recomputed on every read. Reading also drops
	/// expired sounds.
	/// </summary>
	public AggressionLevel(AI owner) {
		this.owner = owner;
	}
	
	public float Value {
		get {
			float val = 0;
			float time = Time.time;
			
			// MemoryMod shortens memory: a 10 s sound with mod 0.5 lasts 5 s, and with 0 it
			// expires on the next read.
			float indf = Mathf.Clamp01(owner.MemoryMod);
			
			// Iterates backwards so RemoveAt does not skip entries.
			for ( int i = heardSoundsList.size - 1; i >= 0; --i ) {
				HeardSoundData h = heardSoundsList.buffer[i];
				if ( time - h.SoundTime < h.SoundMemoryTime*indf) {
					val += h.AggresionPoints;
				} else {
					// do not listen it anymore!
					heardSoundsList.RemoveAt(i);
				}
			}

			return val;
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

/*
 * Each physics step, this finds the squared distance from the player to the nearest crippling
 * anomaly and the nearest random anomaly, keeps the smaller one, and turns it into a distance from
 * the edge of the player's collision radius. It uses that distance to pick one of three audio
 * clips. The AudioSource fetched in Awake only changes clip when the choice differs.
 */
using UnityEngine;

public class AnomalyDetector : CachedMonoBehaviour {

    public AudioClip NoAnomaliesClip;
    public AudioClip FarAnomalyClip;
    public AudioClip NearbyAnomalyClip;
    
    public Color NoAnomaliesColor = Color.green;
    public Color FarAnomalyColor = Color.yellow;
    public Color NearbyAnomalyColor = Color.red;
    
    public float NearbyAnomalyMaxDistance = 5;
    public float FarAnomalyMaxDistance = 20;

    private AudioSource audioSource;

    /// <summary>
    /// A value of -1 means the radius has not been read yet. It is filled in on the first
    /// FixedUpdate.
    /// </summary>
    private float PlayerCollisionRadius = -1;

    void Awake() {
        this.audioSource = this.GetComponent<AudioSource>();
    }

    void FixedUpdate() {
        if (GameClient.player.PlayerData.DisableDetector) {
            return;
        }

        // Check for cripple anomalies
        CripplingAnomaly dummyAnomaly = null;

        float distance = CripplingAnomaly.GetNearestAnomalySqrDistance(FPSPlayer.Instance.CachedTransform.position,
                                                                        this.NearbyAnomalyMaxDistance, true, out dummyAnomaly, true);

        // Check for random anomalies too
        Anomalies.RandomAnomaly dummyRandomAnomaly = null;
        float randomAnomalyDistance = Anomalies.RandomAnomaly.GetNearestAnomalySqrDistance(FPSPlayer.Instance.CachedTransform.position,
                                                                                            this.NearbyAnomalyMaxDistance, true, out dummyRandomAnomaly);

        // Comparing squared values picks the same nearer anomaly as comparing plain distances,
        // since squaring keeps the order of non-negative numbers.
        if (distance > randomAnomalyDistance) {
            // Use the closest distance
            distance = randomAnomalyDistance;
        }
        // The queries give squared distances; the bands below are plain distances.
        distance = Mathf.Sqrt(distance);

        if (this.PlayerCollisionRadius < 0) {
            this.PlayerCollisionRadius = FPSPlayer.Instance.Collision.radius;
        }

        // Subtract out player collision radius
        distance -= this.PlayerCollisionRadius;

        // A player overlapping an anomaly counts as distance zero.
        if (distance < 0) {
            distance = 0;
        }

        AudioClip setClip = null;
        // With the defaults, a distance of 3 picks the nearby clip, 12 picks the far clip and 25
        // picks the no-anomalies clip. Both bounds, 5 and 20, are inclusive.
        if (distance <= this.NearbyAnomalyMaxDistance) {
            setClip = this.NearbyAnomalyClip;
        }
        else if (distance <= this.FarAnomalyMaxDistance) {
            setClip = this.FarAnomalyClip;
        }
        else {
            setClip = this.NoAnomaliesClip;
        }

        // Leaving a clip unassigned silences the detector for that band.
        if (setClip == null) {
            this.audioSource.Stop();
            this.audioSource.clip = null;
        }
        else if (setClip != this.audioSource.clip) {
            this.audioSource.clip = setClip;
            this.audioSource.Play();
        }
    }
}

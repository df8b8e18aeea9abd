using Anomalies;
using UnityEngine;
using Xunit;

public class AnomalyDetectorTests : EngineTest
{
	[Fact]
	public void DetectorPicksItsClipByTheNearestAnomalyAndIsSilentWhileDisabled()
	{
		FPSPlayer player = Spawn<FPSPlayer>("player", Vector3.zero);
		player.Collision = player.gameObject.AddComponent<CharacterController>();
		GameClient.player = new Player();
		Spawn<CripplingAnomaly>("crippling", new Vector3(0f, 0f, 30f));
		Spawn<RandomAnomaly>("random", new Vector3(20f, 0f, 8f));
		AudioSource audio = Spawn<AudioSource>("detector", Vector3.zero);
		AnomalyDetector detector = audio.gameObject.AddComponent<AnomalyDetector>();
		detector.NoAnomaliesClip = new AudioClip();
		detector.FarAnomalyClip = new AudioClip();
		detector.NearbyAnomalyClip = new AudioClip();
		GameClient.player.PlayerData.DisableDetector = true;
		Engine.Frame();
		Assert.False(audio.isPlaying);

		GameClient.player.PlayerData.DisableDetector = false;
		Engine.Frame();
		Assert.Same(detector.NoAnomaliesClip, audio.clip);
		Assert.True(audio.isPlaying);
		// Walking towards the crippling anomaly: 20 from the random one, less the player's radius.
		player.transform.position = new Vector3(0f, 0f, 8f);
		Engine.Frame();
		Assert.Same(detector.FarAnomalyClip, audio.clip);
		player.transform.position = new Vector3(0f, 0f, 27f);
		Engine.Frame();
		Assert.Same(detector.NearbyAnomalyClip, audio.clip);
		Assert.True(audio.isPlaying);
	}
}

using Anomalies;
using UnityEngine;
using Xunit;

public class AnomalyDetectorTests : EngineTest
{
	[Fact]
	public void DetectorPicksItsClipByTheNearestAnomalyButNotWhileDisabled()
	{
		// The detector that the player carries from the start.
		HUDTests.StartGame(GameModes.SURVIVAL);
		FPSPlayer player = FPSPlayer.Instance;
		AnomalyDetector detector = Object.FindObjectOfType<AnomalyDetector>();
		Assert.Same(player.transform, detector.transform.parent);
		AudioSource audio = detector.GetComponent<AudioSource>();
		Spawn<CripplingAnomaly>("crippling", new Vector3(0f, 0f, 30f));
		Spawn<RandomAnomaly>("random", new Vector3(20f, 0f, 8f));
		Engine.Frame();
		Assert.Same(detector.NoAnomaliesClip, audio.clip);
		Assert.True(audio.isPlaying);

		// Walking towards the crippling anomaly: 20 from the random one, less the player's radius;
		// the disabled detector keeps its clip.
		player.transform.position = new Vector3(0f, 0f, 8f);
		GameClient.player.PlayerData.DisableDetector = true;
		Engine.Frame();
		Assert.Same(detector.NoAnomaliesClip, audio.clip);
		GameClient.player.PlayerData.DisableDetector = false;
		Engine.Frame();
		Assert.Same(detector.FarAnomalyClip, audio.clip);
		player.transform.position = new Vector3(0f, 0f, 27f);
		Engine.Frame();
		Assert.Same(detector.NearbyAnomalyClip, audio.clip);
		Assert.True(audio.isPlaying);
	}
}

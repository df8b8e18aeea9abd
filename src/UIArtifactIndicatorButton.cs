using UnityEngine;

/// <summary>
/// The HUD's indicator of an equipped artifact that reacts to an anomaly: the artifact's icon,
/// which pulses the faster the stronger the reaction.
/// </summary>
public class UIArtifactIndicatorButton : UICustomButton
{
	// Pulses a second at the strongest reaction.
	private const float MaxPulseFrequency = 3f;

	public UIWidget Icon;

	public ArtifactItem Artifact { get; private set; }

	private float pulseFrequency;

	public void Configure(ArtifactItem artifact)
	{
		Artifact = artifact;
		DynamicIconSubFolder = "Items";
		DynamicIcon = artifact.IconName;
		pulseFrequency = artifact.CurrentReactionState * MaxPulseFrequency;
	}

	public void StopAnimation()
	{
		pulseFrequency = 0f;
		Icon.alpha = 1f;
	}

	void Update()
	{
		if (pulseFrequency > 0f)
			Icon.alpha = 0.5f + 0.5f * Mathf.Cos(Time.time * pulseFrequency * 360f * Mathf.Deg2Rad);
	}
}

/*
 * One shared set of opaque interface colours, each given as red, green, blue and alpha from 0 to 1
 * and read through the static Instance. Health, morale and satiation share one colour for low and
 * one for critical, so changing either means editing all three fields.
 */
using UnityEngine;

/// <summary>
/// The interface's colours, as field initialisers.
/// </summary>
public class UIColors
{
	/// <summary>
	/// Made on first use of the class. Its fields are mutable, so a change through it reaches every
	/// reader.
	/// </summary>
	public static readonly UIColors Instance = new UIColors();

	public Color NormalPlayerHealthColor = new Color(1f, 1f, 1f, 1f);
	public Color LowPlayerHealthColor = new Color(1f, 0.8f, 0.2f, 1f);
	public Color CrititcalPlayerHealthColor = new Color(1f, 0.2f, 0.2f, 1f);
	public Color LowPlayerMoraleColor = new Color(1f, 0.8f, 0.2f, 1f);
	public Color CriticalPlayerMoraleColor = new Color(1f, 0.2f, 0.2f, 1f);
	public Color LowPlayerSatiationColor = new Color(1f, 0.8f, 0.2f, 1f);
	public Color CriticalPlayerSatiationColor = new Color(1f, 0.2f, 0.2f, 1f);

	/// <summary>
	/// Item pickup and available-recipe reports use one green, and broken items and insufficient
	/// collectibles one red.
	/// </summary>
	public Color ItemPickupMessageColor = new Color(0.6f, 1f, 0.6f, 1f);
	public Color ExpiredItemMessageColor = new Color(1f, 0.4f, 0.4f, 1f);
	public Color PlaceholderPopupMessageColor = new Color(1f, 1f, 0.6f, 1f);
	public Color BrokenItemColor = new Color(1f, 0.3f, 0.3f, 1f);
	public Color PremiumItemColor = new Color(1f, 0.85f, 0.3f, 1f);
	public Color AvailableRecipeReportColor = new Color(0.6f, 1f, 0.6f, 1f);
	public Color InsufficientCollectiblesColor = new Color(1f, 0.3f, 0.3f, 1f);

	public Color NPCDialogColor = new Color(1f, 0.85f, 0.4f, 1f);
	public Color PlayerDialogColor = new Color(0.5f, 0.8f, 1f, 1f);
	public Color RadarPlayerColor = new Color(0.4f, 1f, 0.4f, 1f);
	public Color QuestIndicatorColor = new Color(1f, 0.85f, 0.3f, 1f);

	public Color AngryMobStateIndicatorColor = new Color(1f, 0.6f, 0.2f, 1f);
	public Color AttackingMobStateIndicatorColor = new Color(1f, 0.2f, 0.2f, 1f);
	public Color SearchingForPlayerMobStateIndicatorColor = new Color(1f, 1f, 0.3f, 1f);

	// The gradient behind a task's details, by the task's difficulty from easy.
	public Color[] TaskDifficultyGradientColors = { new Color(0.4f, 0.8f, 0.4f, 1f), new Color(0.9f, 0.8f, 0.3f, 1f), new Color(0.9f, 0.3f, 0.3f, 1f) };
}

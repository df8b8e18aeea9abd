/*
 * One shared set of the interface's animation curves, each built from keyframes given as time and
 * value and reached through the static Instance. Several sets of keys repeat: the three button
 * curves are the same, as are the three critical-change curves. Changing one of these looks
 * therefore means changing each copy.
 */
using UnityEngine;

/// <summary>
/// The interface's animation curves, as field initialisers; times are in seconds.
/// </summary>
public class UIAnimationCurves
{
	/// <summary>
	/// Made on first use of the class. The curves are public fields, so a change through Instance
	/// reaches everything that reads it.
	/// </summary>
	public static readonly UIAnimationCurves Instance = new UIAnimationCurves();

	// Popup messages wait near the centre, then fly to their target.
	public AnimationCurve HUDPopupMessageCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.75f, 0.1f), new Keyframe(1f, 1f));
	/// <summary>
	/// Holds 0 for the first half second and rises to 1 at 1 second, while the message curve above
	/// already reaches 0.1 at 0.75.
	/// </summary>
	public AnimationCurve HUDConstructionPopupMessageCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 1f));

	// Size factors: a button or an icon swells and comes back.
	public AnimationCurve HUDInventoryButtonCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 1.3f), new Keyframe(0.4f, 1f));
	public AnimationCurve HUDRecipesButtonCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 1.3f), new Keyframe(0.4f, 1f));
	public AnimationCurve HUDTasksButtonCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 1.3f), new Keyframe(0.4f, 1f));
	/// <summary>
	/// A smaller, slower swell than the buttons: 1.2 at 0.25 and back to 1 at 0.5.
	/// </summary>
	public AnimationCurve HUDTimeIndicatorCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.25f, 1.2f), new Keyframe(0.5f, 1f));
	public AnimationCurve HUDHealthCriticalChangeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.15f, 1.5f), new Keyframe(0.3f, 1f));
	public AnimationCurve HUDMoraleCriticalChangeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.15f, 1.5f), new Keyframe(0.3f, 1f));
	public AnimationCurve HUDSatiationCriticalChangeCurve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.15f, 1.5f), new Keyframe(0.3f, 1f));

	// Factors from 0 to 1.
	public AnimationCurve UICrosshairAnimationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve CrosshairPositionCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve BlackoutEffectFadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve HUDDamageMarksFadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 1f));
	public AnimationCurve HUDRangedMobIndicatorFadeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	/// <summary>
	/// Reaches full alpha at 0.5 and has no later key.
	/// </summary>
	public AnimationCurve StatusBarIconAlphaAnimation = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f));
}

/// <summary>
/// What a mob is doing, as the HUD's mob indicators show it.
/// </summary>
public enum MobState
{
	Undefined,
	Idle,
	LookingForPlayer,
	Angry,
	Attacking
}

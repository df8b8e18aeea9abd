using UnityEngine;

/// <summary>
/// A fire the player can put fuel into.
/// </summary>
public interface ICampfireConstruction
{
	Transform CachedTransform { get; }

	void AddFuel(float seconds);
}

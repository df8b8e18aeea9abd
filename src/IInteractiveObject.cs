using UnityEngine;

/// <summary>
/// An object of the world that the player activates by touching it on the screen.
/// </summary>
public interface IInteractiveObject
{
	Transform GetTransform();

	void Activate();
}

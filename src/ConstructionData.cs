using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A construction built in the world: its kind (Type, the sprite phase of its indicator), and the
/// radius within which the player is near it. A station completes the crafts the player left at
/// it while it is active.
/// </summary>
public class ConstructionData : CachedMonoBehaviour
{
	private static readonly List<ConstructionData> all = new List<ConstructionData>();

	public int Type;
	public float Radius = 4f;
	public Color ArrowColor = Color.white;

	public virtual bool IsActive
	{
		get { return true; }
	}

	// The colour of its indicator while it is active.
	public Color GetArrowColor()
	{
		return ArrowColor;
	}

	public Transform Trans
	{
		get { return CachedTransform; }
	}

	public float SquareDistanceToPlayer
	{
		get { return FPSPlayer.Instance != null ? (CachedTransform.position - FPSPlayer.Instance.CachedTransform.position).sqrMagnitude : float.MaxValue; }
	}

	public bool HasPlayerInside
	{
		get { return SquareDistanceToPlayer <= Radius * Radius; }
	}

	private void Awake()
	{
		all.Add(this);
	}

	private void OnDestroy()
	{
		all.Remove(this);
	}

	protected virtual void Update()
	{
		if (IsActive && GameClient.player != null)
			GameClient.player.CompleteCrafts((craft) => craft.NearestLinkedEntityPosition == CachedTransform.position);
	}

	// Whether the player is near a construction of the class.
	public static bool IsPlayerNear(System.Type type)
	{
		return all.Exists((construction) => type.IsInstanceOfType(construction) && construction.HasPlayerInside);
	}

	// The nearest construction of the class (only an active one with bActiveOnly) and its square
	// distance to the position; null and float.MaxValue when there is none.
	public static ConstructionData GetNearest(System.Type type, Vector3 position, bool bActiveOnly, out float squareDistance)
	{
		ConstructionData nearest = null;
		squareDistance = float.MaxValue;
		foreach (ConstructionData construction in all)
		{
			float distance = (construction.CachedTransform.position - position).sqrMagnitude;
			if (type.IsInstanceOfType(construction) && (construction.IsActive || !bActiveOnly) && distance < squareDistance)
			{
				nearest = construction;
				squareDistance = distance;
			}
		}
		return nearest;
	}

	protected static T getNearest<T>(Vector3 position, bool bActiveOnly, out float squareDistance) where T : ConstructionData
	{
		return (T)GetNearest(typeof(T), position, bActiveOnly, out squareDistance);
	}

	protected static List<T> getAll<T>() where T : ConstructionData
	{
		return all.FindAll((construction) => construction is T).ConvertAll((construction) => (T)construction);
	}

	// Adds the constructions of the class at a square distance from the player within the range.
	protected static void getConstructions<T>(float minSquareDistance, float maxSquareDistance, ref BetterList<ConstructionData> list) where T : ConstructionData
	{
		foreach (ConstructionData construction in all)
		{
			float distance = construction.SquareDistanceToPlayer;
			if (construction is T && distance >= minSquareDistance && distance <= maxSquareDistance)
				list.Add(construction);
		}
	}
}

/*
 * Finds the nearest metal workbench through the base's getNearest, always passing false for the
 * active-only flag.
 */
using UnityEngine;

/// <summary>
/// A metal workbench.
/// </summary>
public class MetalWorkbench : ConstructionData
{
	public static MetalWorkbench GetNearest(Vector3 position, out float squareDistance)
	{
		return getNearest<MetalWorkbench>(position, false, out squareDistance);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map window. Its fog of war is kept for each zone of the current map, one byte a texel:
/// 255 where the zone is unexplored (black), less where it has been seen. Opened on Location, it
/// shows the zone the player is in, with its fog and the player's place.
/// </summary>
public class MiniMapWindow : UIWindow
{
	public static LocationData Location;

	public UILabel LocationLabel;
	public UITexture Map;
	public UISprite PlayerMarker;
	public UICustomButton CloseButton;

	// The side of a zone's fog of war texture, in texels.
	public const int FOWTextureSize = 64;

	// How far around the player the fog of war clears, in the world's units.
	public const float FOWRevealRadius = 30f;

	// The texels of the fog of war texture the map draws; null until CreateFOWTextures.
	public static byte[] FOWTexture;

	// The fog of war of each zone of the current map, as saved and loaded.
	public static byte[][] FOWTexturesColors;

	// Makes the texture and the fog of every zone of the current map, all black.
	public static void CreateFOWTextures()
	{
		List<MapData> zones = MapDataManager.S.GetData(GlobalPlayerData.S.CurrentMapID);
		FOWTexture = createBlackTexels();
		FOWTexturesColors = new byte[zones.Count][];
		for (int i = 0; i < zones.Count; i++)
			FOWTexturesColors[i] = createBlackTexels();
	}

	// The texture takes the zone's fog as it now is.
	public static void ApplyChangesToFOWTexture(int index)
	{
		Array.Copy(FOWTexturesColors[index], FOWTexture, FOWTexture.Length);
	}

	// Clears the fog of the zone at the index wherever a texel's centre is within FOWRevealRadius of
	// the position; the texels run along the zone's X, their rows along its Z. Only the texels of
	// the square around the position are looked at.
	public static void RevealFOW(MapData zone, int index, Vector3 position)
	{
		if (FOWTexturesColors == null)
			return;
		float texelWidth = zone.Width / FOWTextureSize;
		float texelDepth = zone.Depth / FOWTextureSize;
		int firstRow = System.Math.Max(Mathf.FloorToInt((position.z - FOWRevealRadius - zone.Z) / texelDepth), 0);
		int lastRow = System.Math.Min(Mathf.FloorToInt((position.z + FOWRevealRadius - zone.Z) / texelDepth), FOWTextureSize - 1);
		int firstColumn = System.Math.Max(Mathf.FloorToInt((position.x - FOWRevealRadius - zone.X) / texelWidth), 0);
		int lastColumn = System.Math.Min(Mathf.FloorToInt((position.x + FOWRevealRadius - zone.X) / texelWidth), FOWTextureSize - 1);
		for (int row = firstRow; row <= lastRow; row++)
		{
			float dz = zone.Z + (row + 0.5f) * texelDepth - position.z;
			for (int column = firstColumn; column <= lastColumn; column++)
			{
				float dx = zone.X + (column + 0.5f) * texelWidth - position.x;
				if (dx * dx + dz * dz <= FOWRevealRadius * FOWRevealRadius)
					FOWTexturesColors[index][row * FOWTextureSize + column] = 0;
			}
		}
	}

	private static byte[] createBlackTexels()
	{
		byte[] texels = new byte[FOWTextureSize * FOWTextureSize];
		Array.Fill(texels, (byte)255);
		return texels;
	}

	/// <summary>
	/// The zone of the current map that holds the position, and its index; null and -1 outside
	/// them.
	/// </summary>
	public static MapData GetCurrentMapData(Vector3 position, out int index)
	{
		List<MapData> zones = MapDataManager.S.GetData(GlobalPlayerData.S.CurrentMapID);
		for (index = 0; zones != null && index < zones.Count; index++)
		{
			MapData zone = zones[index];
			if (position.x >= zone.X && position.x < zone.X + zone.Width && position.z >= zone.Z && position.z < zone.Z + zone.Depth)
				return zone;
		}
		index = -1;
		return null;
	}

	private void Start()
	{
		CloseButton.onClickAction = delegate
		{
			Close(AnimationTypes.FADE);
		};
		LocationLabel.text = Locale.Instance.Get("Locations/" + Location.LevelName);
		Vector3 position = FPSPlayer.Instance.CachedTransform.position;
		int zoneIndex;
		MapData zone = GetCurrentMapData(position, out zoneIndex);
		PlayerMarker.Visible = zone != null;
		if (zone == null)
			return;
		if (FOWTexture != null)
			ApplyChangesToFOWTexture(zoneIndex);
		PlayerMarker.cachedTransform.localPosition = Map.cachedTransform.localPosition + new Vector3(((position.x - zone.X) / zone.Width - 0.5f) * Map.width, ((position.z - zone.Z) / zone.Depth - 0.5f) * Map.height, 0f);
	}
}

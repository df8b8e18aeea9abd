using System;
using System.Collections.Generic;

/// <summary>
/// The map window. Its fog of war is kept for each zone of the current map, one byte a texel:
/// 255 where the zone is unexplored (black), less where it has been seen.
/// </summary>
public class MiniMapWindow : CachedMonoBehaviour
{
	// The side of a zone's fog of war texture, in texels.
	public const int FOWTextureSize = 64;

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

	private static byte[] createBlackTexels()
	{
		byte[] texels = new byte[FOWTextureSize * FOWTextureSize];
		Array.Fill(texels, (byte)255);
		return texels;
	}
}

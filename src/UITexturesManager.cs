using UnityEngine;

/// <summary>
/// Lets go of the textures that UI.LoadDynamicTexture loaded; Resources.UnloadUnusedAssets frees
/// those no widget holds.
/// </summary>
public static class UITexturesManager
{
	public static void Unload(UITexture texture)
	{
		texture.mainTexture = null;
	}
}

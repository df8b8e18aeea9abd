using UnityEngine;

/// <summary>
/// Sits on the player's camera and renders the scene into a texture, at the screen's full
/// resolution when IsRetinaGraphicsQuality is set.
/// </summary>
public class RenderTextureController : MonoBehaviour
{
	public bool IsRetinaGraphicsQuality;
}

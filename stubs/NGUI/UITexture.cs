// Stand-in for NGUI's UITexture: a widget showing a texture; it draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

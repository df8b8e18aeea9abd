// Stand-in for NGUI's UITexture: a widget showing a whole texture with a shader; it draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Shader shader;
}

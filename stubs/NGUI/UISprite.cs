// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas; it draws nothing.
public class UISprite : UIWidget
{
	public string spriteName;
	// The filled part of a filled sprite, from 0 to 1.
	public float fillAmount = 1f;
}

// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas; it draws nothing.
public class UISprite : UIWidget
{
	public string spriteName;
}

// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas; it draws nothing. Phase is
// the game's own addition to its copy of NGUI: the index of the sprite's look among its variants.
public class UISprite : UIWidget
{
	public string spriteName;
	public int Phase;
	// The filled part of a filled sprite, from 0 to 1.
	public float fillAmount = 1f;
}

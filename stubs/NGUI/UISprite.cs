// Stand-in for NGUI's UISprite: a widget showing a sprite of an atlas; it draws nothing. Phase is
// the game's own addition to its copy of NGUI: the index of the sprite's look among its variants.
public class UISprite : UIBasicSprite
{
	public string spriteName;
	public int Phase;
}

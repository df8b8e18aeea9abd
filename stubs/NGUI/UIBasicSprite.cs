// Stand-in for NGUI's UIBasicSprite: the base of sprites and textures, with the share of the image
// that is filled.
public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1f;
}

// Stand-in for NGUI's UIPanel: keeps the depth and alpha that its widgets are drawn with.
public class UIPanel : UIRect
{
	public int depth;

	[UnityEngine.SerializeField]
	private float panelAlpha = 1f;

	public override float alpha { get { return panelAlpha; } set { panelAlpha = value; } }
}

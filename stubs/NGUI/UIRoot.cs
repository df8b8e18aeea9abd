// Stand-in for the game's copy of NGUI's UIRoot.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// Whether the UI uses its high-resolution atlases; the stand-in's desktop screen does.
	public static bool IsHighQuality = true;
}

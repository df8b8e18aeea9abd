// Stand-in for NGUI's UIRoot: the root of the interface, with the size of the screen in the
// interface's units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	// Whether the UI uses its high-resolution atlases; the stand-in's desktop screen does.
	public static bool IsHighQuality = true;
	public static UIRoot Root { get; private set; }

	public int activeWidth = 1024;
	public int activeHeight = 768;

	void Awake()
	{
		Root = this;
	}
}

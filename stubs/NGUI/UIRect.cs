// Stand-in for NGUI's UIRect: the base of widgets and panels, with their cached transform and
// object and their alpha.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }

	public abstract float alpha { get; set; }
}

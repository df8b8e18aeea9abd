// Stand-in for NGUI's UICamera: the interface cameras and the touches they deliver. There is no
// input device: Click, Press and Drag play a touch on an object, which NGUI delivers only to an
// active object with an enabled collider, as OnPress(bool), OnClick and OnDrag(Vector2) messages.
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static BetterList<UICamera> list = new BetterList<UICamera>();

	public static Action onScreenResize;

	public GameObject CachedGameObject { get { return gameObject; } }

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	static bool IsHit(GameObject go)
	{
		Collider2D collider = go.GetComponent<Collider2D>();
		return go.activeInHierarchy && collider != null && collider.enabled;
	}

	// A tap: pressed, released, clicked.
	public static void Click(GameObject go)
	{
		if (!IsHit(go)) return;
		go.SendMessage("OnPress", true);
		go.SendMessage("OnPress", false);
		go.SendMessage("OnClick");
	}

	public static void Press(GameObject go, bool isPressed)
	{
		if (IsHit(go)) go.SendMessage("OnPress", isPressed);
	}

	public static void Drag(GameObject go, Vector2 delta)
	{
		if (IsHit(go)) go.SendMessage("OnDrag", delta);
	}
}

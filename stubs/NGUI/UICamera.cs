// Stand-in for NGUI's UICamera: the interface cameras and the touches they deliver. There is no
// input device: Click, Press, Drag and DoubleClick play a touch at lastTouchPosition (screen
// pixels) on an object, which NGUI delivers only to an active object with an enabled collider, as
// OnPress(bool), OnClick, OnDrag(Vector2) and OnDoubleClick messages; a touch on anything else is
// on no object (null). The global event callbacks are the game's own addition to its copy of NGUI:
// they hear every touch, after its object.
using System;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum UIEventType
	{
		ON_PRESS,
		ON_CLICK,
		ON_DOUBLE_CLICK,
		ON_DRAG
	}

	public class MouseOrTouch
	{
		public GameObject current;
	}

	public static BetterList<UICamera> list = new BetterList<UICamera>();

	public static Action onScreenResize;

	public static Vector2 lastTouchPosition;

	// The touch being delivered, or null between touches; the stand-in plays one finger.
	public static MouseOrTouch currentTouch;
	public static int currentTouchID;

	static Action<UIEventType, GameObject, object> onGlobalEvent;

	public GameObject CachedGameObject { get { return gameObject; } }

	void Awake()
	{
		list.Add(this);
	}

	void OnDestroy()
	{
		list.Remove(this);
	}

	public static void RegisterGlobalEventCallback(Action<UIEventType, GameObject, object> callback)
	{
		onGlobalEvent += callback;
	}

	public static void RemoveGlobalEventCallback(Action<UIEventType, GameObject, object> callback)
	{
		onGlobalEvent -= callback;
	}

	static bool IsHit(GameObject go)
	{
		Collider2D collider = go.GetComponent<Collider2D>();
		return go.activeInHierarchy && collider != null && collider.enabled;
	}

	static void Deliver(GameObject go, UIEventType type, string message, object arg)
	{
		if (go != null && !IsHit(go)) go = null;
		currentTouch = new MouseOrTouch { current = go };
		if (go != null)
		{
			if (arg == null) go.SendMessage(message);
			else go.SendMessage(message, arg);
		}
		if (onGlobalEvent != null) onGlobalEvent(type, go, arg);
		currentTouch = null;
	}

	// A tap: pressed, released, clicked.
	public static void Click(GameObject go)
	{
		Press(go, true);
		Press(go, false);
		Deliver(go, UIEventType.ON_CLICK, "OnClick", null);
	}

	public static void DoubleClick(GameObject go)
	{
		Deliver(go, UIEventType.ON_DOUBLE_CLICK, "OnDoubleClick", null);
	}

	public static void Press(GameObject go, bool isPressed)
	{
		Deliver(go, UIEventType.ON_PRESS, "OnPress", isPressed);
	}

	// The touch moves by delta.
	public static void Drag(GameObject go, Vector2 delta)
	{
		lastTouchPosition += delta;
		Deliver(go, UIEventType.ON_DRAG, "OnDrag", delta);
	}
}

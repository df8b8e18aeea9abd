using System;
using System.Collections.Generic;

/// <summary>
/// Opens the windows from their prefabs, "UI/Windows/" and the window's type name, under the UI
/// camera. The window opened last is the top window; the ones it opened over wait on the stack
/// and come back to the top in turn as the windows above them close. OnAnimationsEnd is called
/// once, and cleared, when the last running window animation ends.
/// </summary>
public static class UIWindowsManager
{
	public static Action OnAnimationsEnd;

	public static UIWindow TopWindow { get; private set; }

	private static readonly List<UIWindow> stack = new List<UIWindow>();

	private static readonly List<UIWindow> animatedWindows = new List<UIWindow>();

	public static bool IsStackEmpty { get { return stack.Count == 0; } }

	public static bool IsAnimating { get { return animatedWindows.Count > 0; } }

	/// <summary>
	/// onOpened is given the window before it starts its animation; bCloseOtherWindows closes the
	/// open windows first, with the same animation.
	/// </summary>
	public static void OpenWindow<T>(UIWindow.AnimationTypes animationType = UIWindow.AnimationTypes.FADE_AND_SCALE, Action<T> onOpened = null, bool bCloseOtherWindows = false) where T : UIWindow
	{
		if (bCloseOtherWindows)
		{
			CloseAllWindows(animationType, true);
		}
		T window = UI.AddUIObject<T>(UICamera.list[0].CachedGameObject, "UI/Windows/" + typeof(T).Name);
		if (TopWindow != null)
		{
			stack.Add(TopWindow);
		}
		TopWindow = window;
		if (onOpened != null)
		{
			onOpened(window);
		}
		window.Animate(animationType, false);
	}

	public static void CloseWindow(UIWindow window, UIWindow.AnimationTypes animationType)
	{
		window.Close(animationType);
	}

	/// <summary>
	/// Closes the top window and every window on the stack; without bAnimated they go at once.
	/// </summary>
	public static void CloseAllWindows(UIWindow.AnimationTypes animationType, bool bAnimated)
	{
		List<UIWindow> windows = new List<UIWindow>();
		while (TopWindow != null)
		{
			windows.Add(TopWindow);
			TopWindow.Close(animationType);
		}
		if (!bAnimated)
		{
			windows.ForEach(window => window.FinishAnimation());
		}
	}

	public static T GetOpenedWindow<T>() where T : UIWindow
	{
		if (TopWindow is T)
		{
			return (T)TopWindow;
		}
		return stack.Find(window => window is T) as T;
	}

	/// <summary>
	/// Takes a closing or destroyed window off the top or the stack; the window below it comes to
	/// the top.
	/// </summary>
	internal static void RemoveWindow(UIWindow window)
	{
		stack.Remove(window);
		animatedWindows.Remove(window);
		if (ReferenceEquals(TopWindow, window))
		{
			TopWindow = null;
			if (stack.Count > 0)
			{
				TopWindow = stack[stack.Count - 1];
				stack.RemoveAt(stack.Count - 1);
			}
		}
	}

	internal static void AnimationStarted(UIWindow window)
	{
		if (!animatedWindows.Contains(window))
		{
			animatedWindows.Add(window);
		}
	}

	internal static void AnimationEnded(UIWindow window)
	{
		animatedWindows.Remove(window);
		// The last window has closed: the HUD's window buttons are unchecked and take touches again.
		if (TopWindow == null && HUD.Instance != null)
		{
			HUD.Instance.OnAllWindowsClosure();
		}
		if (animatedWindows.Count == 0 && OnAnimationsEnd != null)
		{
			Action action = OnAnimationsEnd;
			OnAnimationsEnd = null;
			action();
		}
	}
}

// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Key codes (values as in Unity).</summary>
	public enum KeyCode { None = 0, Escape = 27 }

	/// <summary>The phase of a finger touch.</summary>
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	/// <summary>One finger on the screen during a frame (screen pixels, origin bottom-left).</summary>
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>Keys and touches of the current frame, set by the host through EngineLoop and cleared after the frame.
	/// The device has no mouse: it stays at the origin with no button pressed.</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly List<Touch> touchList = new List<Touch>();

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static int touchCount => touchList.Count;
		public static Touch GetTouch(int index) => touchList[index];
		public static Vector3 mousePosition => Vector3.zero;
		public static bool GetMouseButton(int button) => false;
		public static bool GetMouseButtonDown(int button) => false;
		public static bool GetMouseButtonUp(int button) => false;

		internal static void EndFrame()
		{
			keysDown.Clear();
			touchList.Clear();
		}
	}
}

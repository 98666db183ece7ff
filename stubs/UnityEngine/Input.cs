// Stand-in for UnityEngine.Input: touches and mouse set by the host (AddTouch, SetMouse) for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static bool s_Pressed, s_WasPressed;
		private static Vector3 s_Mouse;

		// a Began touch seen during the next Engine.Step only
		public static void AddTouch(Vector2 screenPosition) { s_Touches.Add(new Touch { position = screenPosition, phase = TouchPhase.Began }); }
		// press/release edges are found by the next Engine.Step (OnMouseDown/OnMouseDrag/OnMouseUp)
		public static void SetMouse(Vector3 screenPosition, bool pressed) { s_Mouse = screenPosition; s_Pressed = pressed; }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static Vector3 mousePosition { get { return s_Mouse; } }

		internal static void Reset() { s_Touches.Clear(); s_Pressed = s_WasPressed = false; s_Mouse = Vector3.zero; }
	}
}

// Stand-in for Unity's Input: keys and mouse buttons pressed and released by the engine's input calls, a frame apart.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		public static bool anyKeyDown
		{
			get { return down.Count > 0; }
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// A press or release shows in GetKeyDown/GetKeyUp during the next frame only.
		internal static void press(KeyCode key)
		{
			if (held.Add(key)) {
				down.Add(key);
			}
		}

		internal static void release(KeyCode key)
		{
			if (held.Remove(key)) {
				up.Add(key);
			}
		}

		internal static void endFrame()
		{
			down.Clear();
			up.Clear();
		}

		internal static void reset()
		{
			held.Clear();
			endFrame();
			mousePosition = Vector3.zero;
		}
	}
}

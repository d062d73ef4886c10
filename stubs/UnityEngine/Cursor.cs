// Stand-in for Unity's Cursor: keeps the image last set, readable as Cursor.current (null: the system cursor).
namespace UnityEngine
{
	public static class Cursor
	{
		public static Texture2D current { get; private set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			current = texture;
		}

		internal static void reset()
		{
			current = null;
		}
	}
}

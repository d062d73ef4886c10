// Stand-in for Unity's RectTransformUtility: whether a screen point falls inside a UI rectangle.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
		{
			return RectangleContainsScreenPoint(rect, screenPoint, null);
		}

		// The point is taken into the rect's own space (through the camera when one is given); the rect spans
		// sizeDelta around its position.
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			if (rect == null) {
				return false;
			}
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0)) : new Vector3(screenPoint.x, screenPoint.y, 0);
			Vector3 local = rect.InverseTransformPoint(world);
			Vector2 size = rect.sizeDelta;
			return Mathf.Abs(local.x) <= size.x / 2 && Mathf.Abs(local.y) <= size.y / 2;
		}
	}
}

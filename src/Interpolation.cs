using UnityEngine;

/// <summary>
/// Moves along a Catmull-Rom curve through the given points, covering the stretch from point i
/// to point i+1 at speeds[i] units a second (the last speed serves any stretch beyond).
/// </summary>
public class Interpolation : MonoBehaviour
{
	public bool isActiv { get; private set; }
	public Vector3 CurentPosition { get; private set; }
	public Vector3 CurentSpeed { get; private set; }
	public Vector3 CurentAcceliration { get; private set; }

	private Vector3[] points;
	private float[] speeds;
	private int segment;
	private float t;

	public void StartInterpolating(Vector3[] _points, float[] _speeds)
	{
		points = _points;
		speeds = _speeds;
		segment = 0;
		t = 0;
		CurentAcceliration = new Vector3(0, 0, 0);
		isActiv = points.Length > 1 && speeds.Length > 0;
		CurentPosition = points.Length > 0 ? points[0] : new Vector3(0, 0, 0);
		CurentSpeed = isActiv ? derivative(0, 0).normalized * speeds[0] : new Vector3(0, 0, 0);
	}

	void Update()
	{
		if (!isActiv || Time.deltaTime <= 0)
			return;

		float speed = speeds[Mathf.Min(segment, speeds.Length - 1)];
		float length = derivative(segment, t).magnitude;
		// The step in t that covers speed * deltaTime along the curve.
		t += length > 0 ? speed * Time.deltaTime / length : 1;
		while (t >= 1 && isActiv)
		{
			t -= 1;
			segment++;
			if (segment >= points.Length - 1)
			{
				isActiv = false;
				segment = points.Length - 2;
				t = 1;
			}
		}

		Vector3 velocity = derivative(segment, t).normalized * speed;
		CurentAcceliration = (velocity - CurentSpeed) / Time.deltaTime;
		CurentSpeed = velocity;
		CurentPosition = position(segment, t);
	}

	// Points before the first and after the last are mirrored, so the curve ends on its points.
	private Vector3 point(int i)
	{
		if (i < 0)
			return points[0] * 2 - points[1];
		if (i >= points.Length)
			return points[points.Length - 1] * 2 - points[points.Length - 2];
		return points[i];
	}

	private Vector3 position(int s, float u)
	{
		Vector3 p0 = point(s - 1), p1 = point(s), p2 = point(s + 1), p3 = point(s + 2);
		return (p1 * 2 + (p2 - p0) * u + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (u * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (u * u * u)) * 0.5f;
	}

	private Vector3 derivative(int s, float u)
	{
		Vector3 p0 = point(s - 1), p1 = point(s), p2 = point(s + 1), p3 = point(s + 2);
		return ((p2 - p0) + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (2 * u) + (p1 * 3 - p0 - p2 * 3 + p3) * (3 * u * u)) * 0.5f;
	}
}

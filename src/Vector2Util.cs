/*
 * The angle comes from acos of the dot product in degrees, so both inputs must already be unit
 * length. A zero vector given to Normalize yields NaN.
 */
using UnityEngine;

public class Vector2Util
{
	public static Vector2 Normalize(Vector2 v)
	{
		float length = Mathf.Sqrt(v.x * v.x + v.y * v.y);
		return new Vector2(v.x / length, v.y / length);
	}

	public static float GetAngleBetweenVectors(Vector2 v1, Vector2 v2)
	{
		float angle = Mathf.Acos(Vector2.Dot(v1, v2)) * Mathf.Rad2Deg;

		return angle;
	}
}

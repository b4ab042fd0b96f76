/*
 * Rotations about the X and Z axes by an angle in degrees, and the distance between two points
 * seen from above (y ignored).
 */
using UnityEngine;

public class Vector3Util
{
	public static Vector3 RotateX(Vector3 v, float degAngle)
	{
		float a = degAngle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(a), sin = Mathf.Sin(a);
		return new Vector3(v.x, v.y * cos - v.z * sin, v.y * sin + v.z * cos);
	}

	public static Vector3 RotateZ(Vector3 v, float degAngle)
	{
		float a = degAngle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(a), sin = Mathf.Sin(a);
		return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
	}

	public static float DistanceXZ(Vector3 a, Vector3 b)
	{
		float dx = a.x - b.x, dz = a.z - b.z;
		return Mathf.Sqrt(dx * dx + dz * dz);
	}
}

/*
 * Draws rectangle outlines with Debug.DrawLine, which shows lines in the Scene view. DrawRect
 * takes its half-height and half-width axes from the normal rotated by plus and minus 90 degrees
 * about the X and Z axes (a normal along Y gives width along X, height along Z) and joins the four
 * corners around the centre in a loop. The XZ versions build an axis-aligned rectangle at the
 * centre's height, with width along X and height along Z. DrawRectCrossXZ also draws both diagonals.
 */
using UnityEngine;

public class DebugEx
{
	
	/// <summary>
	/// Draw a 3D Rect in World coordinate
	/// </summary>
	/// <param name="center"></param>
	/// <param name="normal"></param>
	/// <param name="width"></param>
	/// <param name="height"></param>
	/// <param name="c"></param>
	public static void DrawRect(Vector3 center, Vector3 normal, float width, float height, Color c)
	{
		Vector3 v1 = Vector3Util.RotateX(normal, 90.0f) * (height / 2f);
		Vector3 v2 = Vector3Util.RotateZ(normal, 90.0f) * (width / 2f);
		Vector3 v3 = Vector3Util.RotateX(normal, -90.0f) * (height / 2f);
		Vector3 v4 = Vector3Util.RotateZ(normal, -90.0f) * (width / 2f);
		Debug.DrawLine(center + v1 + v2, center + v2 + v3, c);
		Debug.DrawLine(center + v2 + v3, center + v3 + v4, c);
		Debug.DrawLine(center + v3 + v4, center + v4 + v1, c);
		Debug.DrawLine(center + v4 + v1, center + v1 + v2, c);
	}

	public static void DrawRectXZ(Vector3 center, float width, float height, Color c)
	{
		// Corners run in a loop, for example centre (0,0,0), width 2, height 4 gives (-1,0,-2),
		// (-1,0,2), (1,0,2), (1,0,-2).
		Vector3 v1 = new Vector3(center.x - width / 2f, center.y, center.z - height / 2f);
		Vector3 v2 = new Vector3(center.x - width / 2f, center.y, center.z + height / 2f);
		Vector3 v3 = new Vector3(center.x + width / 2f, center.y, center.z + height / 2f);
		Vector3 v4 = new Vector3(center.x + width / 2f, center.y, center.z - height / 2f);

		Debug.DrawLine(v1, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v1, c);
	}

	public static void DrawRectCrossXZ(Vector3 center, float width, float height, Color c)
	{
		Vector3 v1 = new Vector3(center.x - width / 2f, center.y, center.z - height / 2f);
		Vector3 v2 = new Vector3(center.x - width / 2f, center.y, center.z + height / 2f);
		Vector3 v3 = new Vector3(center.x + width / 2f, center.y, center.z + height / 2f);
		Vector3 v4 = new Vector3(center.x + width / 2f, center.y, center.z - height / 2f);

		Debug.DrawLine(v1, v2, c);
		Debug.DrawLine(v2, v3, c);
		Debug.DrawLine(v3, v4, c);
		Debug.DrawLine(v4, v1, c);
		// These two lines are the diagonals that form the cross.
		Debug.DrawLine(v1, v3, c);
		Debug.DrawLine(v2, v4, c);
	}
}

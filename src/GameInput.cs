/*
 * Static wrappers over Input.mousePosition, given in screen pixels from the bottom-left corner.
 */
using UnityEngine;

public class GameInput
{
	public static float MouseX
	{
		get { return Input.mousePosition.x; }
	}

	public static float MouseY
	{
		get { return Input.mousePosition.y; }
	}

	public static Vector3 MousePosition
	{
		get { return Input.mousePosition; }
	}
}

/*
 * Draws the backdrop texture at its own pixel size from the top-left corner, if one is assigned.
 */
using UnityEngine;

public class BuddyChallengeWin : MonoBehaviour
{
	public Texture backdrop;

    void OnGUI()
	{
		if (backdrop != null)
		{
			GUI.DrawTexture(new Rect(0, 0, backdrop.width, backdrop.height), backdrop, ScaleMode.StretchToFill);
		}
	}
}

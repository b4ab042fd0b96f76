/*
 * Fits a texture inside the screen while keeping its aspect ratio, filling the height when the
 * texture is relatively narrower and the width otherwise. For example, 1000x500 on an 800x600
 * screen gives 800x400.
 */
using UnityEngine;

public class ScreenUtil
{
	public static void GetTexWidthAndHeight(int texWidth, int texHeight, out int scrTexWidth, out int scrTexHeight)
	{
		float texRatio = (float)texWidth / texHeight;
		float wndRatio = (float)Screen.width / Screen.height;
		if (texRatio < wndRatio)
		{
			scrTexWidth = (int)(Screen.height * texRatio);
			scrTexHeight = Screen.height;
		}
		else
		{
			scrTexWidth = Screen.width;
			scrTexHeight = (int)(Screen.width / texRatio);
		}
	}
}

/*
 * Its constructor and both static methods have empty bodies.
 */
using UnityEngine;

public class AddMusic
{
	public AddMusic()
	{
	}
	
	public static void ShowMusicSelector()
	{
	}
	
	public static void PlayOrPause()
	{
	}
}

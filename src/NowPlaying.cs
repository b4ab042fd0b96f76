/*
 * Current world, level, room and last scene name, shared as statics.
 */
using UnityEngine;

public class NowPlaying 
{
	public static int 		worldNum = 0;
	public static int 		levelNum = 0;
	public static int		roomNum  = 0;
	public static string	LastLoadedScene = string.Empty;
}

/*
 * Static from/to world and room indexes plus a postcard index, where -1 means unset;
 * ClearUnLockPostcard resets only the postcard, Clear resets all.
 */
using UnityEngine;

public class SwitchLevelInfo : MonoBehaviour
{
	public static int unlockPostcard = -1;
	
	public static int fromWorld = -1;
	public static int toWorld = -1;
	
	public static int fromRoom = -1;
	public static int toRoom = -1;

	public static bool HasUnLockPostcard()
	{
		return (unlockPostcard != -1);
	}
	
	public static void ClearUnLockPostcard()
	{
		unlockPostcard = -1;	
	}
	
	public static void Clear()
	{
		unlockPostcard = -1;
		
		fromWorld = -1;
		toWorld = -1;
		
		fromRoom = -1;
		toRoom = -1;
	}
}

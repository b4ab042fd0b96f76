/*
 * Formats str with args via string.Format, then writes the result to the Unity console.
 */
using UnityEngine;

public class Log
{
	public static void Print(string str, params object[] args)
	{
		Debug.Log(string.Format(str, args));
	}
}

/*
 * Maps a backend value to that backend's singleton SolnoLioBase, and returns null for any other
 * value.
 */
using UnityEngine;

public class SolnoLioFactory
{
	public SolnoLioFactory()
	{
	}
	
	public static SolnoLioBase GetInstance(SolnoLioBackend be)
	{
		switch(be)
		{
			case SolnoLioBackend.GAMECENTER:
			return SolnoLioGC.GetInstance();
		case SolnoLioBackend.OPENFEINT:
			return SolnoLioOF.GetInstance();
		default:
			return null;
		}
	}
}

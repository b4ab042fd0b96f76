/*
 * Creates one shared System.Random on first use and reuses it. NextDouble gives values in [0,1),
 * and both Next overloads exclude the upper bound.
 */
using UnityEngine;
using System;

public class PseudoRandom
{
	public static float GetNextSingle()
	{
		if (_ran == null)
			_ran = new System.Random();

		return (float)_ran.NextDouble();
	}

	public static int GetNextInt(int maxBound)
	{
		if (_ran == null)
			_ran = new System.Random();

		return _ran.Next(maxBound);
	}

	public static int GetNextInt(int minBound, int maxBound)
	{
		if (_ran == null)
			_ran = new System.Random();

		return _ran.Next(minBound, maxBound);
	}

	private static System.Random _ran;

}

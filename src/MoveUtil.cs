/*
 * Classifies a move as a Dir, testing z before x, ignoring changes of 10 or less, and defaulting
 * to S.
 */
using UnityEngine;

public class MoveUtil
{
	public static Dir GetDirection (Vector3 from, Vector3 to)
	{
		if (to.z > from.z + 10) { // it is really important to have this offset !
			return Dir.W;
		}
		if (from.z > to.z + 10) {
			return Dir.E;
		}
		if (to.x > from.x + 10) {
			return Dir.N;
		}
		return Dir.S;
	}
}

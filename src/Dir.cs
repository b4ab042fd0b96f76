/*
 * Four directions numbered S = 0, N = 1, E = 2, W = 3.
 */
using UnityEngine;

public enum Dir : int {
	S=0,
	N,
	E,
	W
}

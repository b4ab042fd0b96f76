/*
 * Six level kinds numbered implicitly from HOSPITAL = 0 to MAYA = 5.
 */
using UnityEngine;

public enum LevelType {
	HOSPITAL,
	CREEPYMANSION,
	PRISON,
	TESLA,
	FCC,
	MAYA
}

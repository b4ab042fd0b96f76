/*
 * Sound category, SND_FX = 0 or SND_MUSIC = 1, passed to some SoundProp entries.
 */
using UnityEngine;

public enum SndType : int {
	SND_FX=0,
	SND_MUSIC
}

/*
 * Supplies the menu sound table to the SoundList base and maps a sound name to its id. Each entry
 * pairs an SndIdMenues id, cast to int, with a resource name; a few entries also pass a looping
 * flag and an SndType. GetByName scans the table linearly, ignoring case, and returns the id of
 * the first match or -1.
 */
using UnityEngine;

public class SoundListMenues : SoundList
{
	SoundProp[]	sounds = {
		new SoundProp(		(int)SndIdMenues.SND_BUTTON_CLICK,		"ButtonClick", 1, 100),
		new SoundProp(		(int)SndIdMenues.SND_BUTTON_CLICK,		"ButtonClickError", 1, 100),
		new SoundProp(		(int)SndIdMenues.SND_BEEP,				"BeepPure", 1, 100),
		new SoundProp(		(int)SndIdMenues.SND_ESCAPE,			"Escape", 1, 80),
		new SoundProp(		(int)SndIdMenues.SND_RUNNING,			"Running", 1, true, SndType.SND_FX, 100),
		new SoundProp(		(int)SndIdMenues.SND_ENGINE,			"Engine2", 1, 100),
		new SoundProp(		(int)SndIdMenues.SND_UNLOCK_LEVEL,		"UnlockLevel", 1, 60),
		new SoundProp(		(int)SndIdMenues.SND_LEVEL1_INTRO,		"Level1-Intro", 1, false, SndType.SND_MUSIC, 100),
		new SoundProp(		(int)SndIdMenues.SND_LASER_BLAST,		"LaserBlast", 1, 80),
		new SoundProp(		(int)SndIdMenues.SND_SPACE_SHIP,		"SpaceShip", 1, true, SndType.SND_MUSIC, 100),
		new SoundProp(		(int)SndIdMenues.SND_LEVEL_SELECT,		"LevelSelect", 1, false, SndType.SND_MUSIC, 100),
	};
	
	void Start()
	{
		// Forwards to SoundList's Start so the base setup still runs when Unity calls this Start.
		base.Start();
	}
	
	/// <summary>
	/// For example, "levelselect" matches "LevelSelect" and yields 10, the value of
	/// SND_LEVEL_SELECT.
	/// </summary>
	public override int GetByName (string soundName)
	{
		for (int idx=0; idx<sounds.Length; idx++) {
			if (string.Compare (sounds [idx].name, soundName, true) == 0) {
				return sounds [idx].id;
			}
		}
		return -1;
	}
	
	protected override SoundProp[] GetSoundProps ()
	{
		return sounds;
	}
}

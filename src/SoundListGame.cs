/*
 * Supplies the in-game sound table to the SoundList base through GetSoundProps and maps clip names
 * to ids with GetByName. The ambient entries hold the ids that SoundLevelTriggerer plays for each
 * level theme.
 */
using UnityEngine;

public class SoundListGame : SoundList {
	
	/// <summary>
	/// Some clip names appear under two ids, e.g. tesla-sound1 for both the TESLA and FCC ambients.
	/// A name lookup returns only the first entry, so GetByName("tesla-sound1") gives
	/// SND_NIGHTAMBIENT_TESLA.
	/// </summary>
	SoundProp[] sounds =
	{
		new SoundProp (SND_DOOR_OPEN, "DoorOpen", 1, 40),
		new SoundProp (SND_DOOR_CLOSE, "DoorClose", 1, 40),
		new SoundProp (SND_WALK_GRASS1, "Step1", 1, 100),
		new SoundProp (SND_WALK_GRASS2, "Step2", 1, 100),
		new SoundProp (SND_WALK_GRASS3, "Step3", 1, 100),
		new SoundProp (SND_WALK_GRASS4, "Step4", 1, 100),
		new SoundProp (SND_JUMP1, "Jump1", 2, 100),
		new SoundProp (SND_JUMP2, "Jump2", 2, 100),		
		new SoundProp (SND_PUSH_CRATE1, "Boxdrag1", 1, 100),
		new SoundProp (SND_PUSH_CRATE2, "Boxdrag2", 1, 100),
		new SoundProp (SND_PUSH_CRATE3, "Boxdrag3", 1, 100),
		new SoundProp (SND_UNLOCK, "Unlock", 1, 100),
		new SoundProp (SND_UNLOCK_FAIL, "Error", 1, 100),
		new SoundProp (SND_EXIT_OPEN, "EndLevelDoorOpen", 1, 100),
		new SoundProp (SND_EXIT_CLOSE, "EndLevelDoorClose", 1, 100),
		new SoundProp (SND_CRATE_XY_LAND, "BoxLand", 1, 10),
		new SoundProp (SND_PLATE_OFF, "OFFplate", 1, 10),
		new SoundProp (SND_PLATE_ON, "ONplate", 1, 10),
		new SoundProp ((int)SndIdGame.SND_BUTTON_CLICK, "ButtonClick", 1, 10),
		new SoundProp (SND_NIGHTAMBIENT_HOSPITAL, "hospital-sound1", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_HOSPITAL2, "hospital-sound2", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_CREEPY, "creepymansion-sound1", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_CREEPY2, "creepymansion-sound2", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_PRISON, "prison-sound1", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_PRISON2, "prison-sound2", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_TESLA, "tesla-sound1", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_TESLA2, "tesla-sound2", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_FCC, "tesla-sound1", 1, 80),
		new SoundProp (SND_NIGHTAMBIENT_FCC2, "tesla-sound2", 1, 80),
		new SoundProp (SND_SCRATCH, "scratch", 1, 80),
		new SoundProp (SND_SNORE, "snore", 1, 30),
		new SoundProp (SND_MAYA_CRUNCH, "maya_crunch", 1, 60),
		new SoundProp (SND_TORCH, "Torch", 1, 80),
	};
	
	public override int GetByName(string soundName){
		for ( int i = 0; i < sounds.Length; i++ )
		{
			// The comparison ignores case, so "STEP1" finds Step1. The search is linear and stops
			// at the first match.
			if ( string.Compare( sounds[i].name, soundName, true ) == 0 )
			{
				return sounds[i].id;
			}
		}
		return -1;
	}
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	/// <summary>
	/// Returns the table itself rather than a copy, so changes the base class makes through it
	/// change this list.
	/// </summary>
	protected override SoundProp[] GetSoundProps(){
		return sounds;
	}
}

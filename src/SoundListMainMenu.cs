/*
 * Supplies the main menu's sounds, including its music, flicker and level-unlock entries, to the
 * SoundList base through GetSoundProps. GetByName finds an id by case-insensitive name, where the
 * first match wins, and returns -1 when no entry matches.
 */
using UnityEngine;

public class SoundListMainMenu : SoundList {
	
	SoundProp[] sounds =
	{
		new SoundProp(SND_BUTTON_CLICK, "ButtonClick", 1, 100 ),
		new SoundProp(0, "ButtonClickError", 1, 100 ),
		new SoundProp(SND_MAIN_SCREEN_MUSIC, "MainThemeSt", 1, false, SndType.SND_MUSIC, 100),
		new SoundProp(SND_FLICKER, "Flicker", 1, 60),
		new SoundProp(SND_UNLOCK_LEVEL, "UnlockLevel", 1, 80)
	};
	
	// Use this for initialization
	void Start () {
		base.Start();
	}
	
	public override int GetByName(string soundName){
		for ( int i = 0; i < sounds.Length; i++ )
		{
			if ( string.Compare( sounds[i].name, soundName, true ) == 0 )
			{
				return sounds[i].id;
			}
		}
		return -1;
	}
	
	protected override SoundProp[] GetSoundProps(){
		return sounds;
	}
}

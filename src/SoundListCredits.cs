/*
 * Supplies the credits sound table, a button click and the music, to the SoundList base through
 * GetSoundProps. GetByName returns the id of the first case-insensitive name match, or -1.
 */
using UnityEngine;

public class SoundListCredits : SoundList {
	
	SoundProp[] sounds =
	{
		new SoundProp(SND_BUTTON_CLICK, "ButtonClick", 1, 100),
		new SoundProp(SND_MENU_CREDITS_MUSIC, "Credits-cosmiclegend", 1, false, SndType.SND_MUSIC, 80)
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

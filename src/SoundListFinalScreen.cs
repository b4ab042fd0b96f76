/*
 * Supplies the final screen's sound table to the SoundList base, which reads it through
 * GetSoundProps. GetByName searches it case-insensitively and returns the first matching id, or -1
 * when no name matches.
 */
using UnityEngine;

public class SoundListFinalScreen : SoundList {
	
	SoundProp[] sounds =
	{
		new SoundProp(SND_BUTTON_CLICK, "ButtonClick", 1, 100 ),
		new SoundProp(0, "ButtonClickError", 1, 100 ),
		new SoundProp(SND_FINAL_SCREEN_MUSIC, "MainThemeSt", 1, false, SndType.SND_MUSIC, 100)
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

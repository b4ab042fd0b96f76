/*
 * Supplies the area complete scenes' sound table (the walk, the wagon, the bell, the won event and
 * their music) to the SoundList base through GetSoundProps. GetByName returns the id of the first
 * case-insensitive name match, or -1.
 */
using UnityEngine;

public class SoundListLevelWin : SoundList {
	
	SoundProp[] sounds =
	{
		new SoundProp((int)SndIdLevelWin.SND_BUTTON_CLICK, "ButtonClick", 1, 100),
		new SoundProp((int)SndIdLevelWin.SND_FOOTSTEPS, "Footsteps", 1, true, SndType.SND_FX, 100),
		new SoundProp((int)SndIdLevelWin.SND_WAGON_WHEELS, "WagonWheels", 1, false, SndType.SND_MUSIC, 100),
		new SoundProp((int)SndIdLevelWin.SND_BELL, "Bell", 1, 100),
		new SoundProp((int)SndIdLevelWin.SND_WON_EVENT, "WonEvent", 1, 100),
		new SoundProp((int)SndIdLevelWin.SND_CALMING_SFX_2, "CalmingSfx2", 1, 100),
		new SoundProp((int)SndIdLevelWin.SND_MUSIC_GAMEOVER, "GameOver", 1, false, SndType.SND_MUSIC, 100),
		new SoundProp((int)SndIdLevelWin.SND_MUSIC_AFTERGAME, "AfterGame", 1, true, SndType.SND_MUSIC, 100)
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

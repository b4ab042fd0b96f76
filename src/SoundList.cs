/*
 * Base of the scene sound tables. On Start it loads each entry's clip by its name and makes the
 * table the current scene's one, so SoundManager plays ids as positions in it. The SND_ names give
 * the positions of the SndId enums.
 */
using UnityEngine;

/// <summary>
/// Subclasses supply their table through GetSoundProps. A subclass whose own Start hides this one
/// has to call base.Start, as SoundListLevelWin does, or no clip is loaded and the table never
/// becomes current.
/// </summary>
public abstract class SoundList : MonoBehaviour {
	
	/// <summary>
	/// Ids of the main menu, credits and final screen tables. Each is a position only in its own
	/// scene's table, so it plays the intended sound only while that table is current.
	/// </summary>
	public const int SND_BUTTON_CLICK = (int)SndIdMainMenu.SND_BUTTON_CLICK;
	public const int SND_MAIN_SCREEN_MUSIC = (int)SndIdMainMenu.SND_MAIN_THEME;
	public const int SND_FLICKER = (int)SndIdMainMenu.SND_FLICKER;
	public const int SND_UNLOCK_LEVEL = (int)SndIdMainMenu.SND_UNLOCK_LEVEL;
	public const int SND_MENU_CREDITS_MUSIC = (int)SndIdCredits.SND_MUSIC;
	public const int SND_FINAL_SCREEN_MUSIC = (int)SndIdFinalScreen.SND_WIN_THEME;
	
	/// <summary>
	/// Ids of the game table used in the rooms, which SoundManager reads as positions in that
	/// table.
	/// </summary>
	public const int SND_DOOR_OPEN = (int)SndIdGame.SND_DOOR_OPEN;
	public const int SND_DOOR_CLOSE = (int)SndIdGame.SND_DOOR_CLOSE;
	public const int SND_WALK_GRASS1 = (int)SndIdGame.SND_STEP_1;
	public const int SND_WALK_GRASS2 = (int)SndIdGame.SND_STEP_2;
	public const int SND_WALK_GRASS3 = (int)SndIdGame.SND_STEP_3;
	public const int SND_WALK_GRASS4 = (int)SndIdGame.SND_STEP_4;
	public const int SND_JUMP1 = (int)SndIdGame.SND_JUMP_1;
	public const int SND_JUMP2 = (int)SndIdGame.SND_JUMP_2;
	public const int SND_PUSH_CRATE1 = (int)SndIdGame.SND_DRAG_1;
	public const int SND_PUSH_CRATE2 = (int)SndIdGame.SND_DRAG_2;
	public const int SND_PUSH_CRATE3 = (int)SndIdGame.SND_DRAG_3;
	public const int SND_UNLOCK = (int)SndIdGame.SND_UNLOCK;
	public const int SND_UNLOCK_FAIL = (int)SndIdGame.SND_ERROR;
	public const int SND_EXIT_OPEN = (int)SndIdGame.SND_ENDLEVEL_DOOR_MOVING;
	public const int SND_EXIT_CLOSE = (int)SndIdGame.SND_ENDLEVEL_DOOR_CLAMP;
	public const int SND_CRATE_XY_LAND = (int)SndIdGame.SND_BOX_LAND;
	public const int SND_PLATE_OFF = (int)SndIdGame.SND_PLATE_OFF;
	public const int SND_PLATE_ON = (int)SndIdGame.SND_PLATE_ON;
	public const int SND_NIGHTAMBIENT_HOSPITAL = (int)SndIdGame.SND_HOSPITAL_SND_1;
	public const int SND_NIGHTAMBIENT_HOSPITAL2 = (int)SndIdGame.SND_HOSPITAL_SND_2;
	public const int SND_NIGHTAMBIENT_CREEPY = (int)SndIdGame.SND_MANSION_SND_1;
	public const int SND_NIGHTAMBIENT_CREEPY2 = (int)SndIdGame.SND_MANSION_SND_2;
	public const int SND_NIGHTAMBIENT_PRISON = (int)SndIdGame.SND_PRISON_SND_1;
	public const int SND_NIGHTAMBIENT_PRISON2 = (int)SndIdGame.SND_PRISON_SND_2;
	public const int SND_NIGHTAMBIENT_TESLA = (int)SndIdGame.SND_TESLA_SND_1;
	public const int SND_NIGHTAMBIENT_TESLA2 = (int)SndIdGame.SND_TESLA_SND_2;
	public const int SND_NIGHTAMBIENT_FCC = (int)SndIdGame.SND_FCC_SND_1;
	public const int SND_NIGHTAMBIENT_FCC2 = (int)SndIdGame.SND_FCC_SND_2;
	public const int SND_SCRATCH = (int)SndIdGame.SND_SCRATCH;
	public const int SND_SNORE = (int)SndIdGame.SND_SNORE;
	public const int SND_MAYA_CRUNCH = (int)SndIdGame.SND_CRUNCH;
	public const int SND_TORCH = (int)SndIdGame.SND_TORCH;
	
	// The table of the scene loaded last; a destroyed one compares equal to null.
	internal static SoundList current;
	/// <summary>
	/// This is the array GetSoundProps returned, not a copy, so the clips set in Start land on the
	/// subclass's own entries. SoundManager reads table[id], so the entry at position n must be the
	/// sound whose id is n.
	/// </summary>
	internal SoundProp[] table;
	
	protected void Start () {
		table = GetSoundProps();
		foreach (SoundProp snd in table) {
			// Loads by the entry's name. An asset that is missing or is not an AudioClip leaves
			// audioClip null through the as cast.
			snd.audioClip = Resources.Load(snd.name, typeof(AudioClip)) as AudioClip;
		}
		// Set only after every clip is loaded, so SoundManager never finds this table with clips
		// still unset.
		current = this;
	}
	
	/// <summary>
	/// The id of the entry with that name, for callers that hold names rather than ids.
	/// </summary>
	public abstract int GetByName(string soundName);
	
	protected abstract SoundProp[] GetSoundProps();
}

/**
 * @brief Represents a sound property whereby it consist of it's priority and an assigned audioclip
 */

using UnityEngine;

/// <summary>
/// Plain data holder for one sound: id, name and priority always come from the caller, the clip is
/// assigned later, and type, looping and volume fall back to defaults.
/// </summary>
public class SoundProp
{

	public int id;
	public SndType type;
	public string name;
	public int priority;
	public AudioClip audioClip;
	public bool loop;
	/// <summary>
	/// Taken from the vol argument as given, with no range check; constructors without vol use 100.
	/// </summary>
	public int volume;

	/// <summary>
	/// Constructors without type or loop arguments always produce a non-looping SND_FX sound.
	/// </summary>
	public SoundProp (int pId, string pName, int pPriority)
	{
		id = pId;
		name = pName;
		priority = pPriority;
		type = SndType.SND_FX;
		loop = false;
		volume = 100;
	}

	public SoundProp(int pId, string pName, int pPriority, int vol)
	{
		id = pId;
		name = pName;
		priority = pPriority;
		type = SndType.SND_FX;
		loop = false;
		volume = vol;
	}
	
	public SoundProp(int pId, string pName, int pPriority, bool playInLoop, SndType pType)
	{
		id = pId;
		name = pName;
		priority = pPriority;
		type = pType;
		loop = playInLoop;
		volume = 100;
	}
	
	public SoundProp(int pId, string pName, int pPriority, bool playInLoop, SndType pType, int vol)
	{
		id = pId;
		name = pName;
		priority = pPriority;
		type = pType;
		loop = playInLoop;
		volume = vol;
	}	
}

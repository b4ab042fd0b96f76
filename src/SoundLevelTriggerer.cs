/*
 * Plays a random ambient sound for the level's theme at the main camera's position after each
 * random wait. Update adds up the elapsed time. When the wait has passed, it triggers a sound,
 * draws a new wait and restarts the count.
 */
using UnityEngine;

public class SoundLevelTriggerer : MonoBehaviour {
	
	public int minInterval = 5;
	public int maxInterval = 15;
	public LevelType levelType;
	
	private int nextTimeToTrigger;
	private float accumTime;
	
	private Transform camTransf;
	
	// Use this for initialization
	void Start () {
		accumTime = 0;
		// Random.Range with ints excludes the upper bound, so the defaults give whole-second waits
		// of 5 to 14.
		nextTimeToTrigger = Random.Range(minInterval, maxInterval);
	}
	
	// Update is called once per frame
	void Update () {
		accumTime += Time.deltaTime;
		
		if ( accumTime >= nextTimeToTrigger ) {
			triggerSound ();
			nextTimeToTrigger = Random.Range(minInterval, maxInterval);
			accumTime = 0;
		}
	}
	
	private void triggerSound ()
	{
		int range0sound, range1sound;
		
		switch ( levelType ) {
			case LevelType.HOSPITAL:
				range0sound = SoundList.SND_NIGHTAMBIENT_HOSPITAL; range1sound = SoundList.SND_NIGHTAMBIENT_HOSPITAL2;
				break;
			case LevelType.CREEPYMANSION:
				range0sound = SoundList.SND_NIGHTAMBIENT_CREEPY; range1sound = SoundList.SND_NIGHTAMBIENT_CREEPY2;
				break;
			case LevelType.PRISON:
				range0sound = SoundList.SND_NIGHTAMBIENT_PRISON; range1sound = SoundList.SND_NIGHTAMBIENT_PRISON2;
				break;
			case LevelType.TESLA:
				range0sound = SoundList.SND_NIGHTAMBIENT_TESLA; range1sound = SoundList.SND_NIGHTAMBIENT_TESLA2;
				break;
			case LevelType.FCC:
				range0sound = SoundList.SND_NIGHTAMBIENT_FCC; range1sound = SoundList.SND_NIGHTAMBIENT_FCC2;
				break;
			default:
				// Themes without ambient sounds yield -1 and play nothing, while the timer keeps
				// cycling.
				range0sound = -1; range1sound = -1;
				break;
		}
		if ( range0sound == -1 ) {
			return;
		}
		
		if ( camTransf == null ) {
			camTransf = Camera.main.transform;
		}
		
		if ( camTransf != null ) {
			// Random.Range(0, 9) gives 0 to 8. Values 0 to 4 pick the first sound, so it plays 5
			// times in 9 and the second sound 4 times in 9.
			SoundManager.PlaySound (camTransf.position, Random.Range (0, 9) <= 4 ? range0sound : range1sound);
		}
	}
}

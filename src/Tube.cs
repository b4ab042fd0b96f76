/*
 * Makes a Light blink like a failing fluorescent tube. After a random wait of minInterval to
 * maxInterval seconds it plays a sound, then switches the light off and on flashCount times before
 * returning to its stored normal intensity. Update steps a small state machine in which TURN_OFF
 * and TURN_ON each last one frame to apply the change and reset the timer, while TURNED_OFF and
 * TURNED_ON wait out flashOffInterval and flashOnInterval.
 */
using UnityEngine;

public class Tube : MonoBehaviour {
	
	enum TubeState {
		NORMAL,
		TURN_OFF,
		TURN_ON,
		TURNED_OFF,
		TURNED_ON,
	}
	
	private float accumTime;
	private Light lgt;
	private float interval;
	private int flashCount;
	private TubeState state;
	private float normalIntensity;
	
	
	public float minInterval = 5.0f;
	public float maxInterval = 10.0f;
	public float flashOffInterval = 0.05f;
	public float flashOnInterval = 0.2f;
	public int minFlashCount = 1;
	public int maxFlashCount = 3;
	
	// Use this for initialization
	void Start () {
	
		lgt = gameObject.GetComponent(typeof(Light)) as Light;
		interval = Random.Range(minInterval, maxInterval);
		// Integer Random.Range excludes its maximum, so the defaults 1 and 3 give one or two
		// flashes.
		flashCount = Random.Range(minFlashCount,maxFlashCount);
		state = TubeState.NORMAL;
		// The intensity set on the Light at start is the level every flash returns to.
		normalIntensity = lgt.intensity;
	}
	
	// Update is called once per frame
	void Update () {
		
		accumTime += Time.deltaTime;
		
		switch(state) {
			case TubeState.NORMAL:
				if(accumTime >= interval) {
					SoundManager.PlaySound(SoundList.SND_TORCH); // Ho usato il suono delle torcie
					state = TubeState.TURN_OFF;
				}
				break;
				
			case TubeState.TURN_OFF:
				lgt.intensity = 0.0f;
				accumTime = 0.0f;
				state = TubeState.TURNED_OFF;
				break;
				
			case TubeState.TURN_ON:
				lgt.intensity = normalIntensity;
				accumTime = 0.0f;
				state = TubeState.TURNED_ON;
				break;
				
			case TubeState.TURNED_OFF:
				if(accumTime >= flashOffInterval) {
					// Each flash is counted as the light comes back on; with flashCount 2 the
					// sequence runs off, on, off, on, then back to NORMAL.
					flashCount--;
					state = TubeState.TURN_ON;
				}
				break;
				
			case TubeState.TURNED_ON:
				if(accumTime >= flashOnInterval) { 
					if(flashCount == 0) {
						lgt.intensity = normalIntensity;
						accumTime = 0.0f;
						// A new wait and a new flash count are drawn for the next burst.
						interval = Random.Range(minInterval, maxInterval);
						flashCount = Random.Range(minFlashCount, maxFlashCount);
						state = TubeState.NORMAL;
					} else {
						state = TubeState.TURN_OFF;
					}
				}
				break;
		}
	}
}

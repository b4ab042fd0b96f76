/*
 * Flickers the Light on the same object by setting a random intensity between minIntesity and
 * maxIntesity every interval seconds.
 */
using UnityEngine;

public class Torch : MonoBehaviour {
	
	public float minIntesity = 0.5f;
	public float maxIntesity = 1.5f;
	public float interval = 0.1f;

	private float accumTime;
	private Light lgt;
	
	// Use this for initialization
	void Start () {
	
		lgt = gameObject.GetComponent(typeof(Light)) as Light;
	}
	
	// Update is called once per frame
	void Update () {
		
		accumTime += Time.deltaTime;
		if(accumTime >= interval) {
			lgt.intensity = Random.Range(minIntesity, maxIntesity);
			// The timer resets to zero instead of subtracting interval, so leftover frame time is
			// dropped.
			accumTime = 0.0f;
		}
	}
}

/*
 * Any collider entering the trigger makes the linked hub deactivate everything and shows the
 * active material; leaving shows the inactive one.
 */
using UnityEngine;

public class DoorSwitchDeactivator : MonoBehaviour {
	
	public DoorSwitchHub switchHub;
	
	public Material materialForActive;
	public Material materialForInactive;
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	void OnTriggerEnter(Collider c) {
		if (switchHub != null)
		{
			switchHub.DeactivateAll();
			gameObject.renderer.sharedMaterial = materialForActive;
		}	
	}
	
	void OnTriggerExit(Collider c) {
		if (switchHub != null)
		{
			gameObject.renderer.sharedMaterial = materialForInactive;
		}
	}
}

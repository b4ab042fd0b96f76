/*
 * Forwards trigger enters and exits to a DoorSwitchHub under its order index and tints its
 * renderer from the hub's IsActive result. The yellow link line also draws in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DoorSwitchActivator : MonoBehaviour {
	
	public DoorSwitchHub switchHub;
	public int order; 
	
	public Material materialForActive;
	public Material materialForInactive;
	
	private bool _prevActiveState;
	
	void Start () {
		_prevActiveState = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(switchHub != null)
			Debug.DrawLine(transform.position, switchHub.gameObject.transform.position, Color.yellow);
	}
	
	void LateUpdate() {
		if(switchHub != null)
		{
			bool isActive = switchHub.IsActive(order);
			// Materials swap only on a change, and the flag starts false. An initially inactive
			// switch therefore keeps its scene material until it has been active once.
			if(isActive != _prevActiveState)
			{
				if(gameObject.renderer != null)
					gameObject.renderer.sharedMaterial = isActive ? materialForActive : materialForInactive;
				
				_prevActiveState = isActive;
			}
		}		
	}
	
	void OnTriggerEnter(Collider c) {
		if (switchHub != null)
		{
			switchHub.SecondarySwitchNotify(order, true);
		}	
	}
	
	void OnTriggerExit(Collider c) {
		if (switchHub != null)
		{
			switchHub.SecondarySwitchNotify(order, false);
		}	
	}
	
}

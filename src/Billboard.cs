/*
 * Each frame, in edit mode too, turns the object to point along the assigned camera's view
 * direction, then adds offset, in degrees, to each of its local Euler angles.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Billboard : MonoBehaviour
{
	public Camera cameraToLook;
	public bool restrictToYOnly;
	public Vector3 offset;

	private void Update()
	{
		if(cameraToLook == null)
		{
			return;
		}
		
		Vector3 v = cameraToLook.transform.forward;
		Vector3 p = gameObject.transform.position + v * 10;
		transform.LookAt(p);
		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x + offset.x, transform.localRotation.eulerAngles.y + offset.y,
		                                     transform.localRotation.eulerAngles.z + offset.z);
	}	
}

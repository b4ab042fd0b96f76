using UnityEngine;

public class MarkerRotator : MonoBehaviour
{
	
	void Update()
	{
		// Spins at roughly 100 degrees per second around Y. The current X and Z Euler angles are
		// passed in again as extra rotation each frame.
		gameObject.transform.Rotate(new Vector3(
			gameObject.transform.rotation.eulerAngles.x,
			Time.deltaTime*100,
			gameObject.transform.rotation.eulerAngles.z));
	}
}

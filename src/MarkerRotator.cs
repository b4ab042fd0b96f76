using UnityEngine;

public class MarkerRotator : MonoBehaviour
{
	
	void Update()
	{
		// Spins at roughly 100 degrees per second around its Y axis.
		gameObject.transform.Rotate(new Vector3(
			0,
			Time.deltaTime*100,
			0));
	}
}

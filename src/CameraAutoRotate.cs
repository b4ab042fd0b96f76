/*
 * Swings the object's local yaw back and forth between startRot and finalRot, keeping the X and Z
 * Euler angles. Each leg lasts totalTime, 20 seconds, and direction reverses at each end. For
 * example, going from 0 to 90, yaw is 22.5 after 5 seconds.
 */
using UnityEngine;

public class CameraAutoRotate : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		accumTime = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		accumTime += Time.deltaTime;

		float rotValue = 0.0f;
		if(leftToRight)
			rotValue = Mathf.Lerp(startRot, finalRot, accumTime / totalTime);
		else
			rotValue = Mathf.Lerp(finalRot, startRot, accumTime / totalTime);

		transform.localRotation = Quaternion.Euler(transform.localRotation.eulerAngles.x, rotValue, transform.localRotation.eulerAngles.z);

		// Mathf.Lerp clamps at the end angle, so the overshoot frame lands exactly there before
		// reversing.
		if (accumTime >= totalTime)
		{
			accumTime = 0.0f;
			leftToRight = !leftToRight;
		}
	}

	public float startRot;
	public float finalRot;
	private float accumTime;
	private float totalTime = 20.0f;
	private bool leftToRight = true;
}

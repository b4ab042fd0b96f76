/*
 * While startMove is true, slides the position between startPos and finalPos over 100 seconds per
 * leg, reversing at each end. Clearing the flag freezes the object in place and keeps accumTime,
 * so motion resumes from the same point.
 */
using UnityEngine;

public class CameraMenuMove : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		accumTime = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		if (startMove)
		{
			accumTime += Time.deltaTime;

			if (leftToRight)
				transform.position = Vector3.Lerp(startPos, finalPos, accumTime / totalTime);
			else
				transform.position = Vector3.Lerp(finalPos, startPos, accumTime / totalTime);

			if (accumTime >= totalTime)
			{
				accumTime = 0.0f;
				leftToRight = !leftToRight;
			}
		}
	}

	public Vector3 startPos;	
	public Vector3 finalPos;
	public bool startMove;	// start flag
	private float accumTime;
	private float totalTime = 100.0f;
	private bool leftToRight = true;
}

/*
 * Moves the object up and down between minY and maxY, reversing direction every switchTime
 * seconds, while keeping it aimed at whatever the forward ray hit once at start. Height is a
 * linear blend driven by accumTime divided by switchTime.
 */
using UnityEngine;

public class CameraBasicEasing : MonoBehaviour
{
    public float minY = 1.1f;
    public float maxY = 1.3f;
    public float switchTime = 5f;
    private bool movingUp;
    private float accumTime; 
    
    private Vector3 targetPos;

    private void Start() 
    {
         movingUp = true;
         setTargetPos();
    }

    private void Update() 
    {
         accumTime += Time.deltaTime;

         float desiredY = Mathf.Lerp( movingUp ? minY : maxY, movingUp ? maxY : minY, accumTime/switchTime);
         transform.position = new Vector3( transform.position.x, desiredY, transform.position.z);

         transform.LookAt(targetPos);
         // Only the pitch from LookAt is kept; yaw is forced to 180 degrees and roll to 0.
         transform.rotation = Quaternion.Euler (transform.rotation.eulerAngles.x, 180f, 0);

         if(accumTime >= switchTime)
         {
         	movingUp = !movingUp;
         	accumTime = 0f;
         }
    }

    private void setTargetPos()
    {
    	RaycastHit hit;
		// If the ray hits nothing, targetPos keeps its default value, the world origin.
		if (Physics.Raycast(transform.position, transform.forward, out hit, Mathf.Infinity))
			targetPos = hit.transform.position;
    }
}

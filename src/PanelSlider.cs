/*
 * Drags a pair of anchor values with the left mouse button, clamping each to its own range. The
 * values are public fields that other components can read.
 */
using UnityEngine;

public class PanelSlider : MonoBehaviour {

	private bool mouseButtonClicked;
	private float lastMouseYPos;
	private float lastMouseXPos;
	
	public float minXValue;
	public float maxXValue;
	public float minYValue;
	public float maxYValue;
	public float anchorX;
	public float anchorY;
			
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButton(0))
		{
			// The first pressed frame only records the pointer, so a new press never makes the
			// anchor jump.
			if(!mouseButtonClicked)
			{
				lastMouseYPos = GameInput.MouseY;
				lastMouseXPos = GameInput.MouseX;
				mouseButtonClicked = true;
			}
			else
			{
				if(lastMouseXPos != GameInput.MouseX)
				{
					// The anchor moves with the pointer: a last X of 100 and a current X of 110
					// give anchorX += 10.
					anchorX -= (lastMouseXPos - GameInput.MouseX);
					lastMouseXPos = GameInput.MouseX;
					
					anchorX = Mathf.Clamp(anchorX, minXValue, maxXValue);
				}
				
				if(lastMouseYPos != GameInput.MouseY)
				{
					anchorY -= (lastMouseYPos - GameInput.MouseY);
					lastMouseYPos = GameInput.MouseY;
					
					anchorY = Mathf.Clamp(anchorY, minYValue, maxYValue);
				}
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			mouseButtonClicked = false;
		}
		
	}
}

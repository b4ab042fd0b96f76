/*
 * Shows a shrinking marker above a tile: the normal mark for a selection, or the error mark with a
 * bad-input sound. Start finds both child objects and hides them. A static call then places one
 * mark above the tile, and Update shrinks it to nothing over 0.4 seconds before hiding it. The
 * static instance is set in Start, so the static calls work only after that.
 */
using UnityEngine;

public class MarkManager : MonoBehaviour {
	
	private const float MAX_TIME = 0.4f;
	
	private GameObject mark;
	private GameObject markError;
	private float accumTime;
	private bool playing;
	/// <summary>
	/// One scale is shared by both marks, taken from whichever matching child the loop visits last.
	/// </summary>
	private float originalScale;
	private GameObject curMark;
	private static MarkManager instance;

	void Start()
	{
		instance = this;
		
		Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
		for(int i=0; i<children.Length; i++)
		{
			if(children[i].name == "mark") 
			{
				mark = (children[i] as Transform).gameObject;
				mark.active = false;
				mark.renderer.enabled = true;
				originalScale = mark.transform.localScale.x;
			}
			else if(children[i].name == "markError")
			{
				markError = (children[i] as Transform).gameObject;
				markError.active = false;
				markError.renderer.enabled = true;
				originalScale = markError.transform.localScale.x;
			}
		}
		playing = false;
	}
	
	void Update()
	{
		if(playing)
		{
			accumTime += Time.deltaTime;
			// Falls linearly from 1 to 0. At accumTime 0.1 the factor is 0.75, so x and z are
			// three quarters of originalScale, while y is scaled from 1.
			float scaleFactor =	1 - accumTime / MAX_TIME;
			
			if (accumTime < MAX_TIME)
			{
				curMark.transform.localScale = new Vector3(scaleFactor*originalScale, scaleFactor, scaleFactor*originalScale);
			} else {
				instance.curMark.active = false; // deactivate tile selection
				playing = false;
			}
		}	
	}
	
	public static void ShowTileSelectionOn(Vector3 pos)
	{
		// Showing one mark hides the other, so only the current one stays visible.
		instance.markError.active = false;
		instance.curMark = instance.mark;
		showAnySelectionOn( pos );
	}
	
	public static void ShowErrorSelectionOn(Vector3 pos)
	{
		instance.mark.active = false;
		instance.curMark = instance.markError;
		SoundManager.PlaySound(SoundType.BadInput);
		showAnySelectionOn( pos );
	}
	
	private static void showAnySelectionOn( Vector3 pos)
	{
		instance.curMark.transform.localScale = new Vector3(instance.originalScale, 1, instance.originalScale);
		instance.curMark.transform.position = new Vector3(pos.x, pos.y + 1, pos.z);
		instance.curMark.active = true; // reactivate tile selection
		instance.accumTime = 0f;
		instance.playing = true;
	}
	
	
}

using UnityEngine;

/// <summary>
/// Component form of GUISprite that animates and draws in its own OnGUI, without a finish callback.
/// </summary>
public class GUISpriteGO : MonoBehaviour {

	public GUISpriteManager sprMgm; 
	
	public bool isPlaying;
	public bool inReverse;
	public bool resetAnimWhenFinish;
	
	public int curFrame;
	public int x;
	public int y;
	public float fps = 2; // Initialize on 2 fps

	public bool visible = true;

	public bool isLooped;	
	
	private float accumTime;
    
	// Use this for initialization
	void Start () {
	    accumTime = 0.0f;
	}
	
	/// <summary>
	/// OnGUI runs several times per frame; only the repaint pass adds deltaTime, so the rate is fps.
	/// </summary>
	void OnGUI () {
		
		if (isPlaying)
		{
	        if (Event.current.type == EventType.Repaint)
	        	accumTime += Time.deltaTime;
		
			if (accumTime >= (1.0f / fps))
			{
				if(!inReverse)
				{
					curFrame++;
					if(curFrame == sprMgm.frameCount)
					{
						if(isLooped)
							curFrame = 0; // Loop the animation from first frame
						else
						{
							// Do not loop the animation
							if(resetAnimWhenFinish)
								curFrame = 0;
							else
								curFrame = sprMgm.frameCount - 1;
							
							isPlaying = false;
						}
					}
				}
				else
				{
					// Animation is in reverse
					curFrame--;
					if(curFrame == -1)
					{
						if(isLooped)
							curFrame = sprMgm.frameCount - 1;
						else
						{
							// Do not loop the animation
							if(resetAnimWhenFinish)
								curFrame = sprMgm.frameCount - 1;
							else
								curFrame = 0;
						
							isPlaying = false;
						}
						
					}
				}
					
				accumTime = 0.0f;
			}
		}

		if (visible)
		{
			sprMgm.DrawSprite(x, y, curFrame);
		}

	}
	
	/// <summary>
	/// Keeps curFrame, so play resumes where it stopped.
	/// </summary>
	public void Play(bool loop) {
		isPlaying = true;
		isLooped = loop;
		accumTime = 0.0f;
	}
	
	public void Stop() {
		isPlaying = false;
	}
}

using UnityEngine;

/// <summary>
/// A plain object; its owner must call Update and Draw, e.g. from OnGUI.
/// </summary>
public class GUISprite {

	public GUISpriteManager sprMgm; 
	
	public float fps = 5;
	
	public bool isPlaying;
	public bool inReverse;
	public bool resetAnimWhenFinish;
	public bool disableOnFinish;
	
	public bool enabled = true;
	public bool visible = true;
	
	public bool isLooped;	
	
	public int curFrame;
	public int x;
	public int y;
	
	private float accumTime;
	
	private OnAnimationFinish _cbOnFinish;
	
	// Called every time Update() should be called
	public void Update() {
		
		if (!enabled)
			return;
		
		if (isPlaying)
		{
	        accumTime += Time.deltaTime;
		
			// At most one frame advances per call, and the leftover time is dropped; at 5 fps each
			// frame needs 0.2 s.
			if (accumTime >= (1.0f / fps))
			{
				if(!inReverse)
				{
					curFrame++;
					// frameCount comes from the manager, so its Start must have run first.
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
							
							// Stopped before the callback so the callback may call Play again.
							isPlaying = false;
							
							if(disableOnFinish)
								enabled = false;
								
							if(_cbOnFinish != null)
								_cbOnFinish();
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
							
							if(disableOnFinish)
								enabled = false;
							if(_cbOnFinish != null)
								_cbOnFinish();
						}
						
					}
				}
					
				accumTime = 0.0f;
			}
		}
	}
	
	// Called every time Draw() should be called
	public void Draw() {
		if (visible)
		{
			sprMgm.DrawSprite(x, y, curFrame);
		}
	}
	
	public void Play() {
		Play(false, null);
	}

	public void Play(bool loop) {
		Play (loop, null);
	}
	
	/// <summary>
	/// Always restarts at the first frame, or at the last when inReverse is set.
	/// </summary>
	public void Play(bool loop, OnAnimationFinish cb) {
		enabled = true;
		isPlaying = true;
		isLooped = loop;
		accumTime = 0.0f;
		curFrame = inReverse ? sprMgm.frameCount - 1 : 0;
		_cbOnFinish = cb;
	}
	
	public void Stop() {
		isPlaying = false;
	}
	
	public int width
	{
		get { return (sprMgm.sprWidth); }
	}
	
	public int height
	{
		get { return (sprMgm.sprHeight); }
	}
}

/*
 * Draws a back arrow in the bottom-left corner and runs a callback shortly after it is pressed or
 * Escape is hit. A press switches the button to CLICKED and plays a click sound. Once 0.3 seconds
 * of repaint time have passed, the button returns to IDLE and fires the callback. The static skin
 * gs must be set before the first Draw.
 */
using UnityEngine;

public class BackButton
{

	/// <summary>
	/// Default size. The iPhone 4 screen check in the constructor enlarges it to 120 by 83.
	/// </summary>
	private int BACK_BUTTON_WIDTH = 71;
	private int BACK_BUTTON_HEIGHT = 49;
	
	private const float CLICK_DELAY = 0.3f;
	
	private GUIStyle butStyle;
	private Rect rct;
	private float accumTime;
	
	private OnMenuItemClick fnCb;
	
	private enum eSTATUS
	{
		IDLE,
		CLICKED,
		DISABLED,
	};
	
	public static GUISkin gs;
	
	private eSTATUS status;
	
	public BackButton(OnMenuItemClick fn)
	{
		if (ConfigParams.ScreenIsIPhone4())
		{
					BACK_BUTTON_WIDTH = 120;
					BACK_BUTTON_HEIGHT = 83;
		}
		
		rct = new Rect(0, Screen.height - BACK_BUTTON_HEIGHT, BACK_BUTTON_WIDTH, BACK_BUTTON_HEIGHT);
		status = eSTATUS.IDLE;
		fnCb = fn;
	}
	
	public bool Enabled
	{
		get { return status != eSTATUS.DISABLED; }
		// Setting true while CLICKED returns to IDLE without calling the callback, which drops the
		// pending click.
		set 
		{ 
			if (value)
			{
				status = eSTATUS.IDLE;
			}
			else
			{
				status = eSTATUS.DISABLED;
			}	
		}
	}
	
	public void Draw( OnMenuItemClick fn)
	{
		fnCb = fn;
		Draw(true);
	}
	
	public void Draw()
	{
		Draw(true);
	}
	
	public void Draw(bool canClick)
	{
		if (butStyle == null)
		{
			butStyle = gs.GetStyle("backArrow");
		}

		switch (status)
		{
			case eSTATUS.DISABLED:
				GUI.Button(rct, string.Empty, gs.GetStyle("backArrowDis"));
			break;
			
			case eSTATUS.IDLE:
				if (canClick)
				{
					if (GUI.Button(rct, string.Empty, butStyle) || Input.GetKeyDown(KeyCode.Escape))
					{
						status = eSTATUS.CLICKED;
						accumTime = 0f;
						
						if (Application.loadedLevelName.StartsWith("Level"))
						{
							SoundManager.PlaySound(SoundType.ButtonClick);
						}
						else
						{
							SoundManager.PlaySound(SoundType.UIClick);
						}
					}
				}
				else
				{
					GUI.Button(rct, string.Empty, gs.GetStyle("backArrowDis"));
				}
			break;
			
			case eSTATUS.CLICKED:
				GUI.Button(rct, string.Empty, butStyle);
				// OnGUI runs several times per frame, so time is added only on Repaint events,
				// giving one deltaTime per frame.
				if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
				if (accumTime >= CLICK_DELAY)
				{
					status = eSTATUS.IDLE;
					if (fnCb != null)
					{
						fnCb();
					}
				}
			break;
		}
	}
}

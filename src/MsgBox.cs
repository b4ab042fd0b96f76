/*
 * Timed message dialog drawn by its owner from OnGUI. Show sets the text key, an optional icon, a
 * timeout and a close callback. Update adds frame time while the dialog is showing. Draw closes
 * the dialog and calls the callback either when the OK button is pressed or when the timeout
 * passes.
 */
using UnityEngine;

public class MsgBox : MonoBehaviour
{
	private const int BUTTON_WIDTH = 280;
	private const int BUTTON_HEIGHT = 38;

	public Texture backdrop;
	public GUISkin gs;

	private event OnCloseMsgBox _onClose;

	private float accumTime;
	private Texture texIcon;
	private StringConsts msgt;
	private float totalTime;
	private bool isEnabled;

	private void Start()
	{
	}

	/// <summary>
	/// Time accumulates only while the box is showing and the component is enabled.
	/// </summary>
	private void Update()
	{
		if(isEnabled)
		{
			accumTime += Time.deltaTime;
		}
	}

	public void Draw()
	{
		if(isEnabled)
		{
			// With time 0 the first Draw closes the box at once, since 0 < 0 is false.
			if( accumTime < totalTime )
			{
				int px = (Screen.width >> 1) - (backdrop.width >> 1);
				int py = (Screen.height >> 1) - (backdrop.height >> 1);
				GUI.DrawTexture(new Rect(px, py, backdrop.width, backdrop.height), backdrop, ScaleMode.StretchToFill);

				GUI.BeginGroup(new Rect(px, py, backdrop.width, backdrop.height));
					if (texIcon != null)
					{
						GUI.DrawTexture(new Rect(10, 30, texIcon.width, texIcon.height), texIcon);
						// The icon sits at (10,30), and the text starts 60 pixels in so it clears
						// the icon.
						StringUtil.DrawLabel(new Rect(5+55, 0, backdrop.width-10-60, backdrop.height-BUTTON_HEIGHT), msgt, gs.GetStyle("achievementTitle"));
					}
					else
					{
						StringUtil.DrawLabel(new Rect(5, 0, backdrop.width-10, backdrop.height-BUTTON_HEIGHT), msgt, gs.GetStyle("achievementTitle"));
					}

					// A button with an empty caption, with the OK label drawn over it afterwards.
					if( GUI.Button(new Rect(backdrop.width/2-BUTTON_WIDTH/2+1,backdrop.height-BUTTON_HEIGHT-20,BUTTON_WIDTH,BUTTON_HEIGHT),"") )
					{
						isEnabled = false;
						SoundManager.PlaySound(SFX.CLICK);
						if( _onClose != null )
						{
							_onClose();
						}
					}
					StringUtil.DrawLabel(new Rect(backdrop.width/2-BUTTON_WIDTH/2,backdrop.height-BUTTON_HEIGHT-20,BUTTON_WIDTH,BUTTON_HEIGHT), StringConsts.MENU_OK, gs.GetStyle("ObjectiveTitle"));
				GUI.EndGroup();

			}
			else
			{
				// On timeout the box plays the same click sound and calls the same callback as
				// pressing OK.
				isEnabled = false;
				SoundManager.PlaySound(SFX.CLICK);
				if( _onClose != null )
				{
					_onClose();
				}
				// Disabling the component stops Update until the next Show enables it again.
				enabled = false;
			}
		}
	}

	/// <summary>
	/// Replaces any earlier handler and restarts the timer, so calling it again while showing
	/// restarts the message.
	/// </summary>
	public void Show(StringConsts msg, float time, OnCloseMsgBox onClose, Texture texIcon)
	{
		_onClose = onClose;
		msgt = msg;
		totalTime = time;
		accumTime = 0f;

		enabled = true;
		isEnabled = true;

		this.texIcon = texIcon;
	}

	public void Show(StringConsts msg, float time, OnCloseMsgBox onClose)
	{
		Show(msg, time, onClose, null);
	}

	public bool IsShowing()
	{
		return isEnabled;
	}
}

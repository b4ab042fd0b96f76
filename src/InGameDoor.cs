/*
 * Draws a full-screen curtain of two sheets that slide together to cover the view and apart to
 * reveal it, either from left and right or from top and bottom. Start picks textures for the
 * screen and parks the sheets closed. GetIn and GetOut only store a callback and a start state.
 * Update then animates the sheets frame by frame while OnGUI draws them where they are, and the
 * callback runs once when the slide ends.
 */
using UnityEngine;

public class InGameDoor : MonoBehaviour
{
	/// <summary>
	/// GET_IN and GET_OUT last one frame and snap the sheets to their start positions; the GETTING
	/// states animate; IN is closed, NONE is open, and Update does nothing in either.
	/// </summary>
	private enum State
	{
		NONE,
		GET_IN,
		GET_OUT,
		GETTING_IN,
		GETTING_OUT,
		IN
	}

	public string doorType1;

	public string doorType2;

	private Texture texDoor;

	private Texture texDoor2;

	/// <summary>
	/// Pixels each lateral sheet reaches past the screen centre, so closed sheets overlap by twice
	/// this value.
	/// </summary>
	public int lateralOverXPenetration;

	private InGameDoor.State _state;

	private float leftSheetXPos;

	private float rightSheetXPos;

	private float topSheetYPos;

	private float botSheetYPos;

	public bool flipY = true;

	private int sndMovingId;

	private OnDone _cb;

	private float moveSpeed;

	public bool lateral = true;

	private void Start()
	{
		// The texture name is doorType1 plus a screen suffix: RD, 400, HD for a 1024-wide screen,
		// otherwise LD, under Doors in Resources.
		if ( ConfigParams.ScreenIsIPhone4() )
		{
			texDoor = (Resources.Load(string.Format("Doors/{0}RD", this.doorType1), typeof(Texture2D)) as Texture);
		}
		else if ( ConfigParams.ScreenIsAndroidRD() )
		{
			texDoor = (Resources.Load(string.Format("Doors/{0}400", this.doorType1), typeof(Texture2D)) as Texture);
		}
		else if(Screen.width == 1024)
		{
			texDoor = (Resources.Load(string.Format("Doors/{0}HD", this.doorType1), typeof(Texture2D)) as Texture);
		}
		else
		{
			texDoor = (Resources.Load(string.Format("Doors/{0}LD", this.doorType1), typeof(Texture2D)) as Texture);
		}
		// The second texture is loaded only when doorType2 is set, and only vertical mode draws
		// it, as the bottom sheet.
		if (this.doorType2 != string.Empty)
		{
			if ( ConfigParams.ScreenIsIPhone4() )
			{
				texDoor2 = (Resources.Load(string.Format("Doors/{0}RD", this.doorType2), typeof(Texture2D)) as Texture);
			}
			else if ( ConfigParams.ScreenIsAndroidRD() )
			{
				texDoor2 = (Resources.Load(string.Format("Doors/{0}400", this.doorType2), typeof(Texture2D)) as Texture);
			}
			else if(Screen.width == 1024)
			{
				this.texDoor2 = (Resources.Load(string.Format("Doors/{0}HD", this.doorType2), typeof(Texture2D)) as Texture);
			}
			else
			{
				this.texDoor2 = (Resources.Load(string.Format("Doors/{0}LD", this.doorType2), typeof(Texture2D)) as Texture);
			}
		}
		if (this.lateral)
		{
			// Closed left position is centre minus texture width plus overlap: a 960-wide screen,
			// a 500-wide texture and overlap 20 give 480 - 500 + 20 = 0, covering 0 to 500.
			this.leftSheetXPos = (float)(Screen.width >> 1) - (float)this.texDoor.width + (float)this.lateralOverXPenetration;
			// The right sheet is drawn with negative width, so this x is its right edge; the same
			// numbers give 960, covering 460 to 960.
			this.rightSheetXPos = (float)Screen.width - ((float)(Screen.width >> 1) - (float)this.texDoor.width + (float)this.lateralOverXPenetration);
		}
		else
		{
			this.topSheetYPos = 0f;
			this.botSheetYPos = (float)Screen.height - (float)this.texDoor.height;
		}
		this._state = InGameDoor.State.IN;
		// Both modes move at half the screen width per second: 480 on a 960 screen, so a 500-pixel
		// slide takes about a second.
		this.moveSpeed = Screen.width / 2f;
	}

	private void OnGUI()
	{
		GUI.depth = -10;
		if (this.lateral)
		{
			float width = this.texDoor.width;
			float height = Screen.height;
			GUI.DrawTexture(new Rect(this.leftSheetXPos, 0f, width, height), this.texDoor);
			GUI.DrawTexture(new Rect(this.rightSheetXPos, (!this.flipY) ? 0 : Screen.height, -width, (!this.flipY) ? height : -height), this.texDoor, ScaleMode.StretchToFill);
		}
		else
		{
			float width = Screen.width;
			float height = this.texDoor.height;
			GUI.DrawTexture(new Rect(0f, this.botSheetYPos, width, height), this.texDoor2);
			GUI.DrawTexture(new Rect(0f, this.topSheetYPos, width, height), this.texDoor);
		}
	}

	private void Update()
	{
		if (this.lateral)
		{
			int doorWidth = this.texDoor.width;
			switch (this._state)
			{
			// Snaps both sheets just off screen and starts the moving sound, keeping its id so the
			// sound can be stopped when the slide ends.
			case InGameDoor.State.GET_IN:
				this.leftSheetXPos = -doorWidth;
				this.rightSheetXPos = Screen.width + doorWidth;
				this.sndMovingId = SoundManager.PlaySound(13);
				this._state = InGameDoor.State.GETTING_IN;
				break;
			case InGameDoor.State.GETTING_IN:
				this.leftSheetXPos += Time.deltaTime * this.moveSpeed;
				this.rightSheetXPos -= Time.deltaTime * this.moveSpeed;
				// Clamping to the closed position stops a long frame from overshooting, and the
				// state leaves GETTING_IN before the callback, so the callback runs only once.
				if (this.leftSheetXPos >= (Screen.width >> 1) - doorWidth + this.lateralOverXPenetration)
				{
					this.leftSheetXPos = (Screen.width >> 1) - doorWidth + this.lateralOverXPenetration;
					this.rightSheetXPos = (float)Screen.width - ((float)(Screen.width >> 1) - (float)this.texDoor.width + (float)this.lateralOverXPenetration);
					this._state = InGameDoor.State.IN;
					SoundManager.StopSound(this.sndMovingId);
					SoundManager.PlaySound(14);
					if (this._cb != null)
					{
						this._cb();
					}
				}
				break;
			case InGameDoor.State.GET_OUT:
				this.leftSheetXPos = (Screen.width >> 1) - doorWidth + this.lateralOverXPenetration;
				this.rightSheetXPos = (float)Screen.width - ((float)(Screen.width >> 1) - (float)this.texDoor.width + (float)this.lateralOverXPenetration);
				this._state = InGameDoor.State.GETTING_OUT;
				this.sndMovingId = SoundManager.PlaySound(13);
				break;
			case InGameDoor.State.GETTING_OUT:
				this.leftSheetXPos -= Time.deltaTime * this.moveSpeed;
				this.rightSheetXPos += Time.deltaTime * this.moveSpeed;
				// Opening ends when the left sheet is fully off screen; no closing sound plays,
				// and OnGUI keeps drawing the sheets out of view.
				if (this.leftSheetXPos <= -doorWidth)
				{
					this.leftSheetXPos = -doorWidth;
					this.rightSheetXPos = Screen.width + doorWidth;
					this._state = InGameDoor.State.NONE;
					SoundManager.StopSound(this.sndMovingId);
					if (this._cb != null)
					{
						this._cb();
					}
				}
				break;
			}
		}
		else
		{
			int height = this.texDoor.height;
			switch (this._state)
			{
			case InGameDoor.State.GET_IN:
				this.topSheetYPos = (float)(-(float)this.texDoor.height);
				this.botSheetYPos = (float)Screen.height;
				this.sndMovingId = SoundManager.PlaySound(13);
				this._state = InGameDoor.State.GETTING_IN;
				break;
			case InGameDoor.State.GETTING_IN:
				this.topSheetYPos += Time.deltaTime * this.moveSpeed;
				this.botSheetYPos -= Time.deltaTime * this.moveSpeed;
				// Only the top sheet is tested; the bottom one moves the same distance each frame,
				// from Screen.height up to Screen.height minus the texture height.
				if (this.topSheetYPos >= 0f)
				{
					this.topSheetYPos = 0f;
					this.botSheetYPos = (float)Screen.height - (float)this.texDoor.height;
					this._state = InGameDoor.State.IN;
					SoundManager.StopSound(this.sndMovingId);
					SoundManager.PlaySound(14);
					if (this._cb != null)
					{
						this._cb();
					}
				}
				break;
			case InGameDoor.State.GET_OUT:
				this.topSheetYPos = 0f;
				this.botSheetYPos = (float)Screen.height - (float)this.texDoor.height;
				this._state = InGameDoor.State.GETTING_OUT;
				this.sndMovingId = SoundManager.PlaySound(13);
				break;
			case InGameDoor.State.GETTING_OUT:
				this.topSheetYPos -= Time.deltaTime * this.moveSpeed;
				this.botSheetYPos += Time.deltaTime * this.moveSpeed;
				if (this.topSheetYPos <= (float)(-(float)this.texDoor.height))
				{
					this.topSheetYPos = -height;
					this.botSheetYPos = (float)Screen.height;
					this._state = InGameDoor.State.NONE;
					SoundManager.StopSound(this.sndMovingId);
					if (this._cb != null)
					{
						this._cb();
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Slides the sheets together; it replaces any pending callback, and a slide already running
	/// restarts from the open position on the next Update.
	/// </summary>
	public void GetIn(OnDone cb)
	{
		this._cb = cb;
		this._state = InGameDoor.State.GET_IN;
	}

	/// <summary>
	/// Slides the sheets apart from the closed position, replacing any earlier callback.
	/// </summary>
	public void GetOut(OnDone cb)
	{
		this._cb = cb;
		this._state = InGameDoor.State.GET_OUT;
	}
}

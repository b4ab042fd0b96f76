/*
 * Shows a four-page help screen that the player swipes through sideways or taps to advance, with a
 * back button that either closes it inside the game HUD or loads the main menu scene. Start picks
 * the help textures for the screen class. Update turns mouse presses into a drag offset or a tap.
 * OnGUI maps the current page to its neighbours and passes them to drawHelpPages, which eases a
 * released drag to rest or onto the next page and then draws the visible pages. Update and the
 * draw code share leftPos, firstPageX, flipingPage and showingHelpPage, so they must stay in step.
 */
using UnityEngine;

public class HowToPlayHD : MonoBehaviour
{
	private void Start()
	{
		if (!Strings.IsLoaded())
		{
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		// The shared skin is assigned before the button is built. drawLoadingScreen also reads its
		// styles from this skin.
		BackButton.gs = this.gs;
		this.backButton = new BackButton(new OnMenuItemClick(this.onBackClicked));
		this.showingHelpPage = 1;
		this._menuState = HowToPlayHD.State.NORMAL;
		// One texture per help page, indexed 0 to 3, while showingHelpPage runs from 1 to 4. The
		// LD branch loads only these four textures and leaves the panel and the page dots unset.
		this.helpIcons = new Texture[4];
		if (ConfigParams.ScreenIsAndroidRD())
		{
			this.helpPanel = (Resources.Load("Help/Android/HelpboxBkg", typeof(Texture2D)) as Texture);
			this.helpIcons[0] = (Resources.Load("Help/Android/Page1", typeof(Texture2D)) as Texture);
			this.helpIcons[1] = (Resources.Load("Help/Android/Page2", typeof(Texture2D)) as Texture);
			this.helpIcons[2] = (Resources.Load("Help/Android/Page3", typeof(Texture2D)) as Texture);
			this.helpIcons[3] = (Resources.Load("Help/Android/Page4", typeof(Texture2D)) as Texture);
			this.whitePoint = (Resources.Load("Help/Android/whitepoint", typeof(Texture2D)) as Texture);
			this.blackPoint = (Resources.Load("Help/Android/blackpoint", typeof(Texture2D)) as Texture);
		}
		else if (ConfigParams.ScreenIsHD() || ConfigParams.ScreenIsIPhone4())
		{
			this.helpPanel = (Resources.Load("Help/RD/HelpboxBkg", typeof(Texture2D)) as Texture);
			this.helpIcons[0] = (Resources.Load("Help/RD/Page1", typeof(Texture2D)) as Texture);
			this.helpIcons[1] = (Resources.Load("Help/RD/Page2", typeof(Texture2D)) as Texture);
			this.helpIcons[2] = (Resources.Load("Help/RD/Page3", typeof(Texture2D)) as Texture);
			this.helpIcons[3] = (Resources.Load("Help/RD/Page4", typeof(Texture2D)) as Texture);
			this.whitePoint = (Resources.Load("Help/RD/whitepoint", typeof(Texture2D)) as Texture);
			this.blackPoint = (Resources.Load("Help/RD/blackpoint", typeof(Texture2D)) as Texture);
		}
		else
		{
			this.helpIcons[0] = (Resources.Load("Help/LD/Page1", typeof(Texture2D)) as Texture);
			this.helpIcons[1] = (Resources.Load("Help/LD/Page2", typeof(Texture2D)) as Texture);
			this.helpIcons[2] = (Resources.Load("Help/LD/Page3", typeof(Texture2D)) as Texture);
			this.helpIcons[3] = (Resources.Load("Help/LD/Page4", typeof(Texture2D)) as Texture);
		}
	}

	/// <summary>
	/// Each re-enable, including after onBackClicked disables the component inside the HUD,
	/// restarts on page 1 at rest and restarts the two-frame input delay.
	/// </summary>
	private void OnEnable()
	{
		this.showingHelpPage = 1;
		this._menuState = HowToPlayHD.State.NORMAL;
		this.updateCount = 0;
	}

	private void OnGUI()
	{
		GUI.depth = -10;
		// Page n is drawn with neighbours n-2 and n as array indices, and -1 marks a missing
		// neighbour. For example, page 1 gives (-1, 0, 1) and page 4 gives (2, 3, -1).
		if (this.showingHelpPage != 1)
		{
			if (this.showingHelpPage != 2)
			{
				if (this.showingHelpPage != 3)
				{
					if (this.showingHelpPage == 4)
					{
						this.drawHelpPages(2, 3, -1);
					}
				}
				else
				{
					this.drawHelpPages(1, 2, 3);
				}
			}
			else
			{
				this.drawHelpPages(0, 1, 2);
			}
		}
		else
		{
			this.drawHelpPages(-1, 0, 1);
		}
		// The back button is drawn after the pages so it sits on top of them. The loading overlay
		// comes last so it covers everything.
		this.backButton.Draw();
		if (this._menuState == HowToPlayHD.State.LOADING)
		{
			this.drawLoadingScreen();
		}
	}

	private void Update()
	{
		// The first two Update calls after enabling ignore the mouse, so a press or release in
		// those frames neither starts a drag nor counts as a tap.
		if (this.updateCount < 2)
		{
			this.updateCount++;
		}
		else
		{
			if (Input.GetMouseButtonDown(0))
			{
				this.firstMousePosX = GameInput.MouseX;
				this.firstTime = Time.realtimeSinceStartup;
				this.flipingPage = false;
			}
			if (Input.GetMouseButtonUp(0))
			{
				// Releases in the bottom 50 pixels do not turn the page, because the back button sits
				// there and handles its own click; they only end the drag, leaving the page at rest.
				if (Input.mousePosition.y < 50f)
				{
					this.firstMousePosX = 0f;
					this.leftPos = 0f;
					return;
				}
				this.firstMousePosX = 0f;
				this.accumTime = 0f;
				// A tap is a release under one second after the press with less than 10 px of
				// horizontal drag. It advances one page. On the last page (4, equal to
				// helpIcons.Length) it leaves the screen instead.
				if (Time.realtimeSinceStartup - this.firstTime < 1f && Mathf.Abs(this.firstPageX) < 10f)
				{
					if (this.showingHelpPage < this.helpIcons.Length)
					{
						this.flipingPage = false;
						this.firstMousePosX = 0f;
						this.leftPos = 0f;
						this.showingHelpPage++;
						return;
					}
					this.showingHelpPage = 0;
					this.onBackClicked();
				}
				else
				{
					// A longer or wider drag hands control to drawHelpPages. There the drag either
					// springs back or completes a page turn.
					this.flipingPage = true;
				}
			}
			if (this.firstMousePosX != 0f)
			{
				// The page follows the finger. For example, a press at x=500 followed by moving to
				// x=380 gives an offset of -120, shifting the page 120 px left.
				this.firstPageX = GameInput.MouseX - this.firstMousePosX;
				this.leftPos = this.firstPageX;
			}
		}
	}

	private void drawHelpPages(int prevPage, int page, int nextPage)
	{
		int width = Screen.width;
		// accumTime grows only on Repaint events, because OnGUI runs several times per frame.
		// Mathf.Lerp clamps its t at 1, so each animation below lasts about one second.
		if (this.flipingPage)
		{
			if (Event.current.type == EventType.Repaint)
			{
				this.accumTime += Time.deltaTime;
			}
			// With width 800 the threshold is 200. A release at -150 eases back to 0, while a
			// release at -300 slides toward -800 and turns the page once past -790.
			if (-(width >> 2) <= this.leftPos && this.leftPos <= width >> 2)
			{
				this.leftPos = Mathf.Lerp(this.firstPageX, 0f, this.accumTime);
			}
			else if (this.leftPos < -(width >> 2))
			{
				this.leftPos = Mathf.Lerp(this.firstPageX, -width, this.accumTime);
				// After the turn, the page that was nextPage becomes current. It is drawn at rest
				// this event, and the return skips the normal draw, which would use stale indices.
				if (this.leftPos < -(width - 10) && this.showingHelpPage < 4)
				{
					this.flipingPage = false;
					this.firstMousePosX = 0f;
					this.leftPos = 0f;
					this.showingHelpPage++;
					if (Screen.width > 600)
					{
						this.drawHelpPageHD(nextPage, 0);
					}
					else
					{
						this.drawHelpPage(nextPage, 0);
					}
					return;
				}
			}
			else if (this.leftPos > width >> 2)
			{
				this.leftPos = Mathf.Lerp(this.firstPageX, width, this.accumTime);
				if (this.leftPos > width - 10 && this.showingHelpPage > 1)
				{
					this.flipingPage = false;
					this.firstMousePosX = 0f;
					this.leftPos = 0f;
					this.showingHelpPage--;
					if (Screen.width > 600)
					{
						this.drawHelpPageHD(prevPage, 0);
					}
					else
					{
						this.drawHelpPage(prevPage, 0);
					}
					return;
				}
			}
		}
		// On page 1 (no prevPage) the offset cannot go right of 0, and on page 4 (no nextPage) it
		// cannot go left of 0. This keeps the edge pages from sliding off to nothing.
		this.leftPos = Mathf.Clamp(this.leftPos, (nextPage != -1) ? -width : 0, (prevPage != -1) ? width : 0);
		if (Screen.width > 600)
		{
			this.drawHelpPageHD(page, (int)this.leftPos);
			// Only one neighbour is ever visible. A negative offset shows the next page on the
			// right, one screen width away, and a positive offset shows the previous page on the
			// left.
			if (nextPage != -1 && this.leftPos < 0f)
			{
				this.drawHelpPageHD(nextPage, (int)(this.leftPos + width));
			}
			else if (prevPage != -1 && this.leftPos > 0f)
			{
				this.drawHelpPageHD(prevPage, (int)(this.leftPos - width));
			}
		}
		else
		{
			this.drawHelpPage(page, (int)this.leftPos);
			if (nextPage != -1 && this.leftPos < 0f)
			{
				this.drawHelpPage(nextPage, (int)(this.leftPos + width));
			}
			else if (prevPage != -1 && this.leftPos > 0f)
			{
				this.drawHelpPage(prevPage, (int)(this.leftPos - width));
			}
		}
	}

	/// <summary>
	/// Low-resolution layout: the page texture is drawn at its own size at x. The text lines start
	/// 70 px in and sit at y 230, 250 and 270. Each line's width reaches the right screen edge.
	/// </summary>
	private void drawHelpPage(int pageNum, int x)
	{
		GUI.DrawTexture(new Rect(x, 0f, this.helpIcons[pageNum].width, this.helpIcons[pageNum].height), this.helpIcons[pageNum], ScaleMode.StretchToFill);
		int top = 230;
		int left = 70;
		int lineHeight = 40;
		switch (pageNum)
		{
		case 0:
			StringUtil.DrawLabel(new Rect(x + left, top, Screen.width - (x + left), lineHeight), StringConsts.HELP1_LINE_1, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 20, Screen.width - (x + left), lineHeight), StringConsts.HELP1_LINE_2, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 40, Screen.width - (x + left), lineHeight), StringConsts.HELP1_LINE_3, this.textHelp, this.textHelpBack);
			break;
		case 1:
			StringUtil.DrawLabel(new Rect(x + left, top, Screen.width - (x + left), lineHeight), StringConsts.HELP2_LINE_1, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 20, Screen.width - (x + left), lineHeight), StringConsts.HELP2_LINE_2, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 40, Screen.width - (x + left), lineHeight), StringConsts.HELP2_LINE_3, this.textHelp, this.textHelpBack);
			break;
		case 2:
			StringUtil.DrawLabel(new Rect(x + left, top, Screen.width - (x + left), lineHeight), StringConsts.HELP3_LINE_1, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 20, Screen.width - (x + left), lineHeight), StringConsts.HELP3_LINE_2, this.textHelp, this.textHelpBack);
			StringUtil.DrawLabel(new Rect(x + left, top + 40, Screen.width - (x + left), lineHeight), StringConsts.HELP3_LINE_3, this.textHelp, this.textHelpBack);
			break;
		case 3:
			StringUtil.DrawLabel(new Rect(x + left, top, Screen.width - (x + left), lineHeight), StringConsts.HELP4_LINE_1, this.textHelp, this.textHelpBack);
			// The last page has only two lines, placed at the first and third rows.
			StringUtil.DrawLabel(new Rect(x + left, top + 40, Screen.width - (x + left), lineHeight), StringConsts.HELP4_LINE_2, this.textHelp, this.textHelpBack);
			break;
		}
	}

	private void drawHelpPageHD(int pageNum, int x)
	{
		// The panel is centred on screen and then shifted by the drag offset x.
		GUI.DrawTexture(new Rect((float)(x + (Screen.width >> 1) - (this.helpPanel.width >> 1)), (float)((Screen.height >> 1) - (this.helpPanel.height >> 1)), (float)this.helpPanel.width, (float)this.helpPanel.height), this.helpPanel);
		float textWidth = 560f;
		float textScale = 1f;
		if (ConfigParams.ScreenIsAndroidRD())
		{
			// Android RD text uses textScale = 0.8 as the last argument of DrawLabel, and Android RD
			// and tablet screens use a narrower 400 px column.
			textScale = 0.8f;
		}
		float iconX = x + (Screen.width >> 1) - 390;
		// The icon row uses the first page's height for every page, so it is correct only while
		// all page icons share that height.
		float iconY = (Screen.height >> 1) - (this.helpIcons[0].height >> 1);
		float textX = x + (Screen.width >> 1) - 124;
		if (ConfigParams.ScreenIsAndroidRD() || ConfigParams.ScreenIsAndroidTablet())
		{
			textWidth = 400f;
			iconX = x + (Screen.width >> 1) - 310;
			textX = x + (Screen.width >> 1) - 100;
		}
		switch (pageNum)
		{
		case 0:
			GUI.DrawTexture(new Rect(iconX, iconY, this.helpIcons[0].width, this.helpIcons[0].height), this.helpIcons[0]);
			// Text rows start 160 px above the screen centre and step down 110 px. The last page's
			// second line skips a row, 220 px down.
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160, textWidth, 120f), StringConsts.HELP1_LINE_1, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f, textWidth, 120f), StringConsts.HELP1_LINE_2, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f + 110f, textWidth, 120f), StringConsts.HELP1_LINE_3, this.textHelpRD, this.textHelpBlackRD, textScale);
			break;
		case 1:
			GUI.DrawTexture(new Rect(iconX, iconY, this.helpIcons[1].width, this.helpIcons[1].height), this.helpIcons[1]);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160, textWidth, 120f), StringConsts.HELP2_LINE_1, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f, textWidth, 120f), StringConsts.HELP2_LINE_2, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f + 110f, textWidth, 120f), StringConsts.HELP2_LINE_3, this.textHelpRD, this.textHelpBlackRD, textScale);
			break;
		case 2:
			GUI.DrawTexture(new Rect(iconX, iconY, this.helpIcons[2].width, this.helpIcons[2].height), this.helpIcons[2]);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160, textWidth, 120f), StringConsts.HELP3_LINE_1, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f, textWidth, 120f), StringConsts.HELP3_LINE_2, this.textHelpRD, this.textHelpBlackRD, textScale);
			StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 110f + 110f, textWidth, 120f), StringConsts.HELP3_LINE_3, this.textHelpRD, this.textHelpBlackRD, textScale);
			break;
		case 3:
			GUI.DrawTexture(new Rect(iconX, iconY, this.helpIcons[3].width, this.helpIcons[3].height), this.helpIcons[3]);
			// Android and iPhone builds show HELP4_LINE_1, and all other platforms show the _WIN
			// variant.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160, textWidth, 120f), StringConsts.HELP4_LINE_1, this.textHelpRD, this.textHelpBlackRD, textScale);
				StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 220f, textWidth, 120f), StringConsts.HELP4_LINE_2, this.textHelpRD, this.textHelpBlackRD, textScale);
			}
			else
			{
				StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160, textWidth, 120f), StringConsts.HELP4_LINE_1_WIN, this.textHelpRD, this.textHelpBlackRD, textScale);
				StringUtil.DrawLabel(new Rect(textX, (Screen.height >> 1) - 160 + 220f, textWidth, 120f), StringConsts.HELP4_LINE_2, this.textHelpRD, this.textHelpBlackRD, textScale);
			}
			break;
		}
		// The dots do not take x, so they stay fixed while the pages slide. They are drawn again
		// for each page drawn in the same event.
		this.drawPoints();
	}

	private void drawLoadingScreen()
	{
		GUI.DrawTexture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), this.texShadowBox);
		GUI.DrawTexture(new Rect(0f, (float)((Screen.height >> 1) - 30), (float)Screen.width, 60f), this.texShadowBox);
		StringUtil.DrawLabel(new Rect(0f, (float)((Screen.height >> 1) - 30), (float)Screen.width, (float)Screen.height), StringConsts.MENU_LOADING, this.gs.GetStyle("mainMenuLabelRed"), this.gs.GetStyle("mainMenuLabelBkg"));
	}

	private void drawPoints()
	{
		float step = this.whitePoint.width + 16f;
		// Worked example with a dot 20 px wide: step = 36, so the first dot sits at centre - 76
		// and the others at centre - 40, - 4 and + 32.
		float left = (Screen.width >> 1) - this.whitePoint.width * 2f - step;
		float top = Screen.height - 40f;
		float width = (float)this.whitePoint.width;
		float height = (float)this.whitePoint.height;
		// The dot for the current page is white and the other three are black.
		GUI.DrawTexture(new Rect(left, top, width, height), (this.showingHelpPage != 1) ? this.blackPoint : this.whitePoint);
		GUI.DrawTexture(new Rect(left + step, top, width, height), (this.showingHelpPage != 2) ? this.blackPoint : this.whitePoint);
		GUI.DrawTexture(new Rect(left + step * 2f, top, width, height), (this.showingHelpPage != 3) ? this.blackPoint : this.whitePoint);
		GUI.DrawTexture(new Rect(left + step * 3f, top, width, height), (this.showingHelpPage != 4) ? this.blackPoint : this.whitePoint);
	}

	private void onBackClicked()
	{
		// A "Managers" tag means the screen is running inside the game HUD. HUDManager closes it
		// and the component disables itself, which makes OnEnable reset the paging next time.
		if (base.gameObject.tag == "Managers")
		{
			base.gameObject.GetComponent<HUDManager>().OnCloseHowToPlay();
			base.enabled = false;
		}
		else
		{
			// LOADING makes OnGUI draw the loading overlay while the main menu scene loads.
			this._menuState = HowToPlayHD.State.LOADING;
			Application.LoadLevel(ConfigParams.SceneMainMenu);
		}
	}

	public Texture texShadowBox;

	public GUIStyle textHelp;

	public GUIStyle textHelpBack;

	public GUIStyle textHelpRD;

	public GUIStyle textHelpBlackRD;

	public GUISkin gs;

	private Texture helpPanel;

	private Texture[] helpIcons;

	private Texture whitePoint;

	private Texture blackPoint;

	/// <summary>
	/// Seconds of repaint time since a drag was released, used as the Lerp factor for the settle or
	/// turn animation. A release resets it to 0.
	/// </summary>
	private float accumTime;

	/// <summary>
	/// Current page, 1-based from 1 to 4. It is set to 0 only just before a last-page tap leaves
	/// the screen.
	/// </summary>
	private int showingHelpPage;

	private float firstMousePosX;

	/// <summary>
	/// Drag offset at the last tracked frame. It is the starting point for the settle animation and
	/// is also used in the tap test.
	/// </summary>
	private float firstPageX;

	/// <summary>
	/// Real time of the last press, compared with the release time to detect a tap.
	/// </summary>
	private float firstTime;

	private HowToPlayHD.State _menuState;

	private BackButton backButton;

	private int updateCount;

	/// <summary>
	/// True while a released drag is animating in drawHelpPages. A new press or a completed turn
	/// clears it.
	/// </summary>
	private bool flipingPage;

	/// <summary>
	/// Horizontal offset in pixels of the current page. Negative values move it left and reveal the
	/// next page.
	/// </summary>
	private float leftPos;

	private enum State
	{
		NORMAL,
		LOADING
	}
}

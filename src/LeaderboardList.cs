/*
 * Leaderboard screen built on Unity immediate-mode GUI. OnGUI redraws every panel on each GUI
 * event, and clicks on the level tabs, time-scope, friends/all and page buttons change the query
 * fields and then call refresh. refresh asks SolnoLio for ten entries starting at the current
 * page's first rank and sets isLoadingScore. onScoreLoadFinish stores the rows, or null on
 * failure, and clears that flag. While isLoadingScore is true every selector is drawn but ignores
 * clicks, and a loading overlay covers the screen. On iPhone, Start and OnGUI hold back the first
 * request until SolnoLio reports its initial handshake done and the player is online.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardList : MonoBehaviour
{
	public GUISkin 	gs;
	public Texture 	backdrop, topFrame, botFrame, texShadowBox;
	/// <summary>
	/// Tab textures indexed like leaderboardSelected; drawLevelButtons reads indices 0 through 6,
	/// so both arrays need at least seven entries, and every tab takes its width and height from
	/// levelsSel[0].
	/// </summary>
	public Texture[] 	levelsSel, levelsNotSel;
	public Texture		texPageSel, texPageNotSel;
	/// <summary>
	/// Button styles for the clickable, unselected level tabs, indexed 0–6 like levelsSel.
	/// </summary>
	public GUIStyle[]	locStyles;
	public Texture		leaderboardBackPanel;
	/// <summary>
	/// drawScore draws one of these in the friend column, chosen by each row's isFriend.
	/// </summary>
	public Texture		texIsFriend, texIsNotFriend;
	
	/// <summary>
	/// Set only by onBackClicked; while true, OnGUI draws the generic loading overlay, which takes
	/// priority over the leaderboard loading overlay.
	/// </summary>
	private bool        isLoading;
	private BackButton	backButton;
	
	/// <summary>
	/// Start replaces all four with fixed values, so any values set on the component are
	/// overwritten; only x and y of rectLevelButtons and rectPanel are ever read.
	/// </summary>
	public Rect 		rectTimeScope, rectLevelButtons, rectFriendButton, rectPanel;
	
	public GUIStyle stylePlayerNameBkg;
	public GUIStyle stylePlayerName;
		
	/// <summary>
	/// Index of the chosen level tab, 0–6; getSelectedCategory turns it into the category ID sent
	/// with each request.
	/// </summary>
	private int			leaderboardSelected;
	/// <summary>
	/// Set by refresh, and forced true by OnGUI on iPhone while the handshake is incomplete;
	/// onScoreLoadFinish is the only place that clears it.
	/// </summary>
	private bool		isLoadingScore;
	/// <summary>
	/// Set in Start when the player is online but the handshake is still pending, so that OnGUI
	/// issues the first refresh once the handshake completes.
	/// </summary>
	private bool		firstRefresh;
	
	/// <summary>
	/// Rows of the current page; null while a request is in flight or after a failed one, and then
	/// drawScore shows only rank numbers.
	/// </summary>
	private List<SolnoLioLeaderboardItem> lbData;
	/// <summary>
	/// Zero-based page index, 0–4 from drawPages; page p covers ranks p*10+1 to p*10+10.
	/// </summary>
	private int  activePageRange;
	private SolnoLioTimeScope timeScope;
	/// <summary>
	/// Sent as the friends-only flag of each request; the Friends and All buttons set it.
	/// </summary>
	private bool friendsOnly;
	

	/*********************************************************************************/	
	
	void Start ()
	{
		// Loads the string table for ConfigParams.language only if none is loaded yet, before any
		// Strings.Get call in OnGUI.
		if (!Strings.IsLoaded())
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		
		// The static skin is assigned before the BackButton is built and later drawn.
		BackButton.gs = gs;
		backButton = new BackButton(onBackClicked);
		
		rectTimeScope 	= new Rect(525, 33, 140, 32);
		rectFriendButton = new Rect(600, 72, 140, 32);
		rectLevelButtons= new Rect(13, 67, 0, 0);	
		rectPanel 		= new Rect(13, 163, 0, 0);
				
		// Each time the screen opens it starts on tab 0, the all-time scope and the first page.
		leaderboardSelected = 0;	
		timeScope = SolnoLioTimeScope.AllTime;	
		activePageRange = 0;
		
		Debug.Log(string.Format("SolnoLio status: {0} is online: {1}", SolnoLio.GetStatus(), SolnoLio.IsOnline()));
		// On other platforms Start makes no request; the first one comes from a button click.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			
			// Handshake already done: fetch at once if online, otherwise show the offline message
			// with no fetch.
			if (SolnoLio.GetStatus() == SolnoLio.InitState.INITIAL_HANDSHAKE_DONE)
			{
				if (SolnoLio.IsOnline())
				{
					firstRefresh = false;
					refresh();
				}
				else
				{	
					firstRefresh = false;
					SolnoLioStatusGUI statusGUI = GameObject.FindGameObjectWithTag("SolnoLioManager").GetComponent<SolnoLioStatusGUI>();
					statusGUI.Show(StringConsts.GC_IS_OFFLINE);
				}
			}
			else
			{
				// Handshake pending: if online, the fetch is deferred to OnGUI through
				// firstRefresh; if offline, the offline message is shown and no automatic fetch
				// follows.
				if (SolnoLio.IsOnline())
					firstRefresh = true;
				else
				{	
					firstRefresh = false;
					SolnoLioStatusGUI statusGUI = GameObject.FindGameObjectWithTag("SolnoLioManager").GetComponent<SolnoLioStatusGUI>();
					statusGUI.Show(StringConsts.GC_IS_OFFLINE);
				}
			}
		}
	}
	
	/// <summary>
	/// Maps the tab index to a category ID, for example 0 to ALL_RD and 6 to MAY_RD; any index
	/// outside 0–6 yields an empty string.
	/// </summary>
	private string getSelectedCategory()
	{
		if (leaderboardSelected == 0)
			return "ALL_RD";
		else if (leaderboardSelected == 1)
			return "HSP_RD";		
		else if (leaderboardSelected == 2)
			return "MAN_RD";	
		else if (leaderboardSelected == 3)
			return "PRI_RD";	
		else if (leaderboardSelected == 4)
			return "TES_RD";
		else if (leaderboardSelected == 5)
			return "BOX_RD";	
		else if (leaderboardSelected == 6)
			return "MAY_RD";
		return string.Empty;		
	}
	
	/*********************************************************************************/	
	
	private void onScoreLoadFinish(List<SolnoLioLeaderboardItem> lbData, bool finishOk, string error)
	{
		Debug.Log(string.Format("onScoreLoadFinish: {0} error: {1}", finishOk, error));
		if (finishOk)
			this.lbData = lbData;
		else
			this.lbData = null;
		
		this.isLoadingScore = false;
	}
	
	/*********************************************************************************/	
	
	private void onReportScoreFinish(SolnoLioCommand cmd, bool finishOk, string error)
	{
		Debug.Log(string.Format("cmd: {0}, finishOk: {1} error: {2}", cmd, finishOk, error));
	}
	
	/*********************************************************************************/	
	
	private void drawPages()
	{
		// Worked layout: the strip is 5*47 + 4*20 = 315 pixels wide and 315>>1 is 157, so on a
		// 1024-wide screen stripX = 512 - 157 = 355 and page i starts at 355 + 67*i.
		float y = 600;
		float gap = 20f;
		int numPages = 5;
		int COLCELL_WIDTH = 47;
		int COLCELL_HEIGHT = 35;
		
		int stripWidth = (int) (((COLCELL_WIDTH * numPages)) + (gap * ((numPages) - 1)));
  		float stripX = (Screen.width >> 1) - (stripWidth >> 1);		
		
		for (int i=0; i<numPages; i++)
		{
			// The active page is a texture with a label and cannot be clicked again; other pages
			// are inert textures while loading and real buttons otherwise.
			if (activePageRange == i)
			{
				GUI.DrawTexture(new Rect(stripX +((COLCELL_WIDTH + gap) * i), y, COLCELL_WIDTH, COLCELL_HEIGHT), texPageSel);
				GUI.Label(new Rect(stripX +((COLCELL_WIDTH + gap) * i), y, COLCELL_WIDTH, COLCELL_HEIGHT), (i+1).ToString(), gs.GetStyle("lbPageButtonText"));
			}
			else
			{
				if (isLoadingScore)
				{
					GUI.DrawTexture(new Rect(stripX +((COLCELL_WIDTH + gap) * i), y, COLCELL_WIDTH, COLCELL_HEIGHT), texPageNotSel);
					GUI.Label(new Rect(stripX +((COLCELL_WIDTH + gap) * i), y, COLCELL_WIDTH, COLCELL_HEIGHT), (i+1).ToString(), gs.GetStyle("lbPageButton"));
				}
				else
				{
					if (GUI.Button(new Rect(stripX +((COLCELL_WIDTH + gap) * i), y, COLCELL_WIDTH, COLCELL_HEIGHT), (i+1).ToString(), gs.GetStyle("lbPageButton")))
					{
						// Changing page keeps the scope, tab and friends filter; refresh then
						// requests ranks from i*10+1.
						activePageRange = i;
						refresh();
					}
				}
			}
		}
	}
	
	/*********************************************************************************/	
	
	private void OnGUI()
	{
		// On iPhone, while the handshake is pending, the selectors are disabled and the loading
		// overlay shown. Once it completes, the deferred first fetch runs only once, because
		// firstRefresh is cleared before refresh is called.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			if (SolnoLio.GetStatus() != SolnoLio.InitState.INITIAL_HANDSHAKE_DONE)
			{
				isLoadingScore = true;
			}
			else
			{
				if (firstRefresh)
				{
					firstRefresh = false;
					refresh();
				}
			}
		}
		
		// The backdrop is drawn at the origin at its own texture size; the frames are pinned to
		// the top-left and bottom-right corners.
		GUI.DrawTexture(new Rect(0,0, backdrop.width, backdrop.height), backdrop, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(0,0, topFrame.width, topFrame.height), topFrame);
		GUI.DrawTexture(new Rect(Screen.width-botFrame.width,Screen.height-botFrame.height, botFrame.width, botFrame.height), botFrame);
		
		// The same text is drawn twice, 2 pixels apart, with the background style underneath to
		// give the title a shadow.
		GUI.Label(new Rect(4, 6, Screen.width, 40), Strings.Get(StringConsts.LEADERBOARDS), gs.GetStyle("mainMenuLabelBigHDBkg"));
		GUI.Label(new Rect(6, 8, Screen.width, 40), Strings.Get(StringConsts.LEADERBOARDS), gs.GetStyle("mainMenuLabelBigHD"));
		
		// The player name is not drawn when running in the macOS editor.
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			GUI.Label(new Rect(4, 66, Screen.width, 40), SolnoLio.GetPlayerName(), stylePlayerNameBkg);
			GUI.Label(new Rect(6, 68, Screen.width, 40), SolnoLio.GetPlayerName(), stylePlayerName);	
		}
		drawTimeScopeButtons();	

		
		// The group is centred horizontally on the back panel's width. The panel, level tabs and
		// score table inside it use coordinates relative to the group, while the pages, friend
		// buttons and time-scope buttons use screen coordinates.
		GUI.BeginGroup(new Rect((Screen.width>> 1) -(leaderboardBackPanel.width >> 1), 50,Screen.width, Screen.height));	
		GUI.DrawTexture(new Rect(rectPanel.x, rectPanel.y, leaderboardBackPanel.width, leaderboardBackPanel.height), leaderboardBackPanel);
		
		drawLevelButtons();
		drawScore();		
		GUI.EndGroup();
		
		drawPages();
		
		drawFriendButtons();
            
		// Overlays are drawn last so they sit over everything else; isLoading wins over
		// isLoadingScore.
		backButton.Draw();
		if (isLoading)
            drawLoadingScreen();
		else if (isLoadingScore)
			drawLoadingLeaderboardsScreen();
	}
	
	
	///////////////////////////////////////////////////////////////////////

	private void drawLoadingScreen()
	{
        // A full-screen shade, then a 60-pixel band centred vertically behind the text.
        GUI.DrawTexture(new Rect(0,
                               0,
                               Screen.width,
                               Screen.height),
            texShadowBox);
        GUI.DrawTexture(new Rect(0,
                               (Screen.height>>1) - 30,
                               Screen.width,
                               60),
            texShadowBox);
		
		// The label is drawn with the background style at a 1-pixel offset first, then in the red
		// style on top.
		GUI.Label(new Rect(1, (Screen.height>>1) - 11, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.MENU_LOADING), 
				gs.GetStyle("mainMenuLabelBkg"));						
		GUI.Label(new Rect(0, (Screen.height>>1) - 10, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.MENU_LOADING), 
				gs.GetStyle("mainMenuLabelRed"));	
	}
	
	////////////////////////////////////////////////////////////////
	
	private void drawNotAvailableScreen()
	{
        GUI.DrawTexture(new Rect(0,
                               0,
                               Screen.width,
                               Screen.height),
            texShadowBox);
        GUI.DrawTexture(new Rect(0,
                               (Screen.height>>1) - 30,
                               Screen.width,
                               60),
            texShadowBox);
		
		GUI.Label(new Rect(1, (Screen.height>>1) - 11, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.LB_NOT_AVAILABLE), 
				gs.GetStyle("mainMenuLabelBkg"));						
		GUI.Label(new Rect(0, (Screen.height>>1) - 10, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.LB_NOT_AVAILABLE), 
				gs.GetStyle("mainMenuLabelRed"));	
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////
	
	private void onBackClicked()
	{
		// When leaving while offline, the status message shown by Start is hidden immediately
		// before the scene change; isLoading then shows the overlay until the main menu loads.
		if (!SolnoLio.IsOnline())
		{
			SolnoLioStatusGUI statusGUI = GameObject.FindGameObjectWithTag("SolnoLioManager").GetComponent<SolnoLioStatusGUI>();
			statusGUI.HideImmediate();
		}

		isLoading = true;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	
	///////////////////////////////////////////////////////////////////////
	
	private void refresh()
	{
		// Does nothing when offline or before the handshake; in that case isLoadingScore and
		// lbData are left as they were.
		if (!SolnoLio.IsOnline())
			return;
		
		if (SolnoLio.GetStatus() != SolnoLio.InitState.INITIAL_HANDSHAKE_DONE)
			return;
		
		// Clearing the rows first makes drawScore show bare rank numbers until the callback
		// arrives.
		lbData = null;
		isLoadingScore = true;
		
		int numItems = 10;
		// Example: activePageRange 2 gives startRank 21, so the request covers ranks 21–30;
		// drawScore uses the same formula for its rank column.
		int startRank = (activePageRange*numItems)+1;
		SolnoLio.GetScore(friendsOnly, timeScope, getSelectedCategory(), startRank, numItems, onScoreLoadFinish);
	}
	
	/////////////////////////////////////////////////////////////////

	private void drawLoadingLeaderboardsScreen()
	{
        GUI.DrawTexture(new Rect(0,
                               0,
                               Screen.width,
                               Screen.height),
            texShadowBox);
        GUI.DrawTexture(new Rect(0,
                               (Screen.height>>1) - 30,
                               Screen.width,
                               60),
            texShadowBox);
		
		GUI.Label(new Rect(1, (Screen.height>>1) - 11, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.LOADING_LEADERBOARDS), 
				gs.GetStyle("mainMenuLabelBkg"));						
		GUI.Label(new Rect(0, (Screen.height>>1) - 10, (Screen.width), Screen.height ), 		
				Strings.Get(StringConsts.LOADING_LEADERBOARDS), 
				gs.GetStyle("mainMenuLabelRed"));	
	}
	
	
	///////////////////////////////////////
	
	private void drawTimeScopeButtons()
	{
		if (isLoadingScore)
		{
			// While loading, the button is still drawn in its selected or unselected style, but
			// its click result is ignored, so the strip looks unchanged yet does nothing.
			GUI.Button(rectTimeScope, Strings.Get(StringConsts.TODAY), ((timeScope == SolnoLioTimeScope.Today) ? gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope")));	
		}
		else
		{
			if (GUI.Button(rectTimeScope, Strings.Get(StringConsts.TODAY), ((timeScope == SolnoLioTimeScope.Today) ? gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope"))))
			{
				// Changing the scope goes back to page 0 before fetching again.
				timeScope = SolnoLioTimeScope.Today;
				SoundManager.PlaySound(0);
				activePageRange = 0;
				refresh();
			}
		}
		
		// The buttons sit side by side, each as wide as rectTimeScope; with Start's values they
		// start at x 525, 665 and 805.
		Rect buttonWeek = new Rect(rectTimeScope.x + rectTimeScope.width, rectTimeScope.y, rectTimeScope.width, rectTimeScope.height);
		if (isLoadingScore)
		{
			GUI.Button(buttonWeek, Strings.Get(StringConsts.WEEK), ((timeScope == SolnoLioTimeScope.Week) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope")));	
		}
		else
		{
			if (GUI.Button(buttonWeek, Strings.Get(StringConsts.WEEK), ((timeScope == SolnoLioTimeScope.Week) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope"))))
			{
				timeScope = SolnoLioTimeScope.Week;
				SoundManager.PlaySound(0);
				activePageRange = 0;
				refresh();
			}
		}

		Rect buttonAllTime = new Rect(rectTimeScope.x + (rectTimeScope.width * 2), rectTimeScope.y, rectTimeScope.width, rectTimeScope.height);
		if (isLoadingScore)
		{
			GUI.Button(buttonAllTime, Strings.Get(StringConsts.ALL_TIME), ((timeScope == 0) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope")));	
		}
		else
		{
			if (GUI.Button(buttonAllTime, Strings.Get(StringConsts.ALL_TIME), ((timeScope == 0) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope"))))
			{
				timeScope = SolnoLioTimeScope.AllTime;
				SoundManager.PlaySound(0);
				activePageRange = 0;
				refresh();	
			}
		}
	}
	
	
	////////////////////////////////
	
	private void drawLevelButtons()
	{
		// All seven tabs share the size of levelsSel[0], and tab i sits at rectLevelButtons.x +
		// width*i; for example, with width 100, tab 3 starts at 13 + 300 = 313.
		int width = levelsSel[0].width;
		int height = levelsSel[0].height;
		
		//
		// ALL ROUNDS
		//
		if (leaderboardSelected == 0)
		{
			// Drawn textures sit 2 pixels lower than the clickable button rectangle.
			GUI.DrawTexture(new Rect(rectLevelButtons.x,rectLevelButtons.y+2, width, height), levelsSel[0]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(rectLevelButtons.x,rectLevelButtons.y+2, width, height), levelsNotSel[0]);
			}
			else
			{
				if (GUI.Button(new Rect(rectLevelButtons.x, rectLevelButtons.y, width, height), string.Empty, locStyles[0]))
				{
					// Selecting a tab resets to page 0 and fetches again; each tab's index has to
					// match the order used in getSelectedCategory.
					leaderboardSelected = 0;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
		
        //
		// HI SPEED
		//	        
        Rect buttonHiSpeed = new Rect(rectLevelButtons.x+width, rectLevelButtons.y, width, height); 
		if (leaderboardSelected == 1)
		{
			GUI.DrawTexture(new Rect(buttonHiSpeed.x,buttonHiSpeed.y+2,buttonHiSpeed.width, buttonHiSpeed.height), levelsSel[1]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonHiSpeed.x,buttonHiSpeed.y+2,buttonHiSpeed.width, buttonHiSpeed.height), levelsNotSel[1]);
			}
			else
			{
				if (GUI.Button(buttonHiSpeed, string.Empty, locStyles[1]))
				{
					leaderboardSelected = 1;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
		   }
		}
		//
		// MANTIS
		//
		Rect buttonMantis = new Rect(rectLevelButtons.x+(width*2), rectLevelButtons.y, width, height); 
		if (leaderboardSelected == 2)
		{
			GUI.DrawTexture(new Rect(buttonMantis.x,buttonMantis.y+2,buttonMantis.width, buttonMantis.height), levelsSel[2]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonMantis.x,buttonMantis.y+2,buttonMantis.width, buttonMantis.height), levelsNotSel[2]);
			}
			else
			{
				if (GUI.Button(buttonMantis, string.Empty, locStyles[2]))
				{
					leaderboardSelected = 2;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
		//
		// PRISTINE
		//
		Rect buttonPristine = new Rect(rectLevelButtons.x+(width*3), rectLevelButtons.y, width, height); 
		if (leaderboardSelected == 3)
		{
			GUI.DrawTexture(new Rect(buttonPristine.x,buttonPristine.y+2, buttonPristine.width, buttonPristine.height), levelsSel[3]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonPristine.x,buttonPristine.y+2, buttonPristine.width, buttonPristine.height), levelsNotSel[3]);
			}
			else
			{
				if (GUI.Button(buttonPristine, string.Empty, locStyles[3]))
				{
					leaderboardSelected = 3;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
		//
		// PYRAMID
		//
		Rect buttonPyramind = new Rect(rectLevelButtons.x+(width*4), rectLevelButtons.y, width, height);	
		if (leaderboardSelected == 4)
		{
			GUI.DrawTexture(new Rect(buttonPyramind.x,buttonPyramind.y+2, buttonPyramind.width, buttonPyramind.height), levelsSel[4]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonPyramind.x,buttonPyramind.y+2, buttonPyramind.width, buttonPyramind.height), levelsNotSel[4]);
			}
			else
			{
				if (GUI.Button(buttonPyramind, string.Empty, locStyles[4]))
				{
					leaderboardSelected = 4;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
		
        //
		// BOX
		//
		Rect buttonBox = new Rect(rectLevelButtons.x+(width*5), rectLevelButtons.y, width, height); 
		if (leaderboardSelected == 5)
		{
			GUI.DrawTexture(new Rect(buttonBox.x,buttonBox.y+2, buttonBox.width, buttonBox.height), levelsSel[5]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonBox.x,buttonBox.y+2, buttonBox.width, buttonBox.height), levelsNotSel[5]);
			}
			else
			{
				if (GUI.Button(buttonBox, string.Empty, locStyles[5]))
				{
					leaderboardSelected = 5;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
		
        //
		// MAYA
		//
		Rect buttonMaya= new Rect(rectLevelButtons.x+(width*6), rectLevelButtons.y, width, height);
		if (leaderboardSelected == 6)
		{
			GUI.DrawTexture(new Rect(buttonMaya.x,buttonMaya.y+2, buttonMaya.width, buttonMaya.height), levelsSel[6]);
		}
		else
		{
			if (isLoadingScore)
			{
				GUI.DrawTexture(new Rect(buttonMaya.x,buttonMaya.y+2, buttonMaya.width, buttonMaya.height), levelsNotSel[6]);
			}
			else
			{
				if (GUI.Button(buttonMaya, string.Empty, locStyles[6]) )
				{
					leaderboardSelected = 6;
					SoundManager.PlaySound(0);
					activePageRange = 0;
					refresh();
				}
			}
		}
	}
	
	//////////////////////////
	
	private void drawFriendButtons()
	{
		// Same pattern as the time-scope buttons: drawn but inert while loading, and friendsOnly
		// decides which of the two looks selected.
		if (isLoadingScore)
		{
			GUI.Button(rectFriendButton, Strings.Get(StringConsts.FRIENDS), ((friendsOnly == true) ? gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope")));	
		}
		else
		{
			if (GUI.Button(rectFriendButton, Strings.Get(StringConsts.FRIENDS), ((friendsOnly == true) ? gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope"))))
			{
				friendsOnly = true;
				SoundManager.PlaySound(0);
				activePageRange = 0;
				refresh();
			}
		}
		
		// The All button sits directly to the right of Friends, at x 740 with Start's values.
		Rect buttonAll = new Rect(rectFriendButton.x + rectFriendButton.width, rectFriendButton.y, rectFriendButton.width, rectFriendButton.height);
		if (isLoadingScore)
		{
			GUI.Button(buttonAll, Strings.Get(StringConsts.ALL), ((friendsOnly == false) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope")));	
		}
		else
		{
			if (GUI.Button(buttonAll, Strings.Get(StringConsts.ALL), ((friendsOnly == false) ?gs.GetStyle("lbTimeScopeSelected") :gs.GetStyle("lbTimeScope"))))
			{
				friendsOnly = false;
				SoundManager.PlaySound(0);
				activePageRange = 0;
				refresh();
			}
		}
	}
	
	/// <summary>
	/// Draws the table inside the panel group: a header row at y 180, ten rank numbers for the
	/// current page even when there are no rows, then one line per entry. Columns are measured from
	/// x 40: player at 140, score at 540, friend icon at 680 and date at 765.
	/// </summary>
	private void drawScore()
	{
		float x = 40f;
		float y = 180f;
		float lineHeight = 32f;
		float pl = x + 100;
		float sc = x + 500;
		float fri = x + 640;
		float date = x + 725;
		GUIStyle linep = gs.GetStyle("lbLine");
		GUIStyle titlep = gs.GetStyle("lbTitle");
		
		GUI.Label(new Rect(x, y, Screen.width, 22f), Strings.Get(StringConsts.RANK), titlep);
		GUI.Label(new Rect(pl, y, Screen.width, 22f), Strings.Get(StringConsts.PLAYER_NICKNAME), titlep);
		GUI.Label(new Rect(sc, y, Screen.width, 22f), Strings.Get(StringConsts.SCORE), titlep);
		// The friends and date headers are shifted 18 pixels left and 22 pixels right to sit over
		// their column contents.
		GUI.Label(new Rect(fri - 18, y, Screen.width, 22f), Strings.Get(StringConsts.FRIENDS) , titlep);
		GUI.Label(new Rect(date + 22, y, Screen.width, 22f), Strings.Get(StringConsts.DATE) , titlep);
		
		int numItems = 10;
		int startRank = (activePageRange*numItems)+1;
		
		
		int line = 1;
		for (int i=startRank; i < startRank + numItems; i++)
		{
			GUI.Label(new Rect(x, y+(lineHeight*line), Screen.width, 22f), i.ToString() , linep);
			line++;
		}
		
		if (lbData == null)
			return;
		
		// Entry i goes on line i+1, beside rank startRank+i.
		for (int i=0; i<lbData.Count; i++)
		{
			GUI.Label(new Rect(pl, y+(lineHeight*(i+1)), Screen.width, 22f), lbData[i].alias , linep);
			GUI.Label(new Rect(sc, y+(lineHeight*(i+1)), Screen.width, 22f), lbData[i].score.ToString() , linep);

			if (lbData[i].isFriend)
				GUI.DrawTexture(new Rect(fri, y+(lineHeight*(i+1)), texIsFriend.width, texIsFriend.height), texIsFriend);
			else
				GUI.DrawTexture(new Rect(fri, y+(lineHeight*(i+1)), texIsNotFriend.width, texIsNotFriend.height), texIsNotFriend);
			// Only the first ten characters of the date's string form are shown.
			string strDate = lbData[i].date.ToString(); 
				GUI.Label(new Rect(date, y+(lineHeight*(i+1)), Screen.width, 22f), strDate.Substring(0,10), linep);
		}
	}
	
	/*********************************************************************************/	
}

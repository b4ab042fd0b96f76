/*
 * Runs the main menu as a small state machine. Awake lays out button rows and checks the demo
 * purchase status. Start loads prefs, styles, strings and textures and builds every menu option
 * from those rows, so the row positions must already exist when Start runs. Update moves each
 * one-frame START_* state to its steady state and handles the splash tap, while OnGUI draws the
 * current state and turns clicks into the on...Clicked handlers. The flags isShowingMsgBox,
 * showNetworkUsageDialog and isLoading are shared across draws to lock input while a dialog or
 * loading overlay is on screen.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	/// <summary>
	/// Start overwrites this before any Rect is built: 480 or 200 by screen width for the main
	/// items, then 640 for the game-mode and game items.
	/// </summary>
	private int ITEM_WIDTH = 540;
	private int ITEM_HEIGHT = 47;

	/// <summary>
	/// Three layout tiers, each a pair of first-row Y and row gap; setButtonLocations picks one
	/// tier by screen width.
	/// </summary>
	public const int BUT1_Y_POS_LD = 80;
	public const int BUT_HEIGHT_SEP_LD = 40;
	public const int BUT1_Y_POS_MD = 140;
	public const int BUT_HEIGHT_SEP_MD = 55;
	public const int BUT1_Y_POS_HD = 170;
	public const int BUT_HEIGHT_SEP_HD = 80;
	
	/// <summary>
	/// Y positions of up to seven stacked rows, recomputed in Awake, so any value set before Awake
	/// is replaced.
	/// </summary>
	public int BUT1_Y_POS;
	public int BUT2_Y_POS;
	public int BUT3_Y_POS;
	public int BUT4_Y_POS;
	public int BUT5_Y_POS;
	public int BUT6_Y_POS;
	public int BUT7_Y_POS;
	
	public Texture texBackDrop;
	public Texture texButton;
	public GUIStyle menuItemBkg;
	public GUIStyle menuItem;
	public GUIStyle menuItemDis;
	public GUIStyle menuItemSel;
	public GUIStyle menuItemHover;
	public GUISkin gs;
	public GameObject room;
	public Texture texShadowBox;
	public Texture demoVersion;
	public Texture demoVersionExpired;
	
	/// <summary>
	/// Each START_* state lasts a single Update and then moves to its steady state. LOADING,
	/// PRELOADING and LOADING_LVL_SEL hold the menu while a scene change is pending: items draw
	/// disabled, and LOADING and LOADING_LVL_SEL also show the loading overlay.
	/// </summary>
	private enum State {
		START_SPLASH,
		SPLASH,
		RATE_US,
		START_NORMAL,
		NORMAL,
		START_GAME_MODE,
		GAME_MODE,
		START_GAME,
		GAME,
		LOADING,
		PRELOADING,
		LOADING_LVL_SEL,
	};
	
	/// <summary>
	/// Horizontal offset of the scrolling backdrop, bounced between 0 and Screen.width by
	/// FixedUpdate; _goingRight gives the current direction.
	/// </summary>
	private float _backXPos;
	private bool _goingRight = true;	
	
	private bool _isThereGameState;
	
	private State _menuState;

	private MainMenuOption miPlay; //Play
	private MainMenuOption miOptions; //Options
	private MainMenuOption miHowToPlay; //How to Play
	private MainMenuOption miBuyFullVersion; //Buy the Full Version
	private MainMenuOption miExtras; //Extras
	private MainMenuMoreGames miMoreGames;
	private MainMenuOption miStoryMode; //Story Mode
	private MainMenuOption miBuddyBoxChallenge; //Buddy Box Challenge
	private MainMenuOption miMayaChallenge; //Maya Challenge
	private MainMenuOption miNew; //New
	private MainMenuOption miContinue; //Continue
	private MainMenuOption miSelectLevel; //Select Level
	private MainMenuSmOption miCredits;
	private MainMenuOption miAchievements;
	private MainMenuOption miLeaderboards;
	private BackButton backButton;
	/// <summary>
	/// These three are refreshed on every GAME_MODE draw and read in the GAME draw to choose
	/// between New and Continue for the selected world.
	/// </summary>
	private bool isThereSavedGame;
	private bool buddyBoxAlreadyStarted;
	private bool mayaAlreadyStarted;
	/// <summary>
	/// While true, msgBox is drawn at the end of OnGUI and most items draw disabled; set by the
	/// locked-item handlers or copied from BuyButton, and cleared by onMsgBoxClose.
	/// </summary>
	private bool isShowingMsgBox;
	private MsgBox msgBox;
	private bool isShowingMsgBoxBFV;
	private MsgBoxBuyFullVersion msgBoxBuyFullVersion;
	/// <summary>
	/// Blink state for the splash prompt: Update flips showTapMsg each time accumTime reaches 0.5
	/// s.
	/// </summary>
	private bool showTapMsg = true;
	private float accumTime;
	private bool preLoading;
	
	/// <summary>
	/// When true, the splash shows no tap prompt and ignores taps, so the menu cannot be reached
	/// from the splash.
	/// </summary>
	private bool demoHasExpired;
	
	private Texture texSplash;
	private Texture texLogo;
	private Texture texOpenFeint;
	private Texture texOpenFeintNI;
	private Texture texNetworkUsage;
	/// <summary>
	/// Set when leaving the splash with language "ko"; while true the dialog is drawn over the menu
	/// and the items draw disabled.
	/// </summary>
	private bool showNetworkUsageDialog;
	private Texture texGRB;
	
	/// <summary>
	/// Forces the loading overlay in any state, independent of _menuState.
	/// </summary>
	private bool isLoading;
	
	private BuyButton buyButton;
	private Texture texWasInAppPurchased;
	
	private bool internetReachability;
	
	private RateUs rateUs;
	
	/// <summary>
	/// Runs before Start, which is why the row positions are computed here: Start reads BUT*_Y_POS
	/// when it builds its Rects.
	/// </summary>
	private void Awake() {
		setButtonLocations();
		
		showNetworkUsageDialog = false;
		
		buyButton = (BuyButton)gameObject.GetComponent(typeof(BuyButton));
		
		// In a demo build on Android, the store's purchase status decides the rest of the session:
		// if the full game was bought, DEMOVERSION becomes false and every later check treats this
		// as the full version.
		if (ConfigParams.DEMOVERSION) {
			if (Application.platform == RuntimePlatform.Android) {
				ConfigParams.DEMOVERSION = !SolnoLioInApp.Instance.IsInAppPurchased(ConfigParams.FullGameInApp);
				Debug.Log(string.Format("App Purchased: {0}", !ConfigParams.DEMOVERSION));
			}
			
			// Checked again because the Android query above may have just cleared the flag.
			if (ConfigParams.DEMOVERSION) {
				SolnoLioInApp.Instance.CanMakePayments();
				texWasInAppPurchased = Resources.Load("BuyFullVersion/WhatIsInFullVersion", typeof(Texture)) as Texture;
			}
		}

		// RateUs is optional; when present, closing it calls RateUsClosed, which returns the menu
		// to NORMAL.
		GameObject rateUsGo = GameObject.Find("RateUs");
		if (rateUsGo != null) {
			rateUs = rateUsGo.GetComponent<RateUs>();
			rateUs.SetOnClose(RateUsClosed);
		}
	}
	
	/// <summary>
	/// Screen width picks the tier: up to 600 is LD, up to 900 is MD, and anything wider is HD.
	/// Each row is the first Y plus n gaps. For a width of 800 the MD tier gives rows at 140, 195,
	/// 250, 305, 360, 415 and 470.
	/// </summary>
	private void setButtonLocations() {
		int BEGIN_Y = 0,
			HEIGHT_SEP = 0;
		
		if (Screen.width <= 600) {
			BEGIN_Y = BUT1_Y_POS_LD;
			HEIGHT_SEP = BUT_HEIGHT_SEP_LD;
		}
		else if (Screen.width <= 900) {
			BEGIN_Y = BUT1_Y_POS_MD;
			HEIGHT_SEP = BUT_HEIGHT_SEP_MD;
		}
		else {
			BEGIN_Y = BUT1_Y_POS_HD;
			HEIGHT_SEP = BUT_HEIGHT_SEP_HD;
		}
		
		BUT1_Y_POS = BEGIN_Y;
		BUT2_Y_POS = BUT1_Y_POS + HEIGHT_SEP;
		BUT3_Y_POS = BUT2_Y_POS + HEIGHT_SEP;
		BUT4_Y_POS = BUT3_Y_POS + HEIGHT_SEP;
		BUT5_Y_POS = BUT4_Y_POS + HEIGHT_SEP;
		BUT6_Y_POS = BUT5_Y_POS + HEIGHT_SEP;
		BUT7_Y_POS = BUT6_Y_POS + HEIGHT_SEP;
	}
	
	// Use this for initialization
	private void Start() {
		GamePrefs.LoadPrefs();
		
		_isThereGameState = GameState.IsThereSavedGame();
		
		// An empty LastLoadedScene means this is the first visit since launch, so the room is
		// hidden and the splash plays. Otherwise the menu is being re-entered from another scene:
		// the splash is skipped, the camera starts moving and the room is shown.
		if (string.Equals(NowPlaying.LastLoadedScene, string.Empty)) {
			if (room != null) {
				room.SetActiveRecursively(false);
			}
			
			_menuState = State.START_SPLASH;
		} else {
			Camera.mainCamera.GetComponent<CameraMenuMove>().startMove = true;
			
			if (room != null) {
				room.SetActiveRecursively(true);
			}
			
			texSplash = null;
			
			_menuState = State.START_NORMAL;
		}
		
		// Recorded so that the next load of this scene skips the splash.
		NowPlaying.LastLoadedScene = Application.loadedLevelName;
		
		// The styles are static on each option class, so these assignments apply to every instance
		// and must happen before the first OnGUI draw.
		MainMenuOption.menuItem = menuItem;
		MainMenuOption.menuItemBkg = menuItemBkg;
		MainMenuOption.menuItemDis = menuItemDis;
		MainMenuOption.menuItemSel = menuItemSel;
		MainMenuOption.menuItemHover = menuItemHover;
		MainMenuOption.gs = gs;
		
		MainMenuSmOption.menuItem = gs.GetStyle("menuItemSm");
		MainMenuSmOption.menuItemBkg = gs.GetStyle("menuItemSmBkg");
		MainMenuSmOption.menuItemDis = gs.GetStyle("menuItemSmDis");
		MainMenuSmOption.menuItemSel = gs.GetStyle("menuItemSmSel");
		MainMenuSmOption.menuItemHover = gs.GetStyle("menuItemSmHover");
		MainMenuSmOption.gs = gs;
		
		MainMenuMoreGames.menuItem = gs.GetStyle("moreGamesItem");
		MainMenuMoreGames.menuItemBkg = gs.GetStyle("moreGamesItemBkg");
		MainMenuMoreGames.menuItemDis = gs.GetStyle("moreGamesItem");
		MainMenuMoreGames.menuItemSel = gs.GetStyle("moreGamesItemSel");
		MainMenuMoreGames.menuItemHover = gs.GetStyle("moreGamesItemHover");
		MainMenuMoreGames.gs = gs;
		
		if (!Strings.IsLoaded()) {
			Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
		}
		
		bool isHDorRD = Screen.width > 900;
		
		int widthSm = 0;
		int heightSm = 0;
		
		// With a width of at least 800, items are 480 wide and the small items 240 by 47. Narrower
		// screens get 200-wide items, and the small items take the MD first-row constant, 140, as
		// width and 47 / 2 = 23 (integer division) as height.
		if (Screen.width >= 800) {
			ITEM_WIDTH = 480;
			widthSm = ITEM_WIDTH / 2;
			heightSm = ITEM_HEIGHT;
		}
		else {
			ITEM_WIDTH = 200;
			widthSm = BUT1_Y_POS_MD;
			heightSm = ITEM_HEIGHT / 2;
		}
		
		// Items are centred by halving with shifts and are 12% of the screen height tall; for
		// example, a width of 1024 with 480-wide items gives x = 512 - 240 = 272.
		miPlay = new MainMenuOption(StringConsts.MENU_PLAY, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT1_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onPlayClicked));

		miOptions = new MainMenuOption(StringConsts.MENU_OPTIONS, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT2_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onOptionsClicked));
		
		miHowToPlay = new MainMenuOption(StringConsts.MENU_HOWTOPLAY, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT3_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onHowToPlayClicked));
		
		miExtras = new MainMenuOption(StringConsts.MENU_EXTRAS, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT4_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onExtrasClicked));
		
		miAchievements = new MainMenuOption(StringConsts.ACHIEVEMENTS, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT5_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onAchievementsClicked));
		
		miLeaderboards = new MainMenuOption(StringConsts.LEADERBOARDS, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT6_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onLeaderboardsClicked));
		
		// Credits sits 20 px from the right edge and More Games at 1% of the width from the left,
		// both at 90% of the screen height.
		miCredits = new MainMenuSmOption(StringConsts.MENU_CREDITS, 
										new Rect(Screen.width - widthSm - 20, 
										         Screen.height * 0.9f,
										         widthSm,
										         heightSm), 
										new OnMenuItemClick(onCreditsClicked));
		
		miMoreGames = new MainMenuMoreGames(StringConsts.MENU_MORE_GAMES, 
										new Rect(Screen.width * 0.01f,
										         Screen.height * 0.9f,
										         widthSm,
										         heightSm), 
										new OnMenuItemClick(onMoreGamesClicked));
		
		// Only the items built after this point get 640; the main-menu Rects above keep the width
		// they were built with.
		ITEM_WIDTH = 640;
		miStoryMode = new MainMenuOption(StringConsts.MENU_STORY_MODE, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT1_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onStoryModeClicked));
		
		// This option and Buddy Box also take a second handler; the handlers given there only open
		// a message box.
		miMayaChallenge = new MainMenuOption(StringConsts.MENU_MAYA_CHALLENGE, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT2_Y_POS, 
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onMayaClicked), 
									 new OnMenuItemClick(onMayaDisClicked));
		
		miBuddyBoxChallenge = new MainMenuOption(StringConsts.MENU_BUDDY_CHALLENGE,
												new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
														 BUT3_Y_POS, 
														 ITEM_WIDTH, 
														 Screen.height * 0.12f), 
												new OnMenuItemClick(onBuddyBoxClicked), 
												new OnMenuItemClick(onBuddyBoxDisClicked));
		
		// New and Continue share the first row; OnGUI draws only one of them, chosen by the saved
		// progress of the current world.
		miNew = new MainMenuOption(StringConsts.MENU_NEW_GAME, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
				                    		  BUT1_Y_POS, 
											  ITEM_WIDTH,
											  Screen.height * 0.12f), 
									 new OnMenuItemClick(onNewClicked));
		
		miContinue = new MainMenuOption(StringConsts.MENU_CONTINUE, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
				                    		  BUT1_Y_POS, 
											  ITEM_WIDTH,
											  Screen.height * 0.12f), 
									 new OnMenuItemClick(onContinueClicked));
		
		miSelectLevel = new MainMenuOption(StringConsts.MENU_LVL_SELECT, 
				                    new Rect((Screen.width >> 1) - (ITEM_WIDTH >> 1), 
											 BUT2_Y_POS,
											 ITEM_WIDTH,
											 Screen.height * 0.12f), 
									 new OnMenuItemClick(onLevelSelectClicked), 
									 new OnMenuItemClick(onSelectLevelDisClicked));
		
		backButton = new BackButton(new OnMenuItemClick(onBackClicked));
		BackButton.gs = gs;
		
		isShowingMsgBox = false;
		msgBox = (MsgBox)gameObject.GetComponent(typeof(MsgBox));
		
		isShowingMsgBoxBFV = false;
		msgBoxBuyFullVersion = (MsgBoxBuyFullVersion)gameObject.GetComponent(typeof(MsgBoxBuyFullVersion));
		
		// Splash and logo are chosen by language and exact screen size: width 480 uses the LD art,
		// 800 to 899 the Android 854 art, 960 the RD art, and anything else the 1024x600 splash
		// when the height is 600 or the HD splash otherwise. Every width except 480 uses the RD
		// logo.
		if (texSplash == null) {
			if (ConfigParams.language == "ko") {
				if (Screen.width == 480) {
					texSplash = Resources.Load("InGameGUI/LD/splash-ko", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/LD/logo-ko", typeof(Texture)) as Texture;
				} else if(Screen.width >= 800 && Screen.width < 900) {
					texSplash = Resources.Load("InGameGUI/Android/splash-ko-854", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/RD/logo-ko", typeof(Texture)) as Texture;
				} else if (Screen.width == 960) {
					texSplash = Resources.Load("InGameGUI/RD/splash-ko", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/RD/logo-ko", typeof(Texture)) as Texture;
				} else {
					if (Screen.height == 600) {
						texSplash = Resources.Load("InGameGUI/Android/splash-ko-1024x600", typeof(Texture)) as Texture;
					} else {
						texSplash = Resources.Load("InGameGUI/HD/splash-ko", typeof(Texture)) as Texture;
					}
					texLogo = Resources.Load("InGameGUI/RD/logo-ko", typeof(Texture)) as Texture;
				}
			} else {
				if (Screen.width == 480) {
					texSplash = Resources.Load("InGameGUI/LD/splash", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/LD/logo", typeof(Texture)) as Texture;
				} else if(Screen.width >= 800 && Screen.width < 900) {
					texSplash = Resources.Load("InGameGUI/Android/splash-854", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/RD/logo", typeof(Texture)) as Texture;
				} else if (Screen.width == 960) {
					texSplash = Resources.Load("InGameGUI/RD/splash", typeof(Texture)) as Texture;
					texLogo = Resources.Load("InGameGUI/RD/logo", typeof(Texture)) as Texture;
				} else {
					if (Screen.height == 600) {
						texSplash = Resources.Load("InGameGUI/Android/splash-1024x600", typeof(Texture)) as Texture;
					} else {
						texSplash = Resources.Load("InGameGUI/HD/splash", typeof(Texture)) as Texture;
					}
					
					texLogo = Resources.Load("InGameGUI/RD/logo", typeof(Texture)) as Texture;
				}
			}
		}
		
		// The icon variant follows whether SolnoLio is enabled; drawNetworkUsageDialog swaps it
		// again when the player answers.
		if (SolnoLio.Enable) {
			texOpenFeint = Resources.Load("OpenFeint/Leaf_Circle_Small", typeof(Texture)) as Texture;
		}
		else {
			texOpenFeint = Resources.Load("OpenFeint/Leaf_Circle_Small_BN", typeof(Texture)) as Texture;
		}
		
		texOpenFeintNI = Resources.Load("OpenFeint/Leaf_Circle_Small_No_Internet", typeof(Texture)) as Texture;
		GameState.LoadSavedGame();
		
		// These two textures load only for "ko", and every draw that uses them is guarded by the
		// same language check or by showNetworkUsageDialog, which is only set for "ko".
		if (ConfigParams.language == "ko") {
			texGRB = Resources.Load("GRB/AllAge", typeof(Texture)) as Texture;
			texNetworkUsage = Resources.Load("NetworkUsageDialog/networkUsageDialog", typeof(Texture)) as Texture;
		}
		
		// A demo build starts with both challenges disabled, so clicks on them go to their second
		// handlers.
		if (ConfigParams.DEMOVERSION) {
			miMayaChallenge.Enabled = false;
			miBuddyBoxChallenge.Enabled = false;
		}
	}
	
	/// <summary>
	/// Draws the layout for the current state first, then the message boxes and the loading
	/// overlay, so those overlays end up on top.
	/// </summary>
	private void OnGUI() {
		switch (_menuState) {
			case State.START_SPLASH:
			case State.SPLASH:
				if(texSplash != null) {
					int width, height;
					// The texture is fitted by ScreenUtil and then centred on screen with the same
					// halving by shifts.
					ScreenUtil.GetTexWidthAndHeight(texSplash.width, texSplash.height, out width, out height);
					GUI.DrawTexture(new Rect((Screen.width >> 1) - (width >> 1), (Screen.height >> 1) - (height >> 1), width, height), texSplash, ScaleMode.StretchToFill);
				}
				
				if(showTapMsg && !demoHasExpired) {
					StringUtil.DrawLabel(
						new Rect(0, Screen.height * 0.8f, Screen.width, Screen.height), 
						StringConsts.MENU_TAP_TO_CONTINUE, 
						gs.GetStyle("mainMenuLabel"), 
						gs.GetStyle("mainMenuLabelBkg"));
				}
				
				if (ConfigParams.language == "ko") {
					GUI.DrawTexture(new Rect(Screen.width - Screen.width * 0.01f - texGRB.width, Screen.height * 0.01f, texGRB.width, texGRB.height), texGRB);
				}
				
				break;
				
			case State.RATE_US:
				if (rateUs != null) {
					rateUs.Draw();
				}
				
				break;
				
			// These three states share one layout, but items are enabled only in NORMAL with no
			// dialog open, so a pending scene load freezes the menu.
			case State.NORMAL:
			case State.LOADING:
			case State.PRELOADING:
				GUI.DrawTexture(new Rect((Screen.width >> 1) - (texLogo.width >> 1), 0, texLogo.width, texLogo.height), texLogo);
				
				miPlay.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog && !isShowingMsgBox);
				miOptions.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog && !isShowingMsgBox);
				miHowToPlay.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog && !isShowingMsgBox);
				
				if (!ConfigParams.DEMOVERSION) {
					// The enable condition for Achievements, Leaderboards and Extras does not
					// include isShowingMsgBox.
					miAchievements.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog);
					
					if (SolnoLio.IsSocialNetworkServiceAvailable() && SolnoLio.IsOnline()) {
						miLeaderboards.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog);
					}
				} else {
					// In demo builds the BuyButton message-box state is copied here on every GUI
					// pass; that disables the other items and also makes msgBox draw at the end of
					// OnGUI.
					buyButton.Draw1();
					isShowingMsgBox = buyButton.IsShowingMsgBox();
					
					if(texWasInAppPurchased != null) {
						GUI.DrawTexture(new Rect((Screen.width >> 1) - (texWasInAppPurchased.width >> 1), buyButton.GetY2Pos() + 10, texWasInAppPurchased.width, texWasInAppPurchased.height), texWasInAppPurchased);
						// An invisible button 1.5 times the image height covers the image. A click
						// is acted on only when no dialog is open; it sets isLoading, so the
						// overlay shows while the buy scene loads.
						if(GUI.Button(new Rect((Screen.width >> 1) - (texWasInAppPurchased.width >> 1), buyButton.GetY2Pos() + 10, texWasInAppPurchased.width, texWasInAppPurchased.height * 1.5f), string.Empty, gs.GetStyle("InvisibleButton")) && !isShowingMsgBox && !showNetworkUsageDialog) {
							SoundManager.PlaySound(SFX.CLICK);
							isLoading = true;
							Application.LoadLevel(ConfigParams.SceneBuyFullGame);
						}
					}
				}
				
				miMoreGames.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog && !isShowingMsgBox);
				
				if (!ConfigParams.DEMOVERSION) {
					miExtras.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog);
				}
				
				miCredits.Draw(_menuState == State.NORMAL && !showNetworkUsageDialog && !isShowingMsgBox);
				
				if (texOpenFeint != null) {
					// With no network the icon is drawn without a button; otherwise an invisible
					// button over the icon opens the dashboard when no dialog is open.
					if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable) {
						GUI.DrawTexture(new Rect(10, 10, texOpenFeintNI.width, texOpenFeintNI.height), texOpenFeintNI);
					} else {
						GUI.DrawTexture(new Rect(10, 10, texOpenFeint.width, texOpenFeint.height), texOpenFeint);
						if (GUI.Button(new Rect(10, 10, texOpenFeint.width, texOpenFeint.height), string.Empty, gs.GetStyle("InvisibleButton"))) {
							if (!isShowingMsgBox && !showNetworkUsageDialog) {
								SoundManager.PlaySound(SFX.CLICK);
								SolnoLio.OpenDashboard(onDashboardClosed);
							}
						}
					}
				}
				
				if (showNetworkUsageDialog) {
					drawNetworkUsageDialog();
				}
				
				if (ConfigParams.language == "ko") {
					GUI.DrawTexture(new Rect(Screen.width - Screen.width * 0.01f - texGRB.width, Screen.height * 0.01f, texGRB.width, texGRB.height), texGRB);
				}
				
				break;
			
			case State.START_GAME_MODE:
			case State.GAME_MODE:
				if (!ConfigParams.ScreenIsHD()) {
					// The backdrop is drawn twice, one screen width apart, so the moving _backXPos
					// always leaves one copy covering the gap; this is skipped on HD screens.
					GUI.DrawTexture(new Rect(_backXPos - Screen.width, 0, texBackDrop.width, texBackDrop.height), texBackDrop, ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(_backXPos, 0, texBackDrop.width, texBackDrop.height), texBackDrop, ScaleMode.StretchToFill);
				}
				
				GUI.DrawTexture(new Rect((Screen.width >> 1) - (texLogo.width >> 1), 0, texLogo.width, texLogo.height), texLogo);
				
				miStoryMode.Draw(_menuState == State.GAME_MODE && !isShowingMsgBox);
				miMayaChallenge.Draw(_menuState == State.GAME_MODE && !isShowingMsgBox);
				miBuddyBoxChallenge.Draw(_menuState == State.GAME_MODE && !isShowingMsgBox);
				
				// Refreshed on every pass so the GAME layout uses current save data. Worlds 1 and
				// 2 count as started once room (world, 0, 1) is unlocked.
				isThereSavedGame 			= GameState.IsThereSavedGame();
				buddyBoxAlreadyStarted 		= GameState.IsRoomUnLocked(1, 0, 1);
				mayaAlreadyStarted 			= GameState.IsRoomUnLocked(2, 0, 1);
				
				backButton.Draw(true);
				
				if (ConfigParams.DEMOVERSION) {
					buyButton.Draw2();
					isShowingMsgBox = buyButton.IsShowingMsgBox();
				}
				
				break;
				
			case State.START_GAME:
			case State.GAME:
			case State.LOADING_LVL_SEL:
				if (!ConfigParams.ScreenIsHD()) {
					GUI.DrawTexture(new Rect(_backXPos - Screen.width, 0, texBackDrop.width, texBackDrop.height), texBackDrop, ScaleMode.StretchToFill);
					GUI.DrawTexture(new Rect(_backXPos, 0, texBackDrop.width, texBackDrop.height), texBackDrop, ScaleMode.StretchToFill);
				}
				
				GUI.DrawTexture(new Rect((Screen.width >> 1) - (texLogo.width >> 1), 0, texLogo.width, texLogo.height), texLogo);
				
				// worldNum picks the flag that decides New versus Continue (0: saved game, 1:
				// Buddy Box, 2: Maya), with Select Level always in the second row. World 0 draws
				// nothing while the full-version box is shown.
				if (NowPlaying.worldNum == 0) {
					if (!isShowingMsgBoxBFV) {
						if (!isThereSavedGame) {
							miNew.Draw(_menuState == State.GAME && !isShowingMsgBox);
							miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
						} else {
							miContinue.Draw(_menuState == State.GAME && !isShowingMsgBox);
							miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
						}
					}
				}
				else if (NowPlaying.worldNum == 1) {
					if (!buddyBoxAlreadyStarted) {
						miNew.Draw(_menuState == State.GAME && !isShowingMsgBox);
						miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
					}
					else {
						miContinue.Draw(_menuState == State.GAME && !isShowingMsgBox);
						miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
					}
				}
				else if (NowPlaying.worldNum == 2) {
					if (!mayaAlreadyStarted) {
						miNew.Draw(_menuState == State.GAME && !isShowingMsgBox);
						miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
					}
					else {
						miContinue.Draw(_menuState == State.GAME && !isShowingMsgBox);
						miSelectLevel.Draw(_menuState == State.GAME && !isShowingMsgBox);
					}
				}
				
				// Back is active only in GAME, so it is disabled during LOADING_LVL_SEL.
				backButton.Draw(_menuState == State.GAME);
				
				break;
		}
		
		if (isShowingMsgBox) {
			msgBox.Draw();
		}
		
		if (isShowingMsgBoxBFV) {
			msgBoxBuyFullVersion.Draw();
		}
		
		if (_menuState == State.LOADING || _menuState == State.LOADING_LVL_SEL || isLoading) {
			drawLoadingScreen();
		}
	}

	/// <summary>
	/// Destroying the object makes Unity's overloaded null check on rateUs report null from then
	/// on, so the rate-us state is not entered again.
	/// </summary>
	private void RateUsClosed() {
		_menuState = State.NORMAL;
		Destroy(rateUs.gameObject);
	}
	
	private void Update() {
		// Escape quits from any state; Unity also reports the Android back key as Escape.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		
		switch (_menuState) {
			case State.START_SPLASH:
				SoundManager.PlayMusic(SoundList.SND_MAIN_SCREEN_MUSIC);
				_menuState = State.SPLASH;
				break;
			case State.SPLASH:
				accumTime += Time.deltaTime;
				
				if(accumTime >= 0.5f) {
					showTapMsg = !showTapMsg;
					accumTime = 0;
				}
				
				
				// A tap (mouse button 0, which also covers touches) leaves the splash: it drops
				// the splash texture, starts the camera, shows the room and, for "ko", queues the
				// network dialog.
				if(Input.GetMouseButtonDown(0) && !demoHasExpired) {
					SoundManager.PlaySound(SFX.CLICK);
					texSplash = null;
					_menuState = State.START_NORMAL;
					
					(Camera.mainCamera.GetComponent(typeof(CameraMenuMove)) as CameraMenuMove).startMove = true;
					
					if (room != null) {
						room.SetActiveRecursively(true);
					}
					
					if (ConfigParams.language == "ko") {
						showNetworkUsageDialog = true;
					}
				}
				
				break;
			case State.START_NORMAL:
				// Music starts only if none is playing, so coming back from the splash does not
				// restart the track.
				if (!SoundManager.IsPlayingMusic()) {
					SoundManager.PlayMusic(SoundList.SND_MAIN_SCREEN_MUSIC);
				}
				if (rateUs != null && rateUs.HaveToShowMessage()) {
					_menuState = State.RATE_US;
				} else {
					_menuState = State.NORMAL;
				}
				break;
			case State.START_GAME_MODE:
				_menuState = State.GAME_MODE;
				break;
			case State.START_GAME:
				_menuState = State.GAME;
				break;
		}
	}

	/// <summary>
	/// Yes and No are each 40% of the dialog width and 20% of its height, placed 5% above the
	/// bottom edge. Yes sits 5% in from the dialog's left edge, No 5% right of screen centre. For a
	/// 400x300 image, the buttons are 160x60 with their top at dialogY + 225. The labels are drawn
	/// at a 5.5% offset over the empty buttons.
	/// </summary>
	private void drawNetworkUsageDialog() {
		int networkUsageDialogX = (Screen.width >> 1) - (texNetworkUsage.width >> 1);
		int networkUsageDialogY = (Screen.height >> 1) - (texNetworkUsage.height >> 1);
		
		GUI.DrawTexture(new Rect(networkUsageDialogX, networkUsageDialogY, texNetworkUsage.width, texNetworkUsage.height), texNetworkUsage);
		
		float yesW = texNetworkUsage.width * 0.40f;
		float yesH = texNetworkUsage.height * 0.2f;
		
		if (GUI.Button(new Rect(networkUsageDialogX + texNetworkUsage.width * 0.05f, networkUsageDialogY + texNetworkUsage.height - texNetworkUsage.height * 0.05f - yesH, yesW, yesH), string.Empty)) {
			showNetworkUsageDialog = false;
			// Yes enables SolnoLio and initialises it through the tagged manager object if one is
			// found; No disables it. Either way, the icon switches to match.
			SolnoLio.Enable = true;
			GameObject solnoLioManager = GameObject.FindWithTag("SolnoLioManager");
			if (solnoLioManager != null) {
				solnoLioManager.GetComponent<SolnoLioInitializer>().Initialize();
			}
			texOpenFeint = Resources.Load("OpenFeint/Leaf_Circle_Small", typeof(Texture)) as Texture;
		}
		
		StringUtil.DrawLabel(
			new Rect(networkUsageDialogX + texNetworkUsage.width * 0.05f, 
			         networkUsageDialogY + texNetworkUsage.height - texNetworkUsage.height * 0.055f - yesH, 
			         yesW, yesH),
			StringConsts.YES,
			gs.GetStyle("mainMenuLabelRed"), 
			gs.GetStyle("mainMenuLabelBkg"));
		
		if (GUI.Button(new Rect((Screen.width >> 1) + texNetworkUsage.width * 0.05f, networkUsageDialogY + texNetworkUsage.height - texNetworkUsage.height * 0.05f - yesH, yesW, yesH), string.Empty)) {
			showNetworkUsageDialog = false;
			SolnoLio.Enable = false;
			texOpenFeint = Resources.Load("OpenFeint/Leaf_Circle_Small_BN", typeof(Texture)) as Texture;
		}
		
		StringUtil.DrawLabel(
			new Rect((Screen.width >> 1) + texNetworkUsage.width * 0.05f, 
			         networkUsageDialogY + texNetworkUsage.height - texNetworkUsage.height * 0.055f - yesH, 
			         yesW, yesH),
			StringConsts.NO,
			gs.GetStyle("mainMenuLabelRed"), 
			gs.GetStyle("mainMenuLabelBkg"));
	}
	
	//button methods
	private void onPlayClicked() {
		if (!ConfigParams.DEMOVERSION) {
			miBuddyBoxChallenge.Enabled = GameState.IsWorldEnabled(1);
		}
		_menuState = State.START_GAME_MODE;
	}
	
	/// <summary>
	/// Select Level is enabled only when a save exists (story) or when the world's first room is
	/// unlocked (challenges).
	/// </summary>
	private void onStoryModeClicked() {
		NowPlaying.worldNum = 0;
		_menuState = State.START_GAME;
		miSelectLevel.Enabled = GameState.IsThereSavedGame();
	}
	
	private void onBuddyBoxClicked() {
		NowPlaying.worldNum = 1;
		_menuState = State.START_GAME;
		miSelectLevel.Enabled = GameState.IsRoomUnLocked(1, 0, 1);
	}
	
	private void onBuddyBoxDisClicked() {
		if (ConfigParams.DEMOVERSION) {
			isShowingMsgBox = true;
			msgBox.Show(StringConsts.UNLOCK_WORLD_MSG2, 10f, onMsgBoxClose);
		} else {
			isShowingMsgBox = true;
			msgBox.Show(StringConsts.CHALLENGE_LOCKED, 10f, onMsgBoxClose);
		}
	}
	
	private void onMayaClicked() {
		NowPlaying.worldNum = 2;
		_menuState = State.START_GAME;
		miSelectLevel.Enabled = GameState.IsRoomUnLocked(2, 0, 1);
	}
	
	/// <summary>
	/// This handler acts only in demo builds.
	/// </summary>
	private void onMayaDisClicked() {
		if (ConfigParams.DEMOVERSION) {
			isShowingMsgBox = true;
			msgBox.Show(StringConsts.UNLOCK_WORLD_MSG1, 10f, onMsgBoxClose);
		}
	}
	
	private void onMsgBoxClose() {
		isShowingMsgBox = false;
	}
	
	/// <summary>
	/// The overlay shows at once, but the scene changes only when the 1 s music fade calls
	/// OnMusicFadeOutToNewGame.
	/// </summary>
	private void onNewClicked() {
		isLoading = true;
		
		_menuState = State.LOADING_LVL_SEL;
		SoundManager.FadeOutMusic(1.0f, OnMusicFadeOutToNewGame);
	}
	
	/// <summary>
	/// Level and room are set from the save for the current world before the fade; the level-select
	/// scene then loads in the fade callback.
	/// </summary>
	private void onContinueClicked() {
		GameState.LoadSavedGame();
		GameState.LastEvent = GameEvent.ROOM_START;
		NowPlaying.levelNum = GameState.GetLastPlayedLevelNum(NowPlaying.worldNum);
		NowPlaying.roomNum = GameState.GetLastUnlockRoom(NowPlaying.worldNum, NowPlaying.levelNum);
		
		isLoading = true;
		
		_menuState = State.LOADING_LVL_SEL;
		SoundManager.FadeOutMusic(1.0f, OnMusicFadeOutToContinue);
	}
	
	/// <summary>
	/// LOADING_LVL_SEL alone is enough to show the loading overlay, even though isLoading is not
	/// set.
	/// </summary>
	private void onLevelSelectClicked() {
		_menuState = State.LOADING_LVL_SEL;
		
		GameState.LoadSavedGame();
		GameState.LastEvent = GameEvent.LVL_SELECT;
		SoundManager.FadeOutMusic(1.0f, OnMusicFadeOutToContinue);
	}
	
	private void onSelectLevelDisClicked() {
		isShowingMsgBox = true;
		msgBox.Show(StringConsts.SELECT_LEVEL_DISABLED, 10f, onMsgBoxClose);
	}
	
	/// <summary>
	/// PRELOADING disables the items without an overlay during the 0.5 s fade. The callback then
	/// switches to LOADING, which shows the overlay, and loads the scene; Buy Full Version and
	/// Extras follow the same pattern.
	/// </summary>
	private void onOptionsClicked() {
		_menuState = State.PRELOADING;
		SoundManager.FadeOutMusic(0.5f, GoToOptions);
	}
	
	private void GoToOptions() {
		_menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneOptions);
	}
	
	private void onBuyFullVerClicked() {
		_menuState = State.PRELOADING;
		SoundManager.FadeOutMusic(0.5f, GoToBuyFullVer);
	}
	
	private void GoToBuyFullVer() {
		_menuState = State.LOADING;
		Application.LoadLevel("SceneMenuBuy");
	}
	
	private void onExtrasClicked() {
		_menuState = State.PRELOADING;
		SoundManager.FadeOutMusic(0.5f, GoToExtras);
	}
	
	private void GoToExtras() {
		_menuState = State.LOADING;
		Application.LoadLevel(ConfigParams.SceneExtras);
	}
	
	/// <summary>
	/// The backdrop moves 0.2 px per fixed step and reverses at either end. At Unity's default 0.02
	/// s fixed step that is 10 px/s, so an 800 px pass takes 80 s.
	/// </summary>
	private void FixedUpdate() {
		if (_goingRight) {
			if (_backXPos + 0.2f < Screen.width) {
				_backXPos += 0.2f;
			} else {
				_goingRight = false;
			}
		} else {
			if (_backXPos - 0.2f > 0) {
				_backXPos -= 0.2f;
			} else {
				_goingRight = true;
			}
		}
	}
	
	/// <summary>
	/// How to Play, Credits and More Games stop the music at once and load without a fade.
	/// </summary>
	private void onHowToPlayClicked() {
		SoundManager.StopMusic();
		_menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneHowToPlay);
	}
	
	private void onCreditsClicked() {
		SoundManager.StopMusic();
		_menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneCredits);
	}
	
	private void onMoreGamesClicked() {
		SoundManager.StopMusic();
		_menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneMoreGames);
	}
	
	/// <summary>
	/// Achievements loads with no state change, so no overlay is shown.
	/// </summary>
	private void onAchievementsClicked() {
		Application.LoadLevel(ConfigParams.SceneAchievements);
	}
	
	private void onLeaderboardsClicked() {
		SolnoLio.OpenLeaderboards();
	}
	
	private void onWhatDoIGetClicked() {
		SoundManager.StopMusic();
		_menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneBuyFullGame);
	}
	
	/// <summary>
	/// GAME steps back to GAME_MODE; any other state, in practice GAME_MODE, returns to NORMAL.
	/// </summary>
	private void onBackClicked() {
		if (_menuState == State.GAME) {
			_menuState = State.GAME_MODE;
		} else {
			_menuState = State.NORMAL;
		}
	}
	
	/// <summary>
	/// A full-screen shade, then a 60 px band around the vertical centre, with the label placed 20
	/// px above the centre.
	/// </summary>
	private void drawLoadingScreen() {
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30, Screen.width, 60), texShadowBox);
		StringUtil.DrawLabel(
			new Rect(0, (Screen.height >> 1) - 20, Screen.width, Screen.height), 
			StringConsts.MENU_LOADING, 
			gs.GetStyle("mainMenuLabelRed"), 
			gs.GetStyle("mainMenuLabelBkg"));
	}
	
	/// <summary>
	/// Prefs are saved on quit, after all sound has stopped.
	/// </summary>
	private void OnApplicationQuit() {
		SoundManager.StopAll();
		GamePrefs.SavePrefs();
	}
	
	//Callbacks
	private void OnMusicFadeOutToNewGame() {
		NowPlaying.levelNum = -1;
		NowPlaying.roomNum = -1;
		if (NowPlaying.worldNum == 0) {
			GameState.Reset();
			GameState.SaveGame();
		}
		GameState.LastEvent = GameEvent.START_GAME;
		SoundManager.StopAll();
		
		Application.LoadLevel(ConfigParams.SceneLevelSelect);
	}
	
	private void OnMusicFadeOutToContinue() {
		SoundManager.StopAll();
		
		Application.LoadLevel(ConfigParams.SceneLevelSelect);
	}
	
	/// <summary>
	/// Closes the full-version box and opens the configured store URL.
	/// </summary>
	private void onMsgBoxBuyDemo() {
		isShowingMsgBoxBFV = false;
		Application.OpenURL(ConfigParams.appStoreURL);
	}
	
	private void onMsgBoxCloseBuyDemo() {
		isShowingMsgBoxBFV = false;
	}
	
	private void OnApplicationFocus(bool focus) {
		// Logs focus changes only on iPhone.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log(string.Format("Application get focus. focus: {0}", focus));
		}
	}
	
	private void onDashboardClosed() {
		Debug.Log("MainMenu.onDashboardClosed");
	}
}

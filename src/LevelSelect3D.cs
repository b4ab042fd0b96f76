/*
 * Runs the 3D area selection screen: the player points at four buildings, and a light over the
 * hovered one shows which area is under the pointer. Update finds the area under the pointer with
 * a raycast in pickLevel and fades lights in and out over one second. A press over an enabled area
 * flashes its light and calls onLevelSelected 0.2 seconds later. That call shows the area intro if
 * room 1 of the area is still locked; otherwise it hands over to LevelSelectLvlHD and disables
 * this component, and OnEnable sets the state back to NORMAL when it is enabled again. OnGUI only
 * draws the header, the back button, the intro overlay and the loading screen.
 */
using UnityEngine;
using System;

public class LevelSelect3D : MonoBehaviour 
{
	public GUISkin gs;
	   
	public Texture topFrame;
    public Texture texShadowBox;
    public Light[] lvlLights;

    private const int BACK_BUTTON_WIDTH = 64;
    private const int BACK_BUTTON_HEIGHT = 64;
	
	/// <summary>
	/// Left at the float default of 0, so lights fade between 0 and TURN_ON_INTENSITY.
	/// </summary>
	private float TURN_OFF_INTENSITY;
	private float TURN_ON_INTENSITY = 2f;
	
	enum State { NORMAL, ANIM_NEW_LEVEL, LVL_INTRO, LEVEL_SELECTED}
	
	private State  state;
	private float  accumTime;
    private bool   isLoading;

    private BackButton backButton;

    private int introBarsYPos = 0;
	private int showingIntroOfLevel = 0;
	/// <summary>
	/// Index of the light being faded up or down; -1 means no fade of that kind is running, and
	/// both kinds can run in the same frames.
	/// </summary>
	private int levelNumTurnOn = -1;
	private int levelNumTurnOff = -1;
	/// <summary>
	/// The area picked on press is kept here because Invoke calls onLevelSelected by name, with no
	/// arguments.
	/// </summary>
	private int gotoLevel = -1;
	/// <summary>
	/// Area whose light is lit by hovering, or -1 for none.
	/// </summary>
	private int prevLevelNum = -1;
	
	private float accumTimeTurnOn;
	private float accumTimeTurnOff;
	
    void Start() 
	{
        this.isLoading = false;
		
        if (!Strings.IsLoaded())
        {
            Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
        }

        BackButton.gs       = this.gs;
        this.backButton     = new BackButton(new OnMenuItemClick(this.onBackClicked));
		
		// The pending unlock name is handled once and cleared at the end, so a later Start does
		// not repeat it. The unlock sound plays only when SolnoLio.UnlockAchievement returns true.
		if (GameState.unlockAchievement != string.Empty)
		{
			if (SolnoLio.UnlockAchievement(GameState.unlockAchievement, StringConsts.ACH_UNLOCKED_AND_NEW_LVL))
			{
				SoundManager.PlaySound((int)sndType.SND_MENU_UNLOCK_LVL);
			}
			
			// Each recognised name fades in the light over area 1, 2 or 3; any other name lights
			// nothing.
			if (GameState.unlockAchievement == "ACH01_RD") turnOnLightOver(1);
			else if (GameState.unlockAchievement == "ACH02_RD") turnOnLightOver(2);
			else if (GameState.unlockAchievement == "ACH03_RD") turnOnLightOver(3);
				
			GameState.unlockAchievement = string.Empty;
		}
    }

    void OnEnable()
	{
        this.state = State.NORMAL;
    }

    void OnGUI()
	{
        switch(this.state)
		{
			case State.NORMAL:
			// LEVEL_SELECTED draws the same frame, so the screen does not change during the 0.2
			// second delay.
			case State.LEVEL_SELECTED:
				GUI.DrawTexture(new Rect(0, 0, this.topFrame.width, this.topFrame.height), this.topFrame);
				
				StringUtil.DrawLabel(new Rect(4, 12, Screen.width, Screen.height * 0.05f), StringConsts.MENU_ASYLUMSELECT, this.gs.GetStyle("mainMenuLabelBigHD"), this.gs.GetStyle("mainMenuLabelBigHDBkg"));


				backButton.Draw();
				break;
			
			case State.LVL_INTRO:
				GUI.DrawTexture(new Rect(0f, 0f, Screen.width, introBarsYPos), this.texShadowBox);
				GUI.DrawTexture(new Rect(0f, Screen.height - introBarsYPos, Screen.width, introBarsYPos), this.texShadowBox);
				
				StringUtil.DrawLabel(new Rect(4, 4, Screen.width, 40), StringConsts.WELCOME_ASYLUM_1 + this.showingIntroOfLevel, this.gs.GetStyle("WelcomeTitle"), this.gs.GetStyle("WelcomeTitleBkg"));
				StringUtil.DrawLabel(new Rect(0, Screen.height - 40, Screen.width, Screen.height), StringConsts.MENU_TAP_TO_CONTINUE, this.gs.GetStyle("mainMenuLabel"), this.gs.GetStyle("mainMenuLabelBkg"));
				
				// A full-screen invisible button turns any tap into a load of room 0 of the shown
				// area.
				if (GUI.Button(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty, this.gs.GetStyle("InvisibleButton")))
				{
					SoundManager.PlaySound((int)sndType.SND_MENU_CLICK);
					NowPlaying.levelNum = this.showingIntroOfLevel;
					NowPlaying.roomNum = 0;
					this.isLoading = true;
					GameManager.GoToLevel(GameState.GetRoomName(0, NowPlaying.levelNum, NowPlaying.roomNum));
				}
				break;
		}
		
        if (isLoading)
        {
            drawLoadingScreen();
        }
			
	}

    void Update()
	{
		if (this.levelNumTurnOn != -1)
		{
			this.accumTimeTurnOn += Time.deltaTime;
			
			float t = this.accumTimeTurnOn;
			
			// t is the elapsed time in seconds and Mathf.Lerp clamps it, so each fade takes one
			// second; at t = 0.25 the light being turned on is at 0.5.
			this.lvlLights[this.levelNumTurnOn].intensity = Mathf.Lerp(this.TURN_OFF_INTENSITY, this.TURN_ON_INTENSITY, t);
			
			if (t >= 1f)
			{
				this.lvlLights[this.levelNumTurnOn].intensity = this.TURN_ON_INTENSITY;
				this.levelNumTurnOn = -1;
			}
		}
		
		if (this.levelNumTurnOff != -1)
		{
			this.accumTimeTurnOff += Time.deltaTime;
			
			float t = this.accumTimeTurnOff;

			this.lvlLights[this.levelNumTurnOff].intensity = Mathf.Lerp(this.TURN_ON_INTENSITY, this.TURN_OFF_INTENSITY, t);
			
			if (t >= 1f)
			{
				this.lvlLights[this.levelNumTurnOff].intensity = this.TURN_OFF_INTENSITY;
				this.levelNumTurnOff = -1;
			}
		}
		
		if (state == State.NORMAL)
		{
			// A press only counts over an enabled area. The light is set to 4, twice its lit
			// value, as a flash, and LEVEL_SELECTED then stops further hover and press handling.
			if (Input.GetMouseButtonDown(0))
			{
				int lvlNum = pickLevel();
				
				if (lvlNum != -1 && GameState.IsLevelEnabled(0, lvlNum))
				{
					this.gotoLevel = lvlNum;
					this.Invoke("onLevelSelected", .20f);
					
					this.lvlLights[gotoLevel].intensity = this.TURN_ON_INTENSITY * 2;
					SoundManager.PlaySound((int)sndType.SND_MENU_CLICK);
					state = State.LEVEL_SELECTED;
				}
			}
			else
			{
				int lvlNum = pickLevel();
				
				if (lvlNum != -1)
				{
					// Hovering a new enabled area lights it and fades out the previous one.
					// Hovering a locked area leaves the lights as they are, and hovering nothing
					// fades out the previous one.
					if (GameState.IsLevelEnabled(0, lvlNum) && this.prevLevelNum != lvlNum)
					{
						this.turnOnLightOver(lvlNum);
						
						if (this.prevLevelNum != -1) this.turnOffLightOver(prevLevelNum);
						this.prevLevelNum = lvlNum;	
					}
				}
				else
				{
					if (this.prevLevelNum != -1) this.turnOffLightOver(prevLevelNum);
					this.prevLevelNum = -1;
				}
			}
		}
		else if (state == State.LVL_INTRO)
		{
			accumTime += Time.deltaTime;
			
			this.introBarsYPos = (int) Mathf.Lerp(0, 55, accumTime / 0.5f);
			
			// Without a tap, the intro loads the area by itself after 9 seconds.
			if (accumTime > 9f)
			{
				NowPlaying.levelNum = this.showingIntroOfLevel;
				NowPlaying.roomNum = 0;
				this.isLoading = true;
				GameManager.GoToLevel(GameState.GetRoomName(0, NowPlaying.levelNum, NowPlaying.roomNum));
			}
		}
	}
	
	/// <summary>
	/// Snaps every light to the off value and lets Update fade levelNum up from there; levelNum
	/// must be a valid index into lvlLights.
	/// </summary>
	private void turnOnLightOver(int levelNum)
	{
		this.levelNumTurnOn = levelNum;
		this.accumTimeTurnOn = 0f;
		
		for (int k=0; k < this.lvlLights.Length; k++)
		{
			this.lvlLights[k].intensity = this.TURN_OFF_INTENSITY;
		}
	}
	
	/// <summary>
	/// Snaps levelNum to full and every other light to off, then lets Update fade it down. Update
	/// calls this right after turnOnLightOver, which also sets the newly chosen light back to off;
	/// that is where its fade starts anyway.
	/// </summary>
	private void turnOffLightOver(int levelNum)
	{
		this.levelNumTurnOff = levelNum;
		this.accumTimeTurnOff = 0f;
		
		for (int k=0; k < this.lvlLights.Length; k++)
		{
			this.lvlLights[k].intensity = (k == levelNum) ? this.TURN_ON_INTENSITY : this.TURN_OFF_INTENSITY;
		}
	}

    private void onBackClicked()
	{
        this.isLoading = true;
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

    private void OnCloseMsg()
	{
    }

    private void drawLoadingScreen()
	{
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.texShadowBox);

        GUI.DrawTexture(new Rect(0, Screen.height / 2 - 30, Screen.width, 60f), this.texShadowBox);

		StringUtil.DrawLabel(new Rect(0, Screen.height / 2 - 20, Screen.width, Screen.height), StringConsts.MENU_LOADING, this.gs.GetStyle("mainMenuLabelRed"), this.gs.GetStyle("mainMenuLabelBkg"));

    }

	private void onLevelSelected() { onLevelSelected(gotoLevel); }
	
	private void onLevelSelected(int lvlNum)
	{
		// An area whose room 1 is not unlocked yet shows the intro first; any other area goes
		// straight to room selection.
		if (!GameState.IsRoomUnLocked(0, lvlNum, 1))
		{
			SoundManager.StopMusic();
			showIntroForLevel(lvlNum);
		}
		else
		{
			goToRoomSelOfLevel(lvlNum);
		}
	}
	
	private void showIntroForLevel(int lvlNum)
	{
		// The area index is cast to LevelSelect3DEnabler.eLevel, so that enum's values must follow
		// the same 0 to 3 order.
		this.gameObject.GetComponent<LevelSelect3DEnabler>().GoToLevel((LevelSelect3DEnabler.eLevel)lvlNum);
		
		this.showingIntroOfLevel = lvlNum;
		accumTime = 0;
		SoundManager.PlayMusic((int)sndType.SND_MUS_MENU_SEL);
		state = State.LVL_INTRO;
	}

	private void goToRoomSelOfLevel(int lvlNum)
	{
		// Hide all the background objects
		this.gameObject.GetComponent<LevelSelect3DEnabler>().HideAll();
		
		NowPlaying.levelNum = lvlNum;

		LevelSelectLvlHD rs = this.gameObject.GetComponent<LevelSelectLvlHD>();
		rs.EnableForLevel(0, lvlNum);
		
		// Disabling stops this component's Update and OnGUI, and OnEnable resets the state once it
		// is enabled again.
		this.enabled = false;
	}

    private void OnMsgBoxDone()
	{
    }
	
	private void OnMsgBoxAchDone(bool shouldLoadAchievements)
	{
		if (shouldLoadAchievements)
		{
            this.isLoading = true;
			Application.LoadLevel(ConfigParams.SceneAchievements);
		}
	}
	
	private int pickLevel()
	{
		//Get the point under the mouse at distance 1 foot (solved by tries)
		Vector3 ptOrig = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1));
		
		//Get the point under the mouse at distance 100 foot (solved by tries)
		Vector3 ptDest = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
		
		//Calculate the direction of the ray
		Vector3 dir = ptDest - ptOrig;
		dir.Normalize();
		
		//Shoot the ray (with info)
		RaycastHit hitInfo;
		if (Physics.Raycast(ptOrig, dir, out hitInfo, float.PositiveInfinity))
		{
			// Only the transform names of the four buildings are recognised; any other hit, or a
			// miss, returns -1.
			if (hitInfo.transform.name == "Hospital") return 0;
			if (hitInfo.transform.name == "Mansion") return 1;
			if (hitInfo.transform.name == "Prison") return 2;
			if (hitInfo.transform.name == "Tesla") return 3;
		}
		
		return -1;
	}
}

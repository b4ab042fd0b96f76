/*
 * Shows the achievements screen: backdrop, frames and title, six panels in a two-column, three-row
 * grid, and a back button. Until SolnoLio reports INITIAL_HANDSHAKE_DONE, every panel is drawn
 * locked under a loading overlay. After that, the six flags are read once, cached in achievements,
 * and each panel is drawn unlocked or locked from its flag. Start must run before OnGUI, because
 * it sets the shared BackButton skin, builds the button and fills the panel size fields. Pressing
 * back sets isLoading, which keeps the overlay on top while the main menu loads.
 */
using UnityEngine;

public class AchievementList: MonoBehaviour
{
	/// <summary>
	/// Slot size for one panel, taken from texBackPanel in Start. The height has 10 extra pixels so
	/// the panel texture, drawn 6 pixels down, still fits inside the clipping group.
	/// </summary>
	private int PANEL_WIDTH;
	private int PANEL_HEIGHT;
	
	public GUISkin gs;
	public Texture backdrop;
	public Texture topFrame;
	public Texture botFrame;

	public Texture texShadowBox;

	public Texture texBackPanel;
	public Texture texBackPanelDis;

	public Texture[] achIcons;
	public Texture[] achIconsLocked;

	private BackButton backButton;

	private bool[] achievements;
	
	private bool isLoading;
	
	/// <summary>
	/// Stays true until the first call after the handshake, so the six SolnoLio queries run once
	/// per screen visit and not on every OnGUI call.
	/// </summary>
	private bool getAchievements = true;

	void Start()
	{
		if (!Strings.IsLoaded())
		{
			Strings.LoadFromResources(string.Format("Strings/strings-{0}",ConfigParams.language));
		}

		// BackButton reads its skin from a static field, so it must be set before the button's
		// first Draw.
		BackButton.gs = gs;
		backButton = new BackButton(onBackClicked);
		
		achievements = new bool[6];
		
		PANEL_WIDTH = texBackPanel.width;
		PANEL_HEIGHT = texBackPanel.height + 10;
	}

	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, backdrop.width, backdrop.height), backdrop, ScaleMode.StretchToFill);

		GUI.DrawTexture(new Rect(0, 0, topFrame.width, topFrame.height), topFrame, ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(Screen.width - botFrame.width, Screen.height - botFrame.height, botFrame.width, botFrame.height), botFrame, ScaleMode.StretchToFill);

		StringUtil.DrawLabel(new Rect(4, 2, Screen.width, ConfigParams.ScreenIsLD() ? 22 : 46), StringConsts.ACHIEVEMENTS, gs.GetStyle("mainMenuLabelBigHD"), gs.GetStyle("mainMenuLabelBigHDBkg"));
		
		// Before the handshake the overlay is drawn here while isLoading is false, and at the end
		// once it is true, so it is painted once per call either way.
		if( SolnoLio.GetStatus() != SolnoLio.InitState.INITIAL_HANDSHAKE_DONE )
		{
			drawDisabledAchievements();
			if (!isLoading)
			{
				drawLoadingScreen();
			}
		}
		else 
		{
			if(getAchievements){
				achievements[0] = SolnoLio.HasAchievement("ACH01_RD");
				achievements[1] = SolnoLio.HasAchievement("ACH02_RD");
				achievements[2] = SolnoLio.HasAchievement("ACH03_RD");
				achievements[3] = SolnoLio.HasAchievement("ACH04_RD");
				achievements[4] = SolnoLio.HasAchievement("ACH05_RD");
				achievements[5] = SolnoLio.HasAchievement("ACH06_RD");
				
				getAchievements = false;
			}
			
			drawAchievements();
		}

		backButton.Draw();
		
		// Drawn last so the overlay covers the panels and the back button while the next scene
		// loads.
		if (isLoading)
		{
			drawLoadingScreen();	
		}
	}

	private void drawLoadingScreen() 
	{
		// The shadow texture is drawn twice: once over the whole screen, then as a 60-pixel band
		// centred on half the screen height, which darkens the strip behind the label.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30, Screen.width, 60), texShadowBox);
		StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) - 10, Screen.width, Screen.height), StringConsts.MENU_LOADING, 
		                     gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
	}

	private void onBackClicked() 
	{
		// Set before LoadLevel so later OnGUI calls keep drawing the overlay until the scene
		// changes.
		isLoading = true;
		Application.LoadLevel(ConfigParams.SceneMainMenu);
	}
	
	private void drawDisabledAchievements()
	{
		// Each column is centred on a quarter line. With a 960-pixel screen and a 300-pixel panel,
		// startX1 = 240 - 150 = 90 and startX2 = 480 + 90 = 570. Rows are PANEL_HEIGHT plus a 4.5%
		// screen-height gap apart. With a 640-pixel screen, a 60-pixel top frame and PANEL_HEIGHT
		// 110, the rows start at 88, 226 and 364.
		int startX1 = (Screen.width>>2) - (PANEL_WIDTH >> 1);
		int startX2 = (Screen.width>>1) + startX1;
		int startY1 = (int)(topFrame.height + Screen.height * 0.045f);
        int startY2 = (int)(startY1 + PANEL_HEIGHT + Screen.height * 0.045f);
        int startY3 = (int)(startY2 + PANEL_HEIGHT + Screen.height * 0.045f);

        // Same layout as drawAchievements, but every panel is forced locked because the flags are
        // not yet known.
        drawAchievement(startX1, startY1, StringConsts.ACH_HOSPITAL, 0, false);
        drawAchievement(startX2, startY1, StringConsts.ACH_MANSION, 1, false);
        drawAchievement(startX1, startY2, StringConsts.ACH_PRISON, 2, false);
        drawAchievement(startX2, startY2, StringConsts.ACH_TESLA, 3, false);
        drawAchievement(startX1, startY3, StringConsts.ACH_BUDDY, 4, false);
        drawAchievement(startX2, startY3, StringConsts.ACH_MAYA, 5, false);
	}
	
	private void drawAchievements() {
		int startX1 = (Screen.width>>2) - (PANEL_WIDTH >> 1);
		int startX2 = (Screen.width>>1) + startX1;
		int startY1 = (int)(topFrame.height + Screen.height * 0.045f);
        int startY2 = (int)(startY1 + PANEL_HEIGHT + Screen.height * 0.045f);
        int startY3 = (int)(startY2 + PANEL_HEIGHT + Screen.height * 0.045f);

        drawAchievement(startX1, startY1, StringConsts.ACH_HOSPITAL, 0, achievements[0]);
        drawAchievement(startX2, startY1, StringConsts.ACH_MANSION, 1, achievements[1]);
        drawAchievement(startX1, startY2, StringConsts.ACH_PRISON, 2, achievements[2]);
        drawAchievement(startX2, startY2, StringConsts.ACH_TESLA, 3, achievements[3]);
        drawAchievement(startX1, startY3, StringConsts.ACH_BUDDY, 4, achievements[4]);
        drawAchievement(startX2, startY3, StringConsts.ACH_MAYA, 5, achievements[5]);
	}
	
	private void drawAchievement(int x, int y, StringConsts txt, int iconIdx, bool en)
	{
		// The group clips drawing to the panel slot and makes the coordinates below relative to
		// its top-left corner.
		GUI.BeginGroup(new Rect(x, y, PANEL_WIDTH, PANEL_HEIGHT));

        // Left edge of the text column. It is taken from the first icon for every panel, so all
        // icons are laid out as if they had that width, plus a 10-pixel margin.
        float iconBkg = achIcons[0].width + 10;

		if(en){
			GUI.DrawTexture(new Rect(0, 6, texBackPanel.width, texBackPanel.height), texBackPanel);
            GUI.DrawTexture(new Rect(10, 0, achIcons[iconIdx].width, achIcons[iconIdx].height), achIcons[iconIdx]);
				
            // Title, description and points rows start at 0, 32% and 60% of the panel height. Each
            // rect is half the panel tall, so the rects overlap.
            StringUtil.DrawLabel(new Rect(iconBkg, 0f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), txt, gs.GetStyle("achievementTitle"), gs.GetStyle("achievementTitleBkg"));
            // The description strings must follow ACH_HSP_MSG consecutively in StringConsts,
            // in panel order.
            StringUtil.DrawLabel(new Rect(iconBkg, PANEL_HEIGHT * 0.32f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), (StringConsts)((int)StringConsts.ACH_HSP_MSG+iconIdx), gs.GetStyle("achievementTxt"), gs.GetStyle("achievementTxtBkg"));
			StringUtil.DrawLabel(new Rect(iconBkg, PANEL_HEIGHT * 0.6f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), StringConsts.ACH_POINTS, gs.GetStyle("achievementScrTxt"), gs.GetStyle("achievementScrTxtBkg"));
				
		}
		else {
			// Locked panels keep the same geometry, but use the disabled panel texture, the locked
			// icon sized like the unlocked one, and the Dis text styles.
			GUI.DrawTexture(new Rect(0, 6, texBackPanel.width, texBackPanel.height), texBackPanelDis);
            GUI.DrawTexture(new Rect(10, 0, achIcons[iconIdx].width, achIcons[iconIdx].height), achIconsLocked[iconIdx]);
				
            StringUtil.DrawLabel(new Rect(iconBkg, 0f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), txt, gs.GetStyle("achievementTitleDis"), gs.GetStyle("achievementTitleBkg"), true);
            StringUtil.DrawLabel(new Rect(iconBkg, PANEL_HEIGHT * 0.32f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), (StringConsts)((int)StringConsts.ACH_HSP_MSG+iconIdx), gs.GetStyle("achievementTxtDis"), gs.GetStyle("achievementTxtBkg"), true);
			StringUtil.DrawLabel(new Rect(iconBkg, PANEL_HEIGHT * 0.6f, PANEL_WIDTH - iconBkg - 10, PANEL_HEIGHT >> 1), StringConsts.ACH_POINTS, gs.GetStyle("achievementScrTxtDis"), gs.GetStyle("achievementScrTxtBkg"), true);
		}
		
		GUI.EndGroup();
	}

}

/*
 * Shows the challenge-completed screen: a centred picture sized by ScreenUtil, a title, body text
 * on a shadow strip, and a back button. Clicking the back button, or anywhere above the bottom 80
 * pixels, loads the main menu scene. On the first Update it starts music and tries to unlock an
 * achievement, playing a sound only when that call reports success.
 */
using UnityEngine;

public class LevelTempleWin : MonoBehaviour
{		
    public Texture texMaya;
    public Texture texShadowBox;

    public GUISkin gs;
    public GUIStyle styleTitle;
    public GUIStyle styleBody;

    private bool isLoading;
    private BackButton backButton;
    private bool msgBoxClosed;
    private float accumTime;
    private bool triggerMusic = true;

    void Start()
    {
        if (!Strings.IsLoaded())
        {
            Strings.LoadFromResources(string.Format("Strings/strings-{0}",
                        ConfigParams.language));
        }

        BackButton.gs = gs;
        backButton = new BackButton(new OnMenuItemClick(onBackClicked));
    }

    void OnGUI()
    {
        int imgW, imgH;
        // The picture's size is taken from ScreenUtil and then centred using half-width and
        // half-height shifts.
        ScreenUtil.GetTexWidthAndHeight(texMaya.width, texMaya.height,
                out imgW, out imgH);
        GUI.DrawTexture(new Rect((Screen.width >> 1) - (imgW >> 1), 
                    (Screen.height >> 1) - (imgH >> 1), imgW, imgH), texMaya, 
                ScaleMode.StretchToFill);

        StringUtil.DrawLabel(new Rect(0, 24, Screen.width, 40), 
                StringConsts.MAYA_CHALLENGE_COMPLETED, styleTitle, null);

        GUI.DrawTexture(new Rect(0, Screen.height - 140, Screen.width, 100),
                texShadowBox);

        StringUtil.DrawLabel(new Rect(20, Screen.height - 140, Screen.width - 40, 100), 
                StringConsts.MAYA_CHALLENGE_COMPLETED_TITLE, styleBody, null);

        // A full-screen invisible button, stopping 80 px above the bottom, makes any click on the
        // picture act like the back button.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height - 80), 
                    string.Empty, gs.GetStyle("InvisibleButton")))
        {
            SoundManager.PlaySound(0);
            onBackClicked();
        }

        // Drawn after the invisible button so the back button sits on top of it.
        backButton.Draw();

        if (isLoading)
        {
            drawLoadingScreen();
        }
    }

    void Update()
    {
        // The flag limits the music and achievement calls to the first Update.
        if (triggerMusic)
        {
            triggerMusic = false;
            SoundManager.PlayMusic(2);
            // The unlock sound plays only when the unlock call returns true.
            if (SolnoLio.UnlockAchievement("ACH06_RD", StringConsts.ACH_UNLOCKED))
            {
                SoundManager.PlaySound(4);
            }
        }
    }

    private void OnClose()
    {
        msgBoxClosed = true;
    }

    private void drawLoadingScreen()
    {
        // Please wait
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);

        GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30,
                    Screen.width, 60), texShadowBox);

        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) -20, 
                    Screen.width, Screen.height),
                StringConsts.MENU_LOADING,
                gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
    }

    private void onBackClicked()
    {
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }
}

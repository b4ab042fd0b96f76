/*
 * Shows two full-screen end pages, each a backdrop with an overlay for the current language. Start
 * loads the string table and builds the back button. A tap anywhere above the bottom strip goes
 * from page 0 to page 1, and from page 1 it loads the menu scene. A buy button opens the store
 * link. The back button, shown on page 1 only, also loads the menu. While a scene loads, a dimmed
 * "loading" banner covers everything. Update starts the end music once.
 */
using UnityEngine;

public class DemoEnd : MonoBehaviour
{
    /// <summary>
    /// This size sets the buy button's hit area and also the bottom strip that is left out of the
    /// full-screen tap area.
    /// </summary>
    private const int BUTTON_WIDTH = 140;
    private const int BUTTON_HEIGHT = 40;

    public Texture backdrop;
    public Texture backdrop2;
    public Texture overlayEN;
    public Texture overlayES;
    public Texture overlayFR;
    public Texture overlay2EN;
    public Texture overlay2ES;
    public Texture overlay2FR;
    
    public Texture texBuyButton;
    public Texture texShadowBox;

    public GUISkin gs;

    private BackButton backButton;
    /// <summary>
    /// Page index: 0 is the first page and 1 the second; OnGUI draws only these two.
    /// </summary>
    private int activeScreen;
    /// <summary>
    /// Set just before a scene load so that later GUI passes draw the loading banner and pass false
    /// to the back button.
    /// </summary>
    private bool isLoading;
    private bool triggerMusic = true;

    private void Start()
    {
        // The table is loaded only if it is not already loaded; the path is built from the
        // language code, e.g. "en" gives "Strings/strings-en".
        if (!Strings.IsLoaded())
        {
            Strings.LoadFromResources("Strings/strings-" + ConfigParams.language);
        }
        backButton = new BackButton(new OnMenuItemClick(onBackClicked));
        // Static field, so every BackButton shares this skin.
        BackButton.gs = gs;
        isLoading = false;
    }

    private void OnGUI()
    {
        if (activeScreen == 0)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backdrop);
            // For a language other than en, es or fr, only the backdrop is drawn, with no overlay.
            if (ConfigParams.language == "en")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayEN);
            }
            else if (ConfigParams.language == "es")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayES);
            }
            else if (ConfigParams.language == "fr")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayFR);
            }
        }
        else if (activeScreen == 1)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backdrop2);
            if (ConfigParams.language == "en")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay2EN);
            }
            else if (ConfigParams.language == "es")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay2ES);
            }
            else if (ConfigParams.language == "fr")
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlay2FR);
            }
        }

        // The invisible button spans the full width but stops BUTTON_HEIGHT + 10 = 50 pixels above
        // the bottom, e.g. 430 tall on a 480-pixel screen, so taps on the buy and back buttons are
        // not also taken as page taps.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height - BUTTON_HEIGHT - 10), string.Empty, this.gs.GetStyle("InvisibleButton")))
        {
            SoundManager.PlaySound(SoundManager.GameSounds.MENU_BUTTON);
            if (activeScreen == 0)
            {
                activeScreen = 1;
            }
            else
            {
                isLoading = true;
                Application.LoadLevel("SceneMenuDemo");
            }
        }

        // The texture is drawn at its own size, but the clickable rectangle below is always 140 by
        // 40; on a 320-wide screen both start at x = 170.
        GUI.DrawTexture(new Rect(Screen.width - BUTTON_WIDTH - 10, Screen.height - BUTTON_HEIGHT - 4, this.texBuyButton.width, this.texBuyButton.height), this.texBuyButton);
        if (GUI.Button(new Rect(Screen.width - BUTTON_WIDTH - 10, Screen.height - BUTTON_HEIGHT - 4, BUTTON_WIDTH, BUTTON_HEIGHT), string.Empty))
        {
            SoundManager.PlaySound(SoundManager.GameSounds.MENU_BUTTON);
            Application.OpenURL(ConfigParams.appStoreURL);
        }
        // The same text is drawn twice: first offset one pixel up and left in the dark style as a
        // shadow, then in white on top.
        GUI.Label(new Rect(Screen.width - BUTTON_WIDTH - 11, Screen.height - BUTTON_HEIGHT - 8, BUTTON_WIDTH, BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_IT_NOW), this.gs.GetStyle("optionLabelBk"));
        GUI.Label(new Rect(Screen.width - BUTTON_WIDTH - 10, Screen.height - BUTTON_HEIGHT - 7, BUTTON_WIDTH, BUTTON_HEIGHT), Strings.Get(StringConsts.MENU_BUY_IT_NOW), this.gs.GetStyle("optionLabelWhite"));

        if (activeScreen == 1)
        {
            // The argument is false while a load is pending.
            backButton.Draw(!isLoading);
        }

        // Drawn last so it covers every other control.
        if (isLoading)
        {
            drawLoadingScreen();
        }
    }

    private void Update()
    {
        if (triggerMusic)
        {
            SoundManager.PlayMusic(SoundManager.GameMusics.DEMO_END);
            triggerMusic = false;
        }
    }

    private void onBackClicked()
    {
        isLoading = true;
        Application.LoadLevel("SceneMenuDemo");
    }

    private void drawLoadingScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
        // Screen.height >> 1 is half the height, so the 60-pixel band is centred, e.g. y = 210 on
        // a 480-pixel screen.
        GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30, Screen.width, 60), texShadowBox);
        GUI.Label(new Rect(1, (Screen.height >> 1) - 11, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), this.gs.GetStyle("mainMenuLabelBkg"));
        GUI.Label(new Rect(0, (Screen.height >> 1) - 10, Screen.width, Screen.height), Strings.Get(StringConsts.MENU_LOADING), this.gs.GetStyle("mainMenuLabelRed"));
    }
}

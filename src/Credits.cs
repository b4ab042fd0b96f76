/*
 * Scrolls a credits image up the screen over a fixed backdrop. It returns to the main menu once
 * the image has moved far enough or when the back button is pressed. The image starts just below
 * the bottom edge and rises 20 pixels per second. Update moves it, and OnGUI draws it centred
 * horizontally at that height.
 */
using UnityEngine;

public class Credits : MonoBehaviour {
    public Texture texBackDrop;
    public Texture texShadowBox;
    public GUISkin gs;

    enum State { NORMAL, LOADING };

    private bool firstUpdate = true;
    private Texture texOverlay;
    private BackButton backButton;
    private float accumTime = 0f;
    private float top;
    private State _menuState;

	// Use this for initialization
	void Start () {
        if (!Strings.IsLoaded())
        {
            Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
        }

        BackButton.gs = gs;
        backButton = new BackButton(new OnMenuItemClick(onBackClicked));
        // Starting at the screen height puts the overlay just below the visible area.
        top = Screen.height;

        // Korean uses its own overlay image; every other language shares one.
        if (ConfigParams.language == "ko")
        {
            texOverlay = (Texture)Resources.Load("Credits/creditsOverlayKoreanGRB", typeof(Texture));
        }
        else
        {
            texOverlay = (Texture)Resources.Load("Credits/creditsOverlay", typeof(Texture));
        }

        _menuState = State.NORMAL;
	}

    void OnGUI()
    {
        // The backdrop sits at the origin when ScreenIsLD is true, otherwise 40 pixels in from the
        // bottom-right corner.
        if (ConfigParams.ScreenIsLD())
        {
            GUI.DrawTexture(new Rect(0f, 0f, texBackDrop.width, texBackDrop.height), texBackDrop);
        }
        else
        {
            GUI.DrawTexture(new Rect(Screen.width - texBackDrop.width - 40, Screen.height - texBackDrop.height - 40, texBackDrop.width, texBackDrop.height), texBackDrop);
        }
    

        GUI.DrawTexture(new Rect((Screen.width >> 1) - (texOverlay.width >> 1), top, texOverlay.width, texOverlay.height), texOverlay);

        backButton.Draw();

        if (_menuState == State.LOADING)
        {
            drawLoadingScreen();
        }
    }

    void Update()
    {
        if (firstUpdate)
        {
            SoundManager.PlayMusic(SoundList.SND_MENU_CREDITS_MUSIC);
            firstUpdate = false;
        }

        accumTime += Time.deltaTime;

        // Scaled by frame time, so speed does not depend on frame rate. On a 480-pixel-high screen
        // the overlay needs (480 + 800) / 20 = 64 seconds to pass -800.
        top -= Time.deltaTime * 20;
        
        if (top < -800)
        {
            Application.LoadLevel(ConfigParams.SceneMainMenu);
        }
    }

    void drawLoadingScreen()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
        GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30, Screen.width, 60), texShadowBox);
        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) - 30, Screen.width, Screen.height), StringConsts.MENU_LOADING, gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
    }

    void onBackClicked()
    {
        // Switching state first lets OnGUI draw the loading overlay on any pass that runs before
        // the scene changes.
        _menuState = State.LOADING;
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }
}

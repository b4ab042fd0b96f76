/*
 * Shows help pages that the player moves through by tapping or swiping. Update turns mouse input
 * into either a horizontal drag offset or a tap. OnGUI maps the one-based page counter to texture
 * indices and draws the current page plus whichever neighbour the drag exposes. After a swipe is
 * released, the three-argument drawHelpPage animates the offset back to zero or off-screen and
 * changes the page when it arrives. A tap on the last page loads the main menu behind a loading
 * overlay.
 */
using UnityEngine;

public class HowToPlay : MonoBehaviour
{
    enum State { NORMAL, LOADING };

    public Texture[] helpPage;
    public Texture texShadowBox;
    public GUIStyle textHelp;
    public GUIStyle textHelpBack;
    public GUISkin gs;

    float accumTime = 0f;
    /// <summary>
    /// One-based: values 1 to 4 map to helpPage indices 0 to 3, and -1 marks a missing neighbour in
    /// the draw calls.
    /// </summary>
    int showingHelpPage;
    /// <summary>
    /// Mouse X where the press began; while it is non-zero, Update tracks the drag.
    /// </summary>
    float firstMousePosX;
    /// <summary>
    /// Drag offset at the last tracked frame; the release animation starts from this value.
    /// </summary>
    float firstPageX;
    float firstTime;
    State _menuState;
    /// <summary>
    /// True from a non-tap release until the slide animation completes.
    /// </summary>
    bool flipingPage;
    /// <summary>
    /// Current horizontal offset of the shown page, in pixels.
    /// </summary>
    float leftPos;

	// Use this for initialization
	void Start () {
        showingHelpPage = 1;

        _menuState = State.NORMAL;
	}

    void OnGUI()
    {
        // No case matches 0, which is set just before leaving for the menu, so no page is drawn
        // then.
        switch (showingHelpPage)
        {
            case 1: drawHelpPage(-1, 0, 1); break;
            case 2: drawHelpPage(0, 1, 2); break;
            case 3: drawHelpPage(1, 2, 3); break;
            case 4: drawHelpPage(2, 3, -1); break;
        }

        if (_menuState == State.LOADING)
        {
            drawLoadingScreen();
        }
    }

    void Update()
    {
        // A press restarts drag tracking and stops any running animation.
        if (Input.GetMouseButtonDown(0)) { firstMousePosX = GameInput.MouseX; firstTime = Time.realtimeSinceStartup; flipingPage = false; }

        if (Input.GetMouseButtonUp(0))
        {
            // Zeroing firstMousePosX ends tracking, which freezes firstPageX at the released
            // offset.
            firstMousePosX = 0f;
            accumTime = 0f;

            // A tap is a release within 1 second whose tracked offset is under 10 pixels; any
            // other release starts the slide animation.
            if (Time.realtimeSinceStartup - firstTime < 1f && Mathf.Abs(firstPageX) < 10f)
            {
                // Compared with helpPage.Length, so with four textures a tap on page 4 leaves for
                // the main menu.
                if (showingHelpPage < helpPage.Length)
                {
                    flipingPage = false;
                    firstMousePosX = 0;
                    leftPos = 0f;
                    showingHelpPage++;
                }
                else
                {
                    showingHelpPage = 0;
                    _menuState = State.LOADING;
                    Application.LoadLevel(ConfigParams.SceneMainMenu);
                }
            }
            else
            {
                flipingPage = true;
            }
        }

        // Example: a press at 500 that is now at 380 gives firstPageX = leftPos = -120, sliding
        // the page left and exposing the next one.
        if (firstMousePosX != 0) { firstPageX = GameInput.MouseX - firstMousePosX; leftPos = firstPageX; }
    } 

    void drawHelpPage(int prevPage, int page, int nextPage)
    {
        int W = Screen.width;

        if (flipingPage)
        {
            // OnGUI runs for several events per frame, so time is added only on Repaint to count
            // each frame once. Mathf.Lerp clamps its factor at 1, so each slide lasts about one
            // second.
            if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;

            // A release within a quarter of the screen width springs back to zero, and one beyond
            // it slides fully out. With W = 800 the threshold is 200 pixels.
            if (-(W >> 2) <= leftPos && leftPos <= (W >> 2))
            {
                leftPos = Mathf.Lerp(firstPageX, 0, accumTime);
            }
            else if (leftPos < -(W >> 2))
            {
                leftPos = Mathf.Lerp(firstPageX, -W, accumTime);
                // Within 10 pixels of fully off-screen, the next page becomes current and is drawn
                // at x 0 for this pass, and the return skips the normal drawing. On the last page
                // the clamp below holds the offset at 0 instead.
                if (leftPos < -(W - 10) && showingHelpPage < 4)
                {
                    flipingPage = false;
                    firstMousePosX = 0;
                    leftPos = 0f;
                    showingHelpPage++;

                    drawHelpPage(nextPage, 0);
                    return;
                }
            }
            else if (leftPos > (W >> 2))
            {
                leftPos = Mathf.Lerp(firstPageX, W, accumTime);
                // Mirror case: sliding right past W - 10 makes the previous page current.
                if (leftPos > W - 10 && showingHelpPage > 1)
                {
                    flipingPage = false;
                    firstMousePosX = 0;
                    leftPos = 0f;
                    showingHelpPage--;

                    drawHelpPage(prevPage, 0);
                    return;
                }
            }
        }

        // With no next page the offset cannot go below 0, and with no previous page it cannot go
        // above 0, so the end pages cannot be dragged past their edges.
        leftPos = Mathf.Clamp(leftPos, nextPage == -1 ? 0 : -W, prevPage == -1 ? 0 : W);
        drawHelpPage(page, (int)leftPos);

        // The neighbour is drawn one screen width away: with W = 800 and leftPos -120, the next
        // page starts at x 680.
        if (nextPage != -1 && leftPos < 0)
        {
            drawHelpPage(nextPage, (int)(leftPos + W));
        }
        else if (prevPage != -1 && leftPos > 0)
        {
            drawHelpPage(prevPage, (int)(leftPos - W));
        }
    }

    /// <summary>
    /// Draws one page texture at horizontal offset x with its caption lines. Each line is drawn
    /// twice: first with textHelpBack one pixel right and down, then with textHelp on top.
    /// </summary>
    void drawHelpPage(int pageNum, int x)
    {
        GUI.DrawTexture(new Rect(x, 0f, helpPage[pageNum].width, helpPage[pageNum].height), helpPage[pageNum]);

        switch (pageNum)
        {
            case 0:
                GUI.Label(new Rect(x + 31, 241f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_1), textHelpBack);
                GUI.Label(new Rect(x + 30, 240f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_1), textHelp);
                GUI.Label(new Rect(x + 31, 261f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_2), textHelpBack);
                GUI.Label(new Rect(x + 30, 260f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_2), textHelp);
                GUI.Label(new Rect(x + 31, 281f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_3), textHelpBack);
                GUI.Label(new Rect(x + 30, 280f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP1_LINE_3), textHelp);
                break;

            case 1:
                GUI.Label(new Rect(x + 31, 241f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_1), textHelpBack);
                GUI.Label(new Rect(x + 30, 240f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_1), textHelp);
                GUI.Label(new Rect(x + 31, 261f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_2), textHelpBack);
                GUI.Label(new Rect(x + 30, 260f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_2), textHelp);
                GUI.Label(new Rect(x + 31, 281f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_3), textHelpBack);
                GUI.Label(new Rect(x + 30, 280f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP2_LINE_3), textHelp);
                break;

            case 2:
                GUI.Label(new Rect(x + 31, 241f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_1), textHelpBack);
                GUI.Label(new Rect(x + 30, 240f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_1), textHelp);
                GUI.Label(new Rect(x + 31, 261f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_2), textHelpBack);
                GUI.Label(new Rect(x + 30, 260f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_2), textHelp);
                GUI.Label(new Rect(x + 31, 281f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_3), textHelpBack);
                GUI.Label(new Rect(x + 30, 280f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP3_LINE_3), textHelp);
                break;

            // The fourth page has two caption lines instead of three.
            case 3:
                GUI.Label(new Rect(x + 31, 241f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP4_LINE_1), textHelpBack);
                GUI.Label(new Rect(x + 30, 240f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP4_LINE_1), textHelp);
                GUI.Label(new Rect(x + 31, 261f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP4_LINE_2), textHelpBack);
                GUI.Label(new Rect(x + 30, 260f, Screen.width - 60, 22f), Strings.Get(StringConsts.HELP4_LINE_2), textHelp);
                break;
        }
    }

    void drawLoadingScreen()
    {
        // The shadow texture covers the whole screen and is drawn again as a 60-pixel band across
        // the middle, under the loading label.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
        GUI.DrawTexture(new Rect(0, (Screen.height >> 1) - 30, Screen.width, 60), texShadowBox);
        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) - 10, Screen.width, Screen.height), StringConsts.MENU_LOADING, gs.GetStyle("mainMenuLabelRed"), gs.GetStyle("mainMenuLabelBkg"));
    }
}

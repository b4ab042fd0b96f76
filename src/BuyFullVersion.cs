/*
 * Runs a full-version offer screen with resolution-specific artwork, a buy button and a "no
 * thanks" button, all placed from values picked in Start for screens 800, 854 or 1024 pixels wide.
 * While no purchase is running, OnGUI draws a live buy button whose style and click handling
 * follow the same payment checks as BuyButton. Once a purchase starts, inert copies of both
 * buttons are drawn until a SolnoLioInApp callback clears isBuying. A successful purchase clears
 * the demo flag and loads the main menu. The back button also loads the main menu, and "no thanks"
 * does so through a loading screen.
 */
using UnityEngine;

public class BuyFullVersion : MonoBehaviour
{
    public GUIStyle butBuyStyle;
    public GUIStyle butBuyDisableStyle;
    public GUIStyle butNotButStyle;

    public GUIStyle loadingStyle;
    public GUISkin gs;

    Texture buyFullVersion;

    Rect rect1;
    Rect rect2;

    bool firstUpdate = true;
    bool isLoading;
    int loadingCounter;

    bool isBuying;

    private BackButton backButton;
    MsgBox msgBox;

    void Start()
    {
        // Loads the language file here only in the editor, and only when no strings are present
        // yet.
        if (Application.isEditor && !Strings.IsLoaded())
        {
            Strings.LoadFromResources(string.Format("Strings/strings-{0}", ConfigParams.language));
        }

        // Any other width leaves buyFullVersion null, so the artwork is skipped, and both rects
        // keep their zero-size default.
        if (Screen.width == 800)
        {
            buyFullVersion = (Texture)Resources.Load("BuyFullVersion/BuyFullVersion-800", typeof(Texture));

            rect1 = new Rect(105f, 256f, 218f, 80f);
            rect2 = new Rect(105f, 340f, 218f, 55f);
        }
        else if (Screen.width == 854)
        {
            buyFullVersion = (Texture)Resources.Load("BuyFullVersion/BuyFullVersion-854", typeof(Texture));

            rect1 = new Rect(121f, 256f, 218f, 80f);
            rect2 = new Rect(121f, 340f, 218f, 55f);
        }
        else if (Screen.width == 1024)
        {
            buyFullVersion = (Texture)Resources.Load("BuyFullVersion/BuyFullVersion-1024", typeof(Texture));

            rect1 = new Rect(128f, 324f, 280f, 115f);
            rect2 = new Rect(128f, 444f, 280f, 68f);
        }

        isBuying = false;

        BackButton.gs = gs;
        backButton = new BackButton(new OnMenuItemClick(onBackClicked));

        msgBox = GetComponent<MsgBox>();
	}
	
    void OnGUI()
    {
        // isLoading is set by "no thanks" and replaces the whole screen with the loading label.
        if (!isLoading)
        {
            if (buyFullVersion != null)
            {
                GUI.DrawTexture(new Rect(0f, 0f, buyFullVersion.width, buyFullVersion.height), buyFullVersion);
            }

            if (!isBuying)
            {
                // Same three conditions as in BuyButton: payments allowed, no pending response,
                // network reachable.
                bool canBuy = SolnoLioInApp.Instance.CanMakePayments() && !SolnoLioInApp.IsWaitingResponse() && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;
                if (canBuy)
                {
                    if (GUI.Button(rect1, string.Empty, butBuyStyle))
                    {
                        SoundManager.PlaySound(0);
                        Debug.Log("Buy the game");
                        // Set before Buy so the next pass draws the inert buttons, however late
                        // the callbacks arrive.
                        isBuying = true;
                        SolnoLioInApp.Instance.Buy(ConfigParams.FullGameInApp, new SolnoLioInApp.OnSuccess(onSuccess), new SolnoLioInApp.OnError(onError), new SolnoLioInApp.OnError(onCancel));
                    }
                }
                else
                {
                    if (GUI.Button(rect1, string.Empty, butBuyDisableStyle))
                    {
                        SoundManager.PlaySound(0);
                        if (iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
                        {
                            msgBox.Show(StringConsts.INAPP_NO_INTERNET, float.MaxValue, new OnCloseMsgBox(onMsgBoxClosed));
                        }
                        else if (SolnoLioInApp.IsWaitingResponse())
                        {
                            msgBox.Show(StringConsts.WAITING_PAYMENTS_CHECK, float.MaxValue, new OnCloseMsgBox(onMsgBoxClosed));
                        }
                        else
                        {
                            msgBox.Show(StringConsts.CANNOT_MAKE_PAYMENTS, float.MaxValue, new OnCloseMsgBox(onMsgBoxClosed));
                        }
                    }
                    // The message box is drawn only on this branch, so it renders only while
                    // purchases are unavailable.
                    msgBox.Draw();
                }

                if (GUI.Button(rect2, Strings.Get(StringConsts.NO_THANKS), butNotButStyle))
                {
                    SoundManager.PlaySound(0);
                    isLoading = true;
                }
            }
            else
            {
                // Return values are ignored, so clicks during a purchase do nothing while both
                // buttons stay visible.
                GUI.Button(rect1, string.Empty, butBuyStyle);
                GUI.Button(rect2, Strings.Get(StringConsts.NO_THANKS), butNotButStyle);
            }
        }
        else
        {
            drawLoadingScreen();

            // OnGUI runs several times per frame. The counter makes LoadLevel fire only on the
            // first pass after isLoading is set, while later passes keep drawing the loading
            // label.
            loadingCounter++;
            if (loadingCounter == 1)
            {
                Application.LoadLevel(ConfigParams.SceneMainMenu);
            }
        }

        // Drawn in every state, including loading and during a purchase.
        backButton.Draw();
    }

    void Update()
    {
        // Music track 2 starts on the first frame only.
        if (firstUpdate)
        {
            SoundManager.PlayMusic(2);

            firstUpdate = false;
        }
    }

    void drawLoadingScreen()
    {
        // The label's rectangle starts 20 pixels above the vertical middle and spans the full
        // width.
        StringUtil.DrawLabel(new Rect(0, (Screen.height >> 1) - 20, Screen.width, Screen.height), StringConsts.MENU_LOADING, loadingStyle, null);
    }

    void onSuccess(string productId, string receipt, int quantity)
    {
        Debug.Log(string.Format("Buy OK. productId: {0} recepit: {1}, quantity: {2}", productId, receipt, quantity));

        isBuying = false;
        ConfigParams.DEMOVERSION = false;

        // Goes straight to the main menu without the loading screen used by "no thanks".
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

    void onError(string error)
    {
        Debug.Log(string.Format("Buy Error. desc: {0}", error));
        isBuying = false;
    }

    void onCancel(string error)
    {
        Debug.Log(string.Format("Buy Cancel. desc: {0}", error));

        isBuying = false;
    }

    void onBackClicked()
    {
        Application.LoadLevel(ConfigParams.SceneMainMenu);
    }

    void onMsgBoxClosed()
    {
        msgBox.enabled = false;
    }
}

/*
 * Draws a purchase button for the full-game in-app product inside another component's GUI pass,
 * either centred horizontally (Draw1) or pinned to the bottom-right corner (Draw2). Each draw call
 * checks whether a purchase can start. Clicking the enabled button hands the product id and three
 * callbacks to SolnoLioInApp. Clicking the disabled button opens a message on the MsgBox found on
 * the same GameObject. Every callback clears the buying flag, and success also clears
 * ConfigParams.DEMOVERSION. A static reference set in Awake lets other code poll IsBuying without
 * holding this component.
 */
using UnityEngine;

public class BuyButton : MonoBehaviour
{
    public GUIStyle butBuyStyle;
    public GUIStyle butBuyDisableStyle;

    /// <summary>
    /// Holds whichever BuyButton ran Awake last; the static IsBuying reads its flag.
    /// </summary>
    private static BuyButton instance;

    private Rect rect1;
    private bool isBuying;

    private MsgBox msgBox;

    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {
        // Only the vertical position depends on screen height: at most 400 gives y 235, at most
        // 480 gives 325, and anything taller gives 450.
        if (Screen.height <= 400)
        {
            rect1 = new Rect(291f, 235f, 218f, 80f);
        }
        else if (Screen.height <= 480)
        {
            rect1 = new Rect(291f, 325f, 218f, 80f);
        }
        else
        {
            rect1 = new Rect(291f, 450f, 218f, 80f);
        }
        isBuying = false;
        
        // The MsgBox must sit on the same GameObject, because both draw methods call msgBox.Draw
        // on every pass.
        msgBox = GetComponent<MsgBox>();
	}

    public void Draw1()
    {
        // All three must hold: payments are allowed, no earlier request is still awaiting a
        // response, and the network is reachable. If any one fails, the disabled style is used.
        bool canBuy = SolnoLioInApp.Instance.CanMakePayments() && !SolnoLioInApp.IsWaitingResponse() && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;

        // Centred from the button width: on an 800-pixel-wide screen, x = 400 - 109 = 291.
        if (GUI.Button(new Rect((Screen.width >> 1) - rect1.width / 2, rect1.y, rect1.width, rect1.height), string.Empty, canBuy ? butBuyStyle : butBuyDisableStyle))
        {
            SoundManager.PlaySound(0);
            if (canBuy)
            {
                Debug.Log("Buy the game");
                isBuying = true;
                SolnoLioInApp.Instance.Buy(ConfigParams.FullGameInApp, new SolnoLioInApp.OnSuccess(onSuccess), new SolnoLioInApp.OnError(onError), new SolnoLioInApp.OnError(onCancel));
            }
            else
            {
                // The reason is picked in order. No network wins over a pending response, which
                // wins over payments being unavailable.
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
        }
        // Drawn on every pass, not only after a click, so a message opened earlier keeps
        // rendering.
        msgBox.Draw();
    }

    public void Draw2()
    {
        bool canBuy = SolnoLioInApp.Instance.CanMakePayments() && !SolnoLioInApp.IsWaitingResponse() && iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;

        // Keeps a 2% margin from the right and bottom edges: on 800x480, x = 800 - 218 - 16 = 566
        // and y = 480 - 80 - 9.6 = 390.4.
        if (GUI.Button(new Rect(Screen.width - rect1.width - Screen.width * 0.02f, Screen.height - rect1.height - Screen.height * 0.02f, rect1.width, rect1.height), string.Empty, canBuy ? butBuyStyle : butBuyDisableStyle))
        {
            SoundManager.PlaySound(0);
            if (canBuy)
            {
                Debug.Log("Buy the game");
                isBuying = true;
                SolnoLioInApp.Instance.Buy(ConfigParams.FullGameInApp, new SolnoLioInApp.OnSuccess(onSuccess), new SolnoLioInApp.OnError(onError), new SolnoLioInApp.OnError(onCancel));
            }
            else
            {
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
        }
        msgBox.Draw();
    }

    /// <summary>
    /// Top and bottom edges of the button band, so callers can lay out around it.
    /// </summary>
    public float GetY1Pos() { return rect1.y; }
    public float GetY2Pos() { return rect1.y + rect1.height; }

    /// <summary>
    /// Only this path clears DEMOVERSION; error and cancel just reset the buying flag.
    /// </summary>
    void onSuccess(string productId, string receipt, int quantity)
    {
        Debug.Log(string.Format("Buy OK. productId: {0} recepit: {1}, quantity: {2}", productId, receipt, quantity));

        isBuying = false;
        ConfigParams.DEMOVERSION = false;
    }

    void onError(string error)
    {
        Debug.Log(string.Format("Buy Error. desc: {0}", error));
        isBuying = false;
    }

    /// <summary>
    /// Passed as the third Buy argument with the OnError delegate type, so a cancellation arrives
    /// with a description string.
    /// </summary>
    void onCancel(string error)
    {
        Debug.Log(string.Format("Buy Cancel. desc: {0}", error));

        isBuying = false;
    }

    /// <summary>
    /// Returns false when no BuyButton has run Awake yet.
    /// </summary>
    public static bool IsBuying()
    {
        if (instance != null)
        {
            return instance.isBuying;
        }

        return false;
    }

    void onMsgBoxClosed()
    {
        // Runs when the message box closes and disables the MsgBox component instead of destroying
        // it.
        msgBox.enabled = false;
    }

    public bool IsShowingMsgBox()
    {
        return msgBox.IsShowing();
    }
}

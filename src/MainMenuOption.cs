using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
//  MainMenuOption
//
///////////////////////////////////////////////////////////////////////////////
public class MainMenuOption
{
	/// <summary>
	/// With deltaTime near 0.0167 at 60 fps, the delay ends on about the 18th repaint after the
	/// click.
	/// </summary>
	private const float CLICK_DELAY = 0.3f;

	public static GUIStyle menuItemBkg;
	public static GUIStyle menuItem;
	public static GUIStyle menuItemDis;
	public static GUIStyle menuItemSel;
	public static GUIStyle menuItemHover;
	public static GUISkin gs;

	/// <summary>
	/// The key passed to Strings.Get and StringUtil.DrawLabel, so the shown text follows the loaded
	/// language.
	/// </summary>
	private StringConsts scTxt;
	private Rect rct;
	private eSTATUS status;
	private float accumTime;
	private OnMenuItemClick fnCb;
	private OnMenuItemClick fnCbNotEnabled;

	public MainMenuOption (StringConsts txt, Rect rct, OnMenuItemClick fn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = null;
	}

	public MainMenuOption(StringConsts txt, Rect rct, OnMenuItemClick fn, OnMenuItemClick notEnabledFn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = notEnabledFn;
	}

	/// <summary>
	/// Setting either value while CLICKED or CLICKED_DISABLED cancels the pending callback, because
	/// the timer branches are no longer reached.
	/// </summary>
	public bool Enabled
	{
		get { return status == eSTATUS.IDLE || status == eSTATUS.CLICKED; }
		set {
			if (value)
			{
				status = eSTATUS.IDLE;
			}
			else
			{
				status = eSTATUS.DISABLED;
			}
		}
	}

	/// <summary>
	/// Overwrites fnCb for good, not just for this call.
	/// </summary>
	public void Draw (OnMenuItemClick fn)
	{
		fnCb = fn;
		this.Draw(true);
	}

	public void Draw ()
	{
		this.Draw(true);
	}

	public void Draw(bool canClick)
	{
		// The HD check runs once; later changes to the screen mode do not reload the styles.
		if (MainMenuOption.menuItem == null)
		{
			if (!ConfigParams.ScreenIsHD())
			{
				MainMenuOption.menuItem = gs.GetStyle("menuItem");
				MainMenuOption.menuItemBkg = gs.GetStyle("menuItemBkg");
				MainMenuOption.menuItemDis = gs.GetStyle("menuItemDis");
				MainMenuOption.menuItemSel = gs.GetStyle("menuItemSel");
				MainMenuOption.menuItemHover = gs.GetStyle("menuItemHover");
			}
			else
			{
				MainMenuOption.menuItem = gs.GetStyle("menuItemHD");
				MainMenuOption.menuItemBkg = gs.GetStyle("menuItemBkgHD");
				MainMenuOption.menuItemDis = gs.GetStyle("menuItemDisHD");
				MainMenuOption.menuItemSel = gs.GetStyle("menuItemSelHD");
				MainMenuOption.menuItemHover = gs.GetStyle("menuItemHoverHD");
			}
		}

		switch(status)
		{
		case eSTATUS.DISABLED:
			StringUtil.DrawLabel(rct, scTxt, MainMenuOption.menuItemDis, MainMenuOption.menuItemBkg, true);
			// A disabled option is clickable only when a not-enabled callback exists.
			if (canClick && fnCbNotEnabled != null && GUI.Button(rct, string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED_DISABLED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.IDLE:
			if (Application.platform == RuntimePlatform.WindowsWebPlayer
			    || Application.platform == RuntimePlatform.WindowsEditor
			    || Application.platform == RuntimePlatform.OSXWebPlayer
			    || Application.platform == RuntimePlatform.OSXEditor
			    || Application.platform == RuntimePlatform.OSXPlayer
			    || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				// The mouse y is flipped against Screen.height. For rct (100,50,200,40) and
				// Screen.height 480, hover needs 98 < x < 298 and 388 < y < 428.
				if ( (rct.x-2 < Input.mousePosition.x) && (Input.mousePosition.x < (rct.x-2) + rct.width))
				{
					if (((Screen.height - rct.y-2 - rct.height) < Input.mousePosition.y) && (Input.mousePosition.y < (Screen.height - rct.y-2)))
					{

						StringUtil.DrawLabel(rct, scTxt, MainMenuOption.menuItemHover, MainMenuOption.menuItemBkg);
					}
					else
					{
						StringUtil.DrawLabel(rct, scTxt, MainMenuOption.menuItem, MainMenuOption.menuItemBkg);
					}
				}
				else
				{
					StringUtil.DrawLabel(rct, scTxt, MainMenuOption.menuItem, MainMenuOption.menuItemBkg);
				}
			}
			else
			{
				StringUtil.DrawLabel(rct, scTxt, MainMenuOption.menuItem, MainMenuOption.menuItemBkg);
			}

			// Unlike the other menu item classes, the hit area is exactly rct.
			if (canClick && GUI.Button(rct, string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.CLICKED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuOption.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuOption.menuItemSel);
			// Counting only Repaint events adds each frame's deltaTime once, though OnGUI also
			// runs for layout and input events.
			if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
			if (accumTime >= CLICK_DELAY)
			{
				// The state is reset to IDLE before the callback, so the callback may disable the
				// option without being overridden.
				status = eSTATUS.IDLE;
				if (fnCb != null) { fnCb(); }
			}
			break;
		case eSTATUS.CLICKED_DISABLED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuOption.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuOption.menuItemSel);
			if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
			if (accumTime >= CLICK_DELAY)
			{
				status = eSTATUS.DISABLED;
				if (fnCbNotEnabled != null) { fnCbNotEnabled(); }
			}
			break;
		}
	}

	/// <summary>
	/// CLICKED and CLICKED_DISABLED return to IDLE and DISABLED, respectively, when the delay ends.
	/// </summary>
	private enum eSTATUS
	{
		IDLE = 0,
		CLICKED = 1,
		DISABLED = 2,
		CLICKED_DISABLED = 3
	}
}

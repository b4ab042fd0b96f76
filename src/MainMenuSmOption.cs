/*
 * Small main-menu option that shares the four-state click logic of the other menu items and uses
 * the "SmHD" styles on HD screens. Each Draw, called from OnGUI, renders the option for its state.
 * A click plays a sound and shows the selected style, then calls the matching callback after
 * CLICK_DELAY seconds of repaints. The static styles are loaded once from the static skin gs on
 * the first Draw, and all instances share them. The clickable area is shifted right of the label
 * and is twice its height.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
//  MainMenuSmOption - Opcion de menu pequeña
//
///////////////////////////////////////////////////////////////////////////////
public class MainMenuSmOption
{
	/// <summary>
	/// 0.3 seconds of accumulated repaint time; at 30 fps that is about 9 repaints.
	/// </summary>
	private const float CLICK_DELAY = 0.3f;

	/// <summary>
	/// Static, so the first instance drawn decides the styles for every instance.
	/// </summary>
	public static GUIStyle menuItemBkg;
	public static GUIStyle menuItem;
	public static GUIStyle menuItemDis;
	public static GUIStyle menuItemSel;
	public static GUIStyle menuItemHover;
	public static GUISkin gs;

	private StringConsts scTxt;
	private Rect rct;
	private eSTATUS status;
	private float accumTime;
	/// <summary>
	/// May be null; the click then only plays the sound and shows the selected style.
	/// </summary>
	private OnMenuItemClick fnCb;
	/// <summary>
	/// Null makes a disabled option inert, since no button is created for it.
	/// </summary>
	private OnMenuItemClick fnCbNotEnabled;

	public MainMenuSmOption (StringConsts txt, Rect rct, OnMenuItemClick fn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = null;
	}

	public MainMenuSmOption(StringConsts txt, Rect rct, OnMenuItemClick fn, OnMenuItemClick notEnabledFn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = notEnabledFn;
	}

	/// <summary>
	/// Getter is true for IDLE and CLICKED. The setter cancels any pending click by forcing IDLE or
	/// DISABLED.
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
	/// Stores fn permanently, so later Draw() calls keep using it.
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
		// The styles are loaded once, keyed on menuItem being null.
		if (MainMenuSmOption.menuItem == null)
		{
			if (!ConfigParams.ScreenIsHD())
			{
				MainMenuSmOption.menuItem = gs.GetStyle("menuItem");
				MainMenuSmOption.menuItemBkg = gs.GetStyle("menuItemBkg");
				MainMenuSmOption.menuItemDis = gs.GetStyle("menuItemDis");
				MainMenuSmOption.menuItemSel = gs.GetStyle("menuItemSel");
				MainMenuSmOption.menuItemHover = gs.GetStyle("menuItemHover");
			}
			else
			{
				MainMenuSmOption.menuItem = gs.GetStyle("menuItemSmHD");
				MainMenuSmOption.menuItemBkg = gs.GetStyle("menuItemBkgSmHD");
				MainMenuSmOption.menuItemDis = gs.GetStyle("menuItemDisSmHD");
				MainMenuSmOption.menuItemSel = gs.GetStyle("menuItemSelSmHD");
				MainMenuSmOption.menuItemHover = gs.GetStyle("menuItemHoverSmHD");
			}
		}

		switch(status)
		{
		case eSTATUS.DISABLED:
			// The background label is offset 2 pixels up and left and is drawn first, so the text
			// style paints over it.
			GUI.Label(new Rect(rct.x-2, rct.y-2,rct.width,rct.height), Strings.Get(scTxt), MainMenuSmOption.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuSmOption.menuItemDis);
			if (canClick && fnCbNotEnabled != null && GUI.Button(rct, string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED_DISABLED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.IDLE:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuSmOption.menuItemBkg);
			// Hover styling applies only on desktop, editor and web-player platforms; other
			// platforms always use the plain style.
			if (Application.platform == RuntimePlatform.WindowsWebPlayer
			    || Application.platform == RuntimePlatform.WindowsEditor
			    || Application.platform == RuntimePlatform.OSXWebPlayer
			    || Application.platform == RuntimePlatform.OSXEditor
			    || Application.platform == RuntimePlatform.OSXPlayer
			    || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				if ( (rct.x-2 < Input.mousePosition.x) && (Input.mousePosition.x < (rct.x-2) + rct.width))
				{
					// GUI y runs downward while the mouse y runs upward. With rct (100,50,200,40)
					// and Screen.height 480, the hover band is 388 < y < 428 and 98 < x < 298.
					if (((Screen.height - rct.y-2 - rct.height) < Input.mousePosition.y) && (Input.mousePosition.y < (Screen.height - rct.y-2)))
					{
						StringUtil.DrawLabel(rct, scTxt, MainMenuSmOption.menuItemHover, MainMenuSmOption.menuItemBkg);
					}
					else
					{
						StringUtil.DrawLabel(rct, scTxt, MainMenuSmOption.menuItem, MainMenuSmOption.menuItemBkg);
					}
				}
				else
				{
					StringUtil.DrawLabel(rct, scTxt, MainMenuSmOption.menuItem, MainMenuSmOption.menuItemBkg);
				}
			}
			else
			{
				StringUtil.DrawLabel(rct, scTxt, MainMenuSmOption.menuItem, MainMenuSmOption.menuItemBkg);
			}



			// rct (100,50,200,40) yields a button at (120,30,200,80), which starts 20 pixels right
			// of the label and reaches half a height above and below it.
			if (canClick && GUI.Button(new Rect(rct.x+20, rct.y-(rct.height / 2), rct.width, rct.height * 2), string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.CLICKED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuSmOption.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuSmOption.menuItemSel);
			// Counting only on Repaint keeps several OnGUI events per frame from adding deltaTime
			// more than once.
			if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
			if (accumTime >= CLICK_DELAY)
			{
				status = eSTATUS.IDLE;
				// IDLE is restored first, so the callback can disable the option and the change
				// sticks.
				if (fnCb != null) { fnCb(); }
			}
			break;
		case eSTATUS.CLICKED_DISABLED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuSmOption.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuSmOption.menuItemSel);
			if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
			if (accumTime >= CLICK_DELAY)
			{
				status = eSTATUS.DISABLED;
				if (fnCbNotEnabled != null) { fnCbNotEnabled(); }
			}
			break;
		}
	}

	private enum eSTATUS
	{
		IDLE = 0,
		CLICKED = 1,
		DISABLED = 2,
		CLICKED_DISABLED = 3
	}
}

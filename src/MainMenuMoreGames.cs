/*
 * Draws one main-menu entry with Unity's immediate-mode GUI and runs a small click state machine
 * for it. Each Draw call renders the entry for its current state. A click switches the entry to
 * the selected style, and the matching callback runs only after that style has been shown for
 * CLICK_DELAY seconds of repaints. The five styles are static and shared by every instance. They
 * are fetched lazily from the static skin gs, which must be assigned before the first Draw. A
 * disabled entry can still report clicks through a second callback.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////////////////
//
//  MainMenuMoreGames
//
///////////////////////////////////////////////////////////////////////////////
public class MainMenuMoreGames
{
	/// <summary>
	/// Seconds the selected style stays visible before a callback fires; at 60 repaints per second
	/// this takes about 18 repaints.
	/// </summary>
	private const float CLICK_DELAY = 0.3f;

	/// <summary>
	/// Shared by all instances and filled once on the first Draw, so the HD or non-HD choice made
	/// then holds from that point on.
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
	private OnMenuItemClick fnCb;
	/// <summary>
	/// When null, a disabled entry draws no button and cannot be clicked.
	/// </summary>
	private OnMenuItemClick fnCbNotEnabled;

	public MainMenuMoreGames (StringConsts txt, Rect rct, OnMenuItemClick fn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = null;
	}

	public MainMenuMoreGames(StringConsts txt, Rect rct, OnMenuItemClick fn, OnMenuItemClick notEnabledFn)
	{
		status = eSTATUS.IDLE;
		scTxt = txt;
		this.rct = rct;
		this.fnCb = fn;
		this.fnCbNotEnabled = notEnabledFn;
	}

	/// <summary>
	/// True for IDLE and CLICKED. Setting it always overwrites the state, so setting it while a
	/// click is pending drops that click's callback.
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
	/// Replaces the stored callback before drawing, so a pending click fires whichever callback was
	/// passed last.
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

	/// <summary>
	/// Must be called from OnGUI. With canClick false the entry is still drawn and a pending click
	/// still completes, but no button is created.
	/// </summary>
	public void Draw(bool canClick)
	{
		// Only menuItem is tested, so all five styles are assumed to be set together.
		if (MainMenuMoreGames.menuItem == null)
		{
			if (!ConfigParams.ScreenIsHD())
			{
				MainMenuMoreGames.menuItem = gs.GetStyle("menuItem");
				MainMenuMoreGames.menuItemBkg = gs.GetStyle("menuItemBkg");
				MainMenuMoreGames.menuItemDis = gs.GetStyle("menuItemDis");
				MainMenuMoreGames.menuItemSel = gs.GetStyle("menuItemSel");
				MainMenuMoreGames.menuItemHover = gs.GetStyle("menuItemHover");
			}
			else
			{
				MainMenuMoreGames.menuItem = gs.GetStyle("menuItemSmHD");
				MainMenuMoreGames.menuItemBkg = gs.GetStyle("menuItemBkgSmHD");
				MainMenuMoreGames.menuItemDis = gs.GetStyle("menuItemDisSmHD");
				MainMenuMoreGames.menuItemSel = gs.GetStyle("menuItemSelSmHD");
				MainMenuMoreGames.menuItemHover = gs.GetStyle("menuItemHoverSmHD");
			}
		}

		switch(status)
		{
		case eSTATUS.DISABLED:
			GUI.Label(new Rect(rct.x-2, rct.y-2,rct.width,rct.height), Strings.Get(scTxt), MainMenuMoreGames.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItemDis);
			if (canClick && fnCbNotEnabled != null && GUI.Button(rct, string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED_DISABLED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.IDLE:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuMoreGames.menuItemBkg);
			if (Application.platform == RuntimePlatform.WindowsWebPlayer
			    || Application.platform == RuntimePlatform.WindowsEditor
			    || Application.platform == RuntimePlatform.OSXWebPlayer
			    || Application.platform == RuntimePlatform.OSXEditor
			    || Application.platform == RuntimePlatform.OSXPlayer
			    || Application.platform == RuntimePlatform.WindowsPlayer)
			{
				// Input.mousePosition has its origin at bottom-left, so y is flipped against
				// Screen.height. With rct (100,50,200,40) on a 480-pixel screen, hover needs 98 <
				// x < 298 and 388 < y < 428.
				if ( (rct.x-2 < Input.mousePosition.x) && (Input.mousePosition.x < (rct.x-2) + rct.width))
				{
					if (((Screen.height - rct.y-2 - rct.height) < Input.mousePosition.y) && (Input.mousePosition.y < (Screen.height - rct.y-2)))
					{
						GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItemHover);
					}
					else
					{
						GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItem);
					}
				}
				else
				{
					GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItem);
				}
			}
			else
			{
				GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItem);
			}

			// The hit area is larger than the label: rct (100,50,200,40) gives a button at
			// (90,30,200,80), which is 10 pixels further left and extends half a height above and
			// below.
			if (canClick && GUI.Button(new Rect(rct.x-10, rct.y-(rct.height / 2), rct.width, rct.height * 2), string.Empty, gs.GetStyle("InvisibleButton")))
			{
				status = eSTATUS.CLICKED;
				accumTime = 0f;
				SoundManager.PlaySound(SFX.CLICK);
			}
			break;
		case eSTATUS.CLICKED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuMoreGames.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItemSel);
			// OnGUI runs for several events per frame, so time is counted only on Repaint to add
			// each frame's deltaTime once.
			if (Event.current.type == EventType.Repaint) accumTime += Time.deltaTime;
			if (accumTime >= CLICK_DELAY)
			{
				// The state is reset before the callback runs, so a callback that sets Enabled
				// keeps its change.
				status = eSTATUS.IDLE;
				if (fnCb != null) { fnCb(); }
			}
			break;
		case eSTATUS.CLICKED_DISABLED:
			GUI.Label(new Rect(rct.x-2, rct.y-2, rct.width, rct.height), Strings.Get(scTxt), MainMenuMoreGames.menuItemBkg);
			GUI.Label(rct, Strings.Get(scTxt), MainMenuMoreGames.menuItemSel);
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

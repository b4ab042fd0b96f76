/*
 * Shows a modal objective panel with immediate-mode GUI. The panel slides down from above the
 * screen to its vertical centre, waits for a click, then slides back up and calls a close
 * callback. Show stores the message, the picture choice and the callback, resets the timer and
 * enables the component. OnGUI then runs a three-state machine (opening, opened, closing) that
 * drives the panel's Y position. The static IsOpened flag is true from Show until the closing
 * slide ends, so other code can read whether a box is up.
 */
using UnityEngine;

public class MsgBoxObjective : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares it; Show sets it, and it is cleared only when the closing
	/// slide completes.
	/// </summary>
	public static bool IsOpened = false;
	
	public enum EObjectives
	{
		OBJ1,
		OBJ2,
		OBJ3,
		OBJ4,
		OBJ_UNDO
	}
	
	private const int PANEL_REAL_WIDTH = 393;
	private const int PANEL_REAL_HEIGHT = 196;
	private const int OBJ_X = 12;
	private const int OBJ_Y = 24;
	private const int BUTTON_WIDTH = 163;
	private const int BUTTON_HEIGHT = 44;
	
	public Texture texShadowBox;
	public Texture Panel;
	public Texture Obj1;
	public Texture Obj2;
	public Texture Obj3;
	public Texture Obj4;
	public Texture ObjUndo;
	public GUISkin gs;
	public Rect rect;
	private EObjectives showingObjNum;
	private OnMsgBoxObjectiveEvent _onClose;
	private StringConsts msg;
	/// <summary>
	/// Duration in seconds of each slide, used as the divisor of the Lerp fraction.
	/// </summary>
	private float openTime = 1;
	
	private float _accumTime;
	
	enum State
	{
		OPENING,
		OPENED,
		CLOSING
	}
	
	private State _state;
	
	private float msgY;
	
	void Start ()
	{
		_accumTime = 0;
	}
	
	void OnGUI()
	{
		if (_state == State.OPENING)
		{
			// Time advances only on Repaint events, because OnGUI runs several times per frame
			// (layout, input, repaint) and adding deltaTime on each pass would speed up the slide.
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			// Example: on a 768-pixel-high screen the panel moves from Y -196 to 384 - 98 = 286;
			// halfway through (0.5 s) it is at -196 + 0.5 * 482 = 45.
			msgY = Mathf.Lerp(-PANEL_REAL_HEIGHT, (Screen.height >> 1) - (PANEL_REAL_HEIGHT >> 1),
				_accumTime/openTime);			
			// Once the time reaches openTime, Lerp clamps the fraction to 1, and msgY keeps that
			// centred value while OPENED because that state never changes it.
			if (_accumTime >= openTime)
			{
				_accumTime = 0;
				_state = State.OPENED;
			}
		}
		else if (_state == State.CLOSING)
		{
			if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
			msgY = Mathf.Lerp((Screen.height >> 1) - (PANEL_REAL_HEIGHT >> 1), -PANEL_REAL_HEIGHT,
				_accumTime/openTime);			
			// When the slide ends the component disables itself so OnGUI stops; _state stays
			// CLOSING until Show resets it.
			if (_accumTime >= openTime)
			{
				IsOpened = false;
				this.enabled = false;
				if (_onClose != null)
					_onClose();
			}
		}
		
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
		
		float panelX = (Screen.width >> 1) - PANEL_REAL_HEIGHT;
		GUI.DrawTexture(new Rect(panelX, msgY, Panel.width, Panel.height), Panel, ScaleMode.StretchToFill);
		
		StringUtil.DrawLabel(new Rect(panelX, msgY, PANEL_REAL_WIDTH, 32), StringConsts.OBJ_TITLE,
			gs.GetStyle("ObjectiveTitle"), gs.GetStyle("ObjectiveTitleBkg"));
		
		// Inside this group, coordinates are relative to panelX, so the picture and the message
		// label below are placed from the panel's left edge.
		GUI.BeginGroup(new Rect(panelX, 0, PANEL_REAL_WIDTH, Screen.height));
		
		switch (showingObjNum)
		{
		case EObjectives.OBJ1:
			GUI.DrawTexture(new Rect(OBJ_X, msgY + OBJ_Y, Obj1.width, Obj1.height), Obj1, ScaleMode.StretchToFill);
			break;
		case EObjectives.OBJ2:
			GUI.DrawTexture(new Rect(OBJ_X, msgY + OBJ_Y, Obj2.width, Obj2.height), Obj2, ScaleMode.StretchToFill);
			break;
		case EObjectives.OBJ3:
			GUI.DrawTexture(new Rect(OBJ_X, msgY + OBJ_Y, Obj3.width, Obj3.height), Obj3, ScaleMode.StretchToFill);
			break;
		case EObjectives.OBJ4:
			GUI.DrawTexture(new Rect(OBJ_X, msgY + OBJ_Y, Obj4.width, Obj4.height), Obj4, ScaleMode.StretchToFill);
			break;
		case EObjectives.OBJ_UNDO:
			GUI.DrawTexture(new Rect(OBJ_X, msgY + OBJ_Y, ObjUndo.width, ObjUndo.height), ObjUndo, ScaleMode.StretchToFill);
			break;
		}
				
		StringUtil.DrawLabel(new Rect(140, msgY+70, 240, 90), msg,
			gs.GetStyle("ObjectiveLabel"), gs.GetStyle("ObjectiveLabelBkg"));
		
		GUI.EndGroup();
		
		float buttonX = (Screen.width >> 1) - (BUTTON_WIDTH >> 1);
		float buttonY = msgY + PANEL_REAL_HEIGHT - BUTTON_HEIGHT - 10;
		// Two buttons close the box: the visible OK strip near the bottom and an invisible one
		// covering the panel area above it, so a click anywhere on the panel starts closing;
		// clicks during the opening slide count too.
		if (GUI.Button(new Rect((Screen.width >> 1) - (Panel.width>>1) + Panel.width*0.02f, buttonY, Panel.width - Panel.width*0.04f,
			BUTTON_HEIGHT), string.Empty) ||
			GUI.Button(new Rect((Screen.width >> 1) - (Panel.width>>1) + Panel.width*0.02f, msgY, Panel.width - Panel.width*0.04f,
			Panel.height - BUTTON_HEIGHT - 10), string.Empty, gs.GetStyle("InvisibleButton")))
		{
			SoundManager.PlaySound(SoundEnum.MENU_OK);
			_accumTime = 0;
			_state = State.CLOSING;
		}
		
		StringUtil.DrawLabel(new Rect(buttonX, buttonY+4, BUTTON_WIDTH,
			BUTTON_HEIGHT), StringConsts.MENU_OK,
				gs.GetStyle("msgBoxOkButton"), null);
	}
	
	/// <summary>
	/// Calling this while a box is already showing overwrites the message and callback and restarts
	/// the opening slide from above the screen.
	/// </summary>
	public void Show(EObjectives obj, StringConsts msg, OnMsgBoxObjectiveEvent onClose)
	{
		IsOpened = true;
		_onClose = onClose;
		this.msg = msg;
		showingObjNum = obj;
		_state = State.OPENING;
		_accumTime = 0;
		this.enabled = true;
	}
}

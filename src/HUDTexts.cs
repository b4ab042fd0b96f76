/*
 * Runs an in-game dialogue box drawn from OnGUI. The static StartDialogue methods load a string
 * table through Dialog, and Open slides the box up. A state field then chooses what each OnGUI
 * pass draws, and timers advance only on Repaint events so the several OnGUI calls per frame count
 * time once. After the opening animation, onOpen starts typing the current line. The line then
 * waits for a click or a timeout, and gotoNextLine advances, pauses for an objective line, or
 * closes. Pause, Resume and ResumeOn hide the box and bring it back, and GetResumeInfo reports the
 * file and line for later resumption.
 */
using UnityEngine;
using System.Collections;

public class HUDTexts : MonoBehaviour {
	/// <summary>
	/// OnGUI compares Dialog.GetWho against these speaker names to choose the portrait; a speaker
	/// matching none of them gets no portrait.
	/// </summary>
	private const string BRAINCHILD = "BRAINCHILD";
	private const string DUDE = "MENTALDUDE";
	private const string GIRL = "JUGGSWORTH";
	private const string ZIP = "ZIP";
	private const string ZAP = "ZAP";

	#region private variables

	private int texDlgHudWidth;
	private int texDlgHudHeight;
	private int texSkipWidth;
	private int texSkipHeight;

	private Texture texDlgHud;
	private Texture texDlgHalo;
	private Rect  rectDlgHalo = new Rect(0, 230, 128, 128);
	private Texture texCursor;

	private Texture zip, zap;

	private Texture[] bcExps;
	private Texture[] dudeExps;
	private Texture[] girlExps;

	/// <summary>
	/// Each table maps the lowercased first two letters of a line's expression tag to an index into
	/// the matching texture array.
	/// </summary>
	private Hashtable bcExpTable;
	private Hashtable dudeExpTable;
	private Hashtable girlExpTable;

	public GUIStyle butSkipStyle;

	public GUIStyle text;
	public GUIStyle textBack;
	public GUIStyle textRD;
	public GUIStyle textBackRD;
	
	public int dlgCount;
	public GUISkin gs;

	private HUDTextsDlg _onOpened;
	private HUDTextsDlg _onClosed;
	/// <summary>
	/// The opening sequence goes OPENING, OPENED_WAIT, STATIC, then OPENED. Closing goes CLOSING
	/// then CLOSED, pausing goes PAUSING then PAUSED, and resuming goes UNPAUSING then OPENED. No
	/// case draws CLOSED or PAUSED.
	/// </summary>
	private State _state = State.CLOSED;
	private TxtState _txtState;

	/// <summary>
	/// One timer shared by every state: slide progress, the OPENED_WAIT and STATIC holds, and
	/// typing progress in OPENED; transitions reset it to zero.
	/// </summary>
	private float _accumTime = 0f;
	private float openTime = 0.0f;
	private float closeTime = 0.0f;

	private int _curDlgLineNum;
	/// <summary>
	/// Seconds a fully typed line stays up before advancing by itself; gotoNextLine also compares
	/// against it to decide whether to play the advance sound.
	/// </summary>
	private float textTimeout = 6f;
	/// <summary>
	/// Seconds of typing per character: a 40-character line gets txtSpeed 40 * 0.1 = 4 seconds.
	/// </summary>
	public float txtSpeedK = 0.1f;
	
	Vector2 offset;
	Vector2 imgOffset;
	
	/// <summary>
	/// Time spent in WAITING on the current line, compared with textTimeout to auto-advance.
	/// </summary>
	private float typingAccumTime = 0;
	
	private float txtSpeed = 0;
	private float openedDlgYPos;
	
	
	/// <summary>
	/// Distances up from the screen bottom at which the next and skip buttons sit, set in Start.
	/// </summary>
	private float butNextPosY;
	private float butSkipPosY;

	private string filename;

	/// <summary>
	/// Drives the blinking cursor in drawCursor.
	/// </summary>
	private float cursorAccumTime = 0;
	#endregion

	private enum State
	{
		CLOSED,
		OPENED,
		OPENING,
		STATIC,
		CLOSING,
		OPENED_WAIT,
		PAUSING,
		UNPAUSING,
		PAUSED
	}
	
	private enum TxtState
	{
		TYPING,
		WAITING
	}

	private static HUDTexts _instance;
	/// <summary>
	/// The static methods all act on the instance stored here, so this component must have awoken
	/// before StartDialogue, Pause or Resume is called.
	/// </summary>
	void Awake ()
	{
		_instance = this;
	}

  // Use this for initialization
	void Start () {
		// Picks the texture folder: Android for the Android screen checks, RD for screens wider
		// than 800 pixels, otherwise LD.
		string prefix = "LD";
		if( ConfigParams.ScreenIsAndroidRD()|| ConfigParams.ScreenIsAndroidTablet())
			prefix = "Android";
		else if(Screen.width > 800)
			prefix = "RD";

		zip = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/zip",prefix), typeof(Texture2D));
		zap = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/zap",prefix), typeof(Texture2D));

		bcExps = new Texture[5];
		bcExps[0] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Doktorr_Cheerful",prefix), typeof(Texture2D));
		bcExps[1] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Doktorr_Angry",prefix), typeof(Texture2D));
		bcExps[2] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Doktorr_Frightened",prefix), typeof(Texture2D));
		bcExps[3] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Doktorr_Irritated",prefix), typeof(Texture2D));
		bcExps[4] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Doktorr_Pleased",prefix), typeof(Texture2D));

		dudeExps = new Texture[5];
		dudeExps[0] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Dude_Neutral",prefix), typeof(Texture2D));
		dudeExps[1] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Dude_Dull",prefix), typeof(Texture2D));
		dudeExps[2] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Dude_Drool",prefix), typeof(Texture2D));
		dudeExps[3] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Dude_Puppy",prefix), typeof(Texture2D));
		dudeExps[4] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Dude_Tweek",prefix), typeof(Texture2D));

		girlExps = new Texture[6];
		girlExps[0] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Neutral",prefix), typeof(Texture2D));
		girlExps[1] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Angry",prefix), typeof(Texture2D));
		girlExps[2] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Pissed",prefix), typeof(Texture2D));
		girlExps[3] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Sarcastic",prefix), typeof(Texture2D));
		girlExps[4] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Smirk",prefix), typeof(Texture2D));
		girlExps[5] = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Expressions/Juggs_Surprised",prefix), typeof(Texture2D));

		// A tag missing from these tables falls back to index 0 in the Get*Expression methods.
		bcExpTable = new Hashtable();
		bcExpTable.Add("ch", 0);
		bcExpTable.Add("an", 1);
		bcExpTable.Add("fr", 2);
		bcExpTable.Add("ir", 3);
		bcExpTable.Add("pl", 4);

		dudeExpTable = new Hashtable();
		dudeExpTable.Add("ne", 0);
		dudeExpTable.Add("du", 1);
		dudeExpTable.Add("dr", 2);
		dudeExpTable.Add("pu", 3);
		dudeExpTable.Add("tw", 4);

		girlExpTable = new Hashtable();
		girlExpTable.Add("ne", 0);
		girlExpTable.Add("an", 1);
		girlExpTable.Add("pi", 2);
		girlExpTable.Add("sa", 3);
		girlExpTable.Add("sm", 4);
		girlExpTable.Add("su", 5);

		texDlgHud = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/DialogueBox",prefix), typeof(Texture2D));
		texDlgHalo = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/MonitorOverlay", prefix), typeof(Texture2D));
		texCursor = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/cursor",prefix), typeof(Texture2D));		

		butSkipStyle.normal.background = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Skip-normal", prefix), typeof(Texture2D));
		butSkipStyle.active.background = (Texture2D)Resources.Load(string.Format("InGameGUI/{0}/Dialogue/Skip-active", prefix), typeof(Texture2D));

		// Box and skip sizes are cached here, so all later layout follows the loaded textures.
		texDlgHudWidth = texDlgHud.width;
		texDlgHudHeight = texDlgHud.height;
		texSkipWidth = butSkipStyle.normal.background.width;
		texSkipHeight = butSkipStyle.normal.background.height;
		butNextPosY = texDlgHud.height;
		// Centers the skip button vertically in the box. For example, with a 200-pixel box and an
		// 80-pixel button, 80 + 60 = 140. Drawn at Screen.height - 140, the button's top sits 60
		// pixels below the box top.
		butSkipPosY = butSkipStyle.normal.background.height + ((texDlgHud.height - butSkipStyle.normal.background.height) >> 1);		
		
		// Text starts a quarter of the way across the box, leaving room for the portrait. An
		// 800-pixel box gives x = 200, while the portrait sits 16 pixels in.
		offset = new Vector2(texDlgHudWidth * 0.25f, texDlgHudHeight * 0.03f);
		imgOffset = new Vector2(texDlgHudWidth * 0.02f, texDlgHudHeight * 0.04f);
	}

	#region BAD CODE
	/// <summary>
	/// Lowercases the first two letters of the current line's expression tag and looks them up. For
	/// example, "Angry" gives "an" and index 1. An empty or unknown tag gives the first texture.
	/// </summary>
	private Texture GetBCExpression()
	{
		string exp = Dialog.GetExpression(_curDlgLineNum);
		if (exp != string.Empty)
		{
			string res = exp.Substring(0, 2).ToLower();
			if (bcExpTable.ContainsKey(res))
				return bcExps[(int)bcExpTable[res]];
			else
				return bcExps[0];
		}
		else
			return bcExps[0];
	}
	/// <summary>
	/// Same lookup against the dude table and textures.
	/// </summary>
	private Texture GetDudeExpression()
	{
		string exp = Dialog.GetExpression(_curDlgLineNum);
		if (exp != string.Empty)
		{
			string res = exp.Substring(0, 2).ToLower();
			if (dudeExpTable.ContainsKey(res))
				return dudeExps[(int)dudeExpTable[res]];
			else
				return dudeExps[0];
		}
		else
			return dudeExps[0];
	}
	/// <summary>
	/// Same lookup against the girl table and textures.
	/// </summary>
	private Texture GetGirlExpression()
	{
		string exp = Dialog.GetExpression(_curDlgLineNum);
		if (exp != string.Empty)
		{
			string res = exp.Substring(0, 2).ToLower();
			if (girlExpTable.ContainsKey(res))
				return girlExps[(int)girlExpTable[res]];
			else
				return girlExps[0];
		}
		else
			return girlExps[0];
	}
	/// <summary>
	/// Unity can call this several times per frame, for layout, input and repaint. That is why
	/// every timer only accumulates when the event is Repaint.
	/// </summary>
	void OnGUI ()
	{
		// Only the Korean text path receives this scale.
		float scale = 1f;
		if (Screen.width < 840)
			scale = 0.8f;
		// dimensions correlation with semi-HD
		float groupX = 0;
		// On HD screens, centers the box plus skip button horizontally. For example, a 1280-pixel
		// screen with a 900-pixel box and a 100-pixel button gives 640 - 500 = 140.
		if(ConfigParams.ScreenIsHD())
		{
			int boxAndSkipWidth = texDlgHud.width+butSkipStyle.normal.background.width;
			groupX = (Screen.width>>1)-(boxAndSkipWidth>>1); 
		}
		
		// Y at which the box rests fully on screen; sliding lerps between this and Screen.height +
		// box height, which is just off the bottom.
		openedDlgYPos = Screen.height - 
							   texDlgHudHeight; // texture height

		// The group is one box height taller than the screen so the box stays inside it while
		// sliding below the bottom edge.
		GUI.BeginGroup(new Rect(groupX, 0, Screen.width, Screen.height + texDlgHudHeight));
		switch (_state)
		{
		case State.OPENED:
				float yPos = openedDlgYPos;
				drawDialogBkg(yPos);
				
				// Portraits are bottom-aligned imgOffset above the screen bottom, and every
				// expression is drawn at the size of index 0.
				string who = Dialog.GetWho(_curDlgLineNum);
				if (who == BRAINCHILD)
					GUI.DrawTexture(new Rect(imgOffset.x, Screen.height - bcExps[0].height - imgOffset.y,
					                         bcExps[0].width, bcExps[0].height), GetBCExpression());
				else if (who == DUDE)
					GUI.DrawTexture(new Rect(imgOffset.x, Screen.height - dudeExps[0].height - imgOffset.y,
					                         dudeExps[0].width, dudeExps[0].height), GetDudeExpression());
				else if (who == GIRL)
					GUI.DrawTexture(new Rect(imgOffset.x, Screen.height- girlExps[0].height - imgOffset.y,
					                             girlExps[0].width, girlExps[0].height), GetGirlExpression());
				else if (who == ZIP)
					GUI.DrawTexture(new Rect(imgOffset.x, Screen.height- zip.height - imgOffset.y,
					                             zip.width, zip.height), zip);
				else if (who == ZAP)
					GUI.DrawTexture(new Rect(imgOffset.x, Screen.height- zap.height - imgOffset.y,
					                             zap.width, zap.height), zap);
				
				drawDialogFore(yPos);
				
				string content;
				if (_txtState == TxtState.TYPING)
				{
					// Typing: _accumTime / txtSpeed is the revealed fraction of the line.
					if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
					if (_accumTime < txtSpeed)
					{
						content = Dialog.GetTxt(_curDlgLineNum);
						// For a 40-character line with txtSpeed 4 and 2 seconds elapsed, Lerp
						// gives 20, so the first 20 characters show.
						int subIndex = (int)Mathf.Floor(Mathf.Lerp(0, content.Length, _accumTime/txtSpeed));
						content = content.Substring(0, subIndex);
					}
					else
					{
						content = Dialog.GetTxt(_curDlgLineNum);
					}
					if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
					{
						// The Korean path passes the line id to StringUtil.DrawDialogLabel rather
						// than the partly typed content.
						if (ConfigParams.language == "ko")
							StringUtil.DrawDialogLabel(
		                    	new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
		                            	 texDlgHudWidth - offset.x, texDlgHudHeight), Dialog.GetLineId(_curDlgLineNum), textRD, textBackRD, scale
								);
						else
						{
							// Each label is drawn twice: a back style offset by one pixel, then
							// the front style on top.
							GUI.Label(new Rect(offset.x + 1, Screen.height - texDlgHudHeight + offset.y + 1, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textBackRD);	
							GUI.Label(new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textRD);							
						}
					}
					else
					{
						if (ConfigParams.language == "ko")
							StringUtil.DrawDialogLabel(
		                    	new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
		                            	 texDlgHudWidth - offset.x, texDlgHudHeight), Dialog.GetLineId(_curDlgLineNum), text, textBackRD, scale
		                    );
						else
						{
							GUI.Label(new Rect(offset.x + 1, Screen.height - texDlgHudHeight + offset.y + 1, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textBack);	
							GUI.Label(new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, text);							
						}
					}
						
					// The next button covers the whole box. In Korean a click advances at once
					// with float.MaxValue, which skips gotoNextLine's sound. Otherwise a click
					// completes the text and switches to WAITING.
					if (drawNextButton(Screen.height - butNextPosY))
					{
						if (ConfigParams.language == "ko")	
							gotoNextLine(float.MaxValue);
						else
						{
							SoundManager.PlaySound(18);
							typingAccumTime = 0;
							_txtState = TxtState.WAITING;
						}
					}
					else if (_accumTime > txtSpeed)
					{
						// Typing finished by itself; start the wait timer.
						typingAccumTime = 0;
						_txtState = TxtState.WAITING;
					}
				}
				else
				{
					// Waiting: the full line shows with a blinking cursor until a click or
					// textTimeout seconds pass.
					content = Dialog.GetTxt(_curDlgLineNum);
					if (ConfigParams.ScreenIsIPhone4() || ConfigParams.ScreenIsAndroidRD())
					{
						if (ConfigParams.language == "ko")
							StringUtil.DrawDialogLabel(
		                    	new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
		                            	 texDlgHudWidth - offset.x, texDlgHudHeight), Dialog.GetLineId(_curDlgLineNum), textRD, textBackRD, scale
		                    );
						else
						{
							GUI.Label(new Rect(offset.x + 1, Screen.height - texDlgHudHeight + offset.y + 1, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textBackRD);	
							GUI.Label(new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textRD);							
						}
					}
					else
					{
						if (ConfigParams.language == "ko")
							StringUtil.DrawDialogLabel(
		                    	new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
		                            	 texDlgHudWidth - offset.x, texDlgHudHeight), Dialog.GetLineId(_curDlgLineNum), text, textBackRD, scale
		                    );
						else
						{
							GUI.Label(new Rect(offset.x + 1, Screen.height - texDlgHudHeight + offset.y + 1, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, textBack);	
							GUI.Label(new Rect(offset.x, Screen.height - texDlgHudHeight + offset.y, 
							          texDlgHudWidth - offset.x, texDlgHudHeight), content, text);							
						}
					}	
					
					// test cursor
					drawCursor((int)(texDlgHudWidth - (texCursor.width) - 0.02f * texDlgHudWidth));
					
					if (Event.current.type == EventType.Repaint) typingAccumTime += Time.deltaTime;
					// A click passes a time below textTimeout, so gotoNextLine plays its sound; an
					// automatic advance passes a larger value and stays silent.
					if(drawNextButton(Screen.height - butNextPosY) || (typingAccumTime > textTimeout))
						gotoNextLine(typingAccumTime);
				}
				// Skip closes the whole dialogue and activates the next objective through Close.
				if(drawSkipButton(Screen.height - butSkipPosY))
				{
					SoundManager.PlaySound(18);
				 	Close(new HUDTextsDlg(onClose));
				}
				break;
		// Holds the box still for 0.25 seconds, then calls the Open callback, which sets up
		// typing, and switches to OPENED.
		case State.STATIC:
				yPos = openedDlgYPos;
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawSkipButton(yPos - butSkipPosY + texDlgHudHeight);
				
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				if (_accumTime > 0.25f)
				{
					_onOpened();
					_state = State.OPENED;
				}
				break;
		// Slides the box up from just below the screen over openTime. In this state the button
		// results are ignored.
		case State.OPENING:
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				yPos = Mathf.Lerp(Screen.height + texDlgHud.height, openedDlgYPos, _accumTime/openTime);
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawNextButton(yPos - butNextPosY + texDlgHudHeight);
				if (_accumTime >= openTime)
				{
					_accumTime = 0;
					_state = State.OPENED_WAIT;
				}
				drawSkipButton(yPos - butSkipPosY + texDlgHudHeight);
				break;
		// Same slide as OPENING but ends directly in OPENED, since Resume or ResumeOn has already
		// prepared typing.
		case State.UNPAUSING:
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				yPos = Mathf.Lerp(Screen.height + texDlgHud.height, openedDlgYPos, _accumTime/openTime);
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawNextButton(yPos - butNextPosY + texDlgHudHeight);
				drawSkipButton(yPos - butSkipPosY + texDlgHudHeight);
				if (_accumTime >= openTime)
				{
					_accumTime = 0;
					_state = State.OPENED;
				}
				break;
		// Stationary for another openTime before STATIC; only skip reacts here.
		case State.OPENED_WAIT:
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				yPos = openedDlgYPos;
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawNextButton(Screen.height - butNextPosY );
				if(drawSkipButton(Screen.height - butSkipPosY))
				{
					SoundManager.PlaySound(18);
				  	Close(new HUDTextsDlg(onClose));
				}
				
				if (_accumTime >= openTime)
				{
					_accumTime = 0;
					_state = State.STATIC;
				}
				break;
		// Slides the box down over closeTime, then calls the Close callback and stops drawing.
		case State.CLOSING:
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				yPos = Mathf.Lerp(openedDlgYPos, Screen.height + texDlgHud.height, _accumTime/closeTime);
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawNextButton(yPos - butNextPosY + texDlgHudHeight);
				drawSkipButton(yPos - butSkipPosY + texDlgHudHeight);
				if (_accumTime >= closeTime)
				{
					_onClosed();	
					_state = State.CLOSED;
				}
				break;
		// Slides out like CLOSING but calls no callback; PAUSED keeps the line number so Resume
		// can continue.
		case State.PAUSING:
				if (Event.current.type == EventType.Repaint) _accumTime += Time.deltaTime;
				yPos = Mathf.Lerp(openedDlgYPos, Screen.height + texDlgHud.height, _accumTime/closeTime);
				drawDialogBkg(yPos);
				drawDialogFore(yPos);
				drawNextButton(yPos - butNextPosY + texDlgHudHeight);
				drawSkipButton(yPos - butSkipPosY + texDlgHudHeight);
				if (_accumTime >= closeTime)
				{
					_state = State.PAUSED;
				}
				break;
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// The argument is the wait time so far, used only to decide whether the advance sound plays.
	/// </summary>
	private void gotoNextLine(float typingAccumTime)
	{
		if(typingAccumTime < textTimeout)SoundManager.PlaySound(18);
		// Past the last line, the dialogue closes. An objective line pauses the box for one second
		// of sliding and activates that objective. Any other line restarts typing with its own
		// speed.
		_curDlgLineNum++;
		if (_curDlgLineNum < dlgCount)
		{
			if(Dialog.IsObjective(_curDlgLineNum))
			{
				string objName = Dialog.GetObjectiveNameAt(_curDlgLineNum);
				closeTime = 1.0f;
				_accumTime = 0.0f;
				_state = State.PAUSING;
				ObjectiveManager.ActivateObjective(objName);
			}
			else
			{
			_txtState = TxtState.TYPING;
			_accumTime = 0f;
			txtSpeed = Dialog.GetTxt(_curDlgLineNum).Length * txtSpeedK;
			}
		}
		else
			Close(new HUDTextsDlg(onClose));
	}

  /// <summary>
  /// Loads "Strings/&lt;level&gt;-&lt;language&gt;" for the current level. It opens the box only
  /// when dialogues are enabled and the load succeeds, and reports which happened.
  /// </summary>
  public static bool StartDialogue()
  {
    _instance.filename = Application.loadedLevelName;
    _instance._curDlgLineNum = 0;
    string src = string.Format("Strings/{0}-{1}", Application.loadedLevelName, ConfigParams.language);
  	if (ConfigParams.gameDialogues && Dialog.LoadFromResources(src))
    {
    	_instance.dlgCount = Dialog.GetStringTableLen();
      	_instance.Open(new HUDTextsDlg(_instance.onOpen));
	  return true;
    }
    else
    {
		Debug.Log(string.Format("Cannot open dialogues: {0}", src));
		return false;
	}
  }
  
  /// <summary>
  /// Same as the level-based overload for a named file, without a result.
  /// </summary>
  public static void StartDialogue(string dialogueFile)
  {
	_instance.filename = dialogueFile;
	_instance._curDlgLineNum = 0;
	string src = string.Format("Strings/{0}-{1}", dialogueFile, ConfigParams.language);
	if (ConfigParams.gameDialogues && Dialog.LoadFromResources(src))
	{
		_instance.dlgCount = Dialog.GetStringTableLen();
		_instance.Open(new HUDTextsDlg(_instance.onOpen));
	}
	else
		Debug.Log(string.Format("Cannot open dialogues: {0}", src));
  }
  
  /// <summary>
  /// The line is set after Open; onOpen runs later from STATIC and reads it, so typing starts at
  /// dlgNum.
  /// </summary>
  public static void StartDialogue(string dialogueFile, int dlgNum)
  {
	StartDialogue(dialogueFile);
	_instance._curDlgLineNum = dlgNum;
  }
  
	private void drawDialogBkg(float yPos)
	{
		GUI.DrawTexture(
			new Rect(0, yPos, texDlgHud.width, texDlgHud.height),
			texDlgHud, ScaleMode.StretchToFill
		);
	}

	private void drawDialogFore(float yPos)
	{
	}
	
	/// <summary>
	/// An invisible button the size of the box, so a click anywhere on the box counts.
	/// </summary>
	private bool drawNextButton(float yPos)
	{
		return GUI.Button(
			new Rect(0, yPos, texDlgHudWidth, texDlgHudHeight), "", gs.GetStyle("InvisibleButton")
		);
	}
	
	/// <summary>
	/// Placed just right of the box, at its own texture size.
	/// </summary>
	private bool drawSkipButton(float yPos)
	{
		return GUI.Button(
			new Rect(texDlgHudWidth, yPos, butSkipStyle.normal.background.width, butSkipStyle.normal.background.height), "", butSkipStyle
		);
	}
	
  /// <summary>
  /// Starts the opening sequence; onOpened runs once it reaches the end of STATIC.
  /// </summary>
  public void Open (HUDTextsDlg onOpened)
  {
    _onOpened = onOpened;
    _state = State.OPENING;
    _accumTime = 0;
    openTime = 1.0f;
  }

  /// <summary>
  /// Starts the slide-out and activates the objective Dialog names after the current line.
  /// </summary>
  public void Close (HUDTextsDlg onClosed)
  {
    _onClosed = onClosed;
    _state = State.CLOSING;
  	_accumTime = 0;
    closeTime = 1.0f;
	string objName = Dialog.GetNextObjectiveName(_curDlgLineNum);
	ObjectiveManager.ActivateObjective(objName);
  }

  /// <summary>
  /// Resets both timers and computes this line's typing duration from its length.
  /// </summary>
  private void onOpen ()
  {
    txtSpeed = Dialog.GetTxt(_curDlgLineNum).Length * txtSpeedK;
    _accumTime = 0f;
    typingAccumTime = 0;
    _txtState = TxtState.TYPING;
  }

  private void onClose ()
  {
  }
  
  /// <summary>
  /// STATIC, PAUSING, UNPAUSING, PAUSED and CLOSED all report false.
  /// </summary>
  public static bool IsOpened()
  {
	return (_instance._state == State.OPENED || _instance._state == State.OPENED_WAIT || 
			_instance._state == State.OPENING || _instance._state == State.CLOSING);
  }
  
  /// <summary>
  /// Begins sliding out without touching the line number.
  /// </summary>
  public static void Pause()
  {
	_instance.closeTime = 1.0f;
  	_instance._accumTime = 0;
    _instance._state = State.PAUSING;
  }
  
  /// <summary>
  /// Does nothing when no lines remain. Otherwise it restarts typing of the current line while
  /// sliding back in.
  /// </summary>
  public static void Resume()
  {
	if (_instance._curDlgLineNum < _instance.dlgCount)
	{
		_instance.openTime = 1.0f;
    	_instance._accumTime = 0;
    	_instance.typingAccumTime   = 0;
    	_instance._txtState = TxtState.TYPING;
    	_instance.txtSpeed = Dialog.GetTxt(_instance._curDlgLineNum).Length * _instance.txtSpeedK;
    	_instance._state = State.UNPAUSING;
	}
  }
  
  /// <summary>
  /// Sets the line directly, then restarts typing and slides in, with no check against dlgCount.
  /// </summary>
  public static void ResumeOn(int lineNum)
  {
	_instance._curDlgLineNum = lineNum;
  	_instance.openTime = 1.0f;
	_instance._accumTime = 0;
	_instance.typingAccumTime   = 0;
	_instance._txtState = TxtState.TYPING;
	_instance.txtSpeed = Dialog.GetTxt(_instance._curDlgLineNum).Length * _instance.txtSpeedK;
	_instance._state = State.UNPAUSING;
  }
  
  /// <summary>
  /// The file name and line recorded here pair with StartDialogue(file, line) or ResumeOn to
  /// continue a dialogue.
  /// </summary>
  public static void GetResumeInfo(out string filename, out int curDlgNum)
  {
  	filename = _instance.filename;
	curDlgNum = _instance._curDlgLineNum;
  }
  
  
  /// <summary>
  /// Visible for the first 0.4 seconds, hidden until 0.8, then the timer resets, giving a blink of
  /// about 0.8 seconds.
  /// </summary>
  private void drawCursor(int x)
  {
	if (Event.current.type == EventType.Repaint) cursorAccumTime += Time.deltaTime;
	if(cursorAccumTime < 0.4f)
		GUI.DrawTexture(new Rect(x, Screen.height - texCursor.height - 8, 
			texCursor.width, texCursor.height), texCursor);
	else if(cursorAccumTime > 0.8)
		cursorAccumTime = 0.0f;
	  
  }
	
	
	#endregion
}

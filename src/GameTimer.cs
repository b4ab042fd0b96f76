/*
 * Counts a room's score down from its start value and draws it as a sliding HUD bar with medal
 * markers. Awake stores the single instance behind the static methods, Start loads the room's
 * LevelScoreInfo by scene name, and StartTimer then begins counting. Update subtracts elapsed time
 * only while started and no overlay is open. Draw uses Event.current and GUI calls, so it must run
 * during GUI event handling; it slides the bar in, or out after Hide, then draws the number and
 * bar.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
	public Texture texTimeBar;
	public Texture texTimeBarDisabled;
		
	public Texture texTimeBarContent;
	public Texture texTimeBarContent2;
	public Texture texTimeBarContent3;
	public Texture texTimeBarContentStopped;
	
	private const int TIMEBAR_CONT_MIN_X = 14;
	private const int TIMEBAR_CONT_MAX_X = 225;
	private const int TIMEBAR_CONT_MIN_Y = 30;
	
	public Texture[] texMedalsMarks;
	
	/// <summary>
	/// Set in Awake; every static method goes through it, so they need a GameTimer in the scene.
	/// </summary>
	private static GameTimer instance;
		
	private float curValue = 0;
	
	private bool started = false;
	
	private int startValue	= 0;
	
	private LevelScoreInfo lsi;

	private float debugTimer = 0;
	
	/// <summary>
	/// Vertical position of the bar, starting at -80 and sliding to 5.
	/// </summary>
	private float yPos = 0f;
		
	private bool showingBar = true;
	private bool hidingBar = false;
	
	private void Awake()
	{
		instance = this;
		started = false;
		yPos = -80f;
		hidingBar = false;
	}
	
	private void Start()
	{
		lsi = LevelScoreInfoDic.GetLevelScoreInfo(Application.loadedLevelName);
		
		startValue = lsi.StartScore;
		curValue = lsi.StartScore;
		debugTimer = 0;
	}
	
	private void Update()
	{
		if (!started)
			return;		
		
		if (HUDManager.IsSettingsOpened())
			return;
		
		if (HUDTexts.IsOpened())
			return;
		
		if ( MsgBoxObjective.IsOpened )
			return;
		
		if (UndoManager.IsUndoing())
			return;
		
		if (FacebookAPI.IsShowingMsgBox())
			return;
		
		// Clamps at 0 so the score never goes negative.
		if (curValue - Time.deltaTime < 0)
			curValue = 0;
		else
			curValue -= Time.deltaTime;
		
		debugTimer += Time.deltaTime;
	}
	
	public static void Hide()
	{
		instance.hidingBar = true;
	}
	
	public static void Draw(GUISkin gs)
	{
		// Rooms with a start score of 0 show no timer; this also keeps drawBar from dividing by
		// zero.
		if (instance.lsi.StartScore == 0)
			return;
		
		if (instance.showingBar)
		{
			// Advancing only on Repaint moves the bar once per frame, at 20 units per second, so
			// sliding from -80 to 5 takes 4.25 s.
			if (Event.current.type == EventType.Repaint) instance.yPos += Time.deltaTime * 100 * .2f;
	      
			if (instance.yPos >= 5)
			{
				instance.yPos = 5;
				instance.showingBar = false;
			}
		}
		else if (instance.hidingBar)
		{
			if (Event.current.type == EventType.Repaint) instance.yPos -= Time.deltaTime * 100 * .2f;
	     
			if (instance.yPos < -80) 
			{
				instance.hidingBar = false;
			}	
		}
		
		
		int value = (int)instance.curValue;
		
		// Zero-pads to four digits when the start exceeds 999, else three, e.g. 7 shows as "007".
		string strScore = (instance.startValue > 999)? 
				string.Format("{0:0000}", value):
				string.Format("{0:000}", value);
		
		if (instance.started)		
		{
			// The second label sits 2 px right and down over the first; the green style marks a
			// running timer.
			GUI.Label(new Rect(90, instance.yPos,Screen.width,22), strScore, gs.GetStyle("HUDTimeBkg") );
			GUI.Label(new Rect(92, 2 + instance.yPos,Screen.width,22), strScore, gs.GetStyle("HUDTimeGreen" ) );
		}
		else
		{
			GUI.Label(new Rect(90, instance.yPos,Screen.width,22), strScore, gs.GetStyle("HUDTimeBkg") );
			GUI.Label(new Rect(92, 2 + instance.yPos,Screen.width,22), strScore, gs.GetStyle("HUDTime") );
		}
	
       
		
		instance.drawBar(((Screen.width >> 1) - (instance.texTimeBar.width >> 1)), instance.yPos+5, value, instance.started);
	}
	
	private void drawBar(float x, float y, int score, bool started)
	{
		int markersVertOffset = 5;
		int markersHoriOffset = 7;
		
		GUI.DrawTexture(new Rect(x, y, texTimeBar.width, texTimeBar.height), started? texTimeBar: texTimeBarDisabled);
		
		// Fill and medal thresholds share one scale: start 300, gold 200, silver 100 and score 150
		// give w 0.5, between silver 0.33 and gold 0.67, so the second texture is used and the
		// fill is 211 * 0.5 px wide.
		float w = Mathf.Clamp(((float)score)/instance.lsi.StartScore, 0, 1);
		
		float silver = Mathf.Clamp(((float)instance.lsi.SilverScore)/instance.lsi.StartScore, 0, 1);
		float gold = Mathf.Clamp(((float)instance.lsi.GoldScore)/instance.lsi.StartScore, 0, 1);

		Texture bar;
		if(w > gold)
		{
			bar = texTimeBarContent;
		}
		else if(w > silver)
		{
			bar = texTimeBarContent2;
		}
		else
		{
			bar = texTimeBarContent3;
		}
		
		
		GUI.DrawTexture(new Rect(x + TIMEBAR_CONT_MIN_X, y+TIMEBAR_CONT_MIN_Y, (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X) * w, texTimeBarContent.height), started? bar: texTimeBarContentStopped);
		
		GUI.DrawTexture(new Rect(x+markersHoriOffset, y+markersVertOffset, texMedalsMarks[0].width, texMedalsMarks[0].height), texMedalsMarks[0]);
		GUI.DrawTexture(new Rect(x+markersHoriOffset + (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X) * silver, y+markersVertOffset, texMedalsMarks[1].width, texMedalsMarks[1].height), texMedalsMarks[1]);
		GUI.DrawTexture(new Rect(x+markersHoriOffset + (TIMEBAR_CONT_MAX_X - TIMEBAR_CONT_MIN_X) * gold, y+markersVertOffset, texMedalsMarks[2].width, texMedalsMarks[2].height), texMedalsMarks[2]);
	}
	
	/// <summary>
	/// Needs lsi from Start; restarts the count from the full start score.
	/// </summary>
	public static void StartTimer()
	{
		instance.started = true;
		instance.startValue = instance.lsi.StartScore;
		instance.curValue = instance.lsi.StartScore;
	}
	
	public static void StopTimer()
	{
		instance.started = false;
	}
	
	public static int GetScore()
	{
		return (int)instance.curValue;
	}
	
	public static int GetStartScore()
	{
		return instance.lsi.StartScore;
	}
	
	public static int GetSilverScore()
	{
		return instance.lsi.SilverScore;
	}
	
	public static int GetGoldScore()
	{
		return instance.lsi.GoldScore;
	}
}

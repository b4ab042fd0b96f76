/*
 * Shows short speech texts that follow a world transform on screen, using a fixed pool of ten
 * static slots shared by all callers. ShowDialog claims the first free slot, splits the text on
 * '|' into a sequence of parts, and returns the slot index, or -1 when all ten are busy. Each
 * OnGUI pass runs every slot's timer: an optional initial delay, then each part for timeout
 * seconds with a one-second gap between parts. The slot is freed after the last part.
 */
using UnityEngine;

class DialogText {
	public string[] txt;
	public float timeout;
	public float accumTime;
	public Transform followThisTransform;
	public int currentTextIdx;
	public float initialDelay;
}

public class OnCharDialogManager : MonoBehaviour {
	public const char DIALOG_SEP = '|';
	public const float PAUSE_BETWEEN_DIALOGS = 1.0f;
	public const int MAX_DIALOG_COUNT = 10;
	public const float TEXT_WIDTH = 120.0f;
	public const float TEXT_HEIGHT = 36.0f;
	public const float TEXT_Y_OFFSET = 120.0f;
	
	private static DialogText[] _dialogEntry = new DialogText[MAX_DIALOG_COUNT]; 
	
	public GUIStyle dialogStyle; 
	public GUIStyle dialogStyleBck;
	
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI () {		

		for (int i = 0; i < _dialogEntry.Length; i++)
		{
			if (_dialogEntry[i] != null)
			{
				// Show this text
				if(_dialogEntry[i].initialDelay == 0.0f)
                {
					// Only the Repaint event advances time, because OnGUI runs several times per
					// frame.
					if (Event.current.type == EventType.Repaint) _dialogEntry[i].accumTime += Time.deltaTime;
					
					// If it's still time to show this text
					if (_dialogEntry[i].accumTime < _dialogEntry[i].timeout)
					{		
						if(_dialogEntry[i].accumTime >= 0.0f)
						{
						
							Vector3 screenPosition =  Camera.main.WorldToScreenPoint (_dialogEntry[i].followThisTransform.position);
								
							// GUI y runs downward, so the screen y is flipped. A point at (400,
							// 300) on a 600-high screen gives a 120-wide box at (340, 180).
							GUI.Box(new Rect(screenPosition.x - TEXT_WIDTH / 2.0f,
								Screen.height - screenPosition.y - TEXT_Y_OFFSET, 
								TEXT_WIDTH, 
								TEXT_HEIGHT),
		       						_dialogEntry[i].txt[_dialogEntry[i].currentTextIdx], dialogStyle);	                            
		
							GUI.Box(new Rect(screenPosition.x - TEXT_WIDTH / 2.0f,
								Screen.height - screenPosition.y - TEXT_Y_OFFSET - 1.0f, 
								TEXT_WIDTH, 
								TEXT_HEIGHT),
									_dialogEntry[i].txt[_dialogEntry[i].currentTextIdx], dialogStyleBck);
							
						}
					}
					else
					{
						// Jump to next text
						if (_dialogEntry[i].currentTextIdx + 1 < _dialogEntry[i].txt.Length)
						{
							_dialogEntry[i].currentTextIdx++;
			                // A negative clock makes the next part wait PAUSE_BETWEEN_DIALOGS
			                // seconds, since nothing is drawn until the clock climbs back to zero.
			                _dialogEntry[i].accumTime = -PAUSE_BETWEEN_DIALOGS;
						}
						else
						{
							// Time expired
							_dialogEntry[i] = null;
						}
					}
				}
				else
				{
					if (Event.current.type == EventType.Repaint) _dialogEntry[i].initialDelay -= Time.deltaTime;
					// Clamping to exactly zero lets the equality test above switch the slot to
					// display mode. Time left over from the last frame is dropped.
					if(_dialogEntry[i].initialDelay < 0.0f)
						_dialogEntry[i].initialDelay = 0.0f;
				}
			}
		}
	}
	
	public static int ShowDialog(string txt, float timeout, Transform attachToThis)
	{
		return ShowDialog(txt, timeout, attachToThis, 0.0f);
	}
	
	public static int ShowDialog(string txt, float timeout, Transform attachToThis, float initialDelay)
	{
		int newIdx = getDialogItemIndex();
		if(newIdx != -1)
		{
			_dialogEntry[newIdx].txt = txt.Split(DIALOG_SEP);
			_dialogEntry[newIdx].timeout = timeout;
			_dialogEntry[newIdx].accumTime = 0.0f;
			_dialogEntry[newIdx].followThisTransform = attachToThis;
			_dialogEntry[newIdx].currentTextIdx = 0;
			_dialogEntry[newIdx].initialDelay = initialDelay;
			
			return newIdx;
		}
		
		return -1;
	}
	
	private static int getDialogItemIndex()
	{
		for (int i = 0; i < _dialogEntry.Length; i++)
		{
			if (_dialogEntry[i] == null)
			{
				// Create a new dialog entry
				_dialogEntry[i] = new DialogText();

				return i;
			}
		}
		
		return -1; // No free space, discard this text
	}
	
}

/*
 * Keeps one tutorial objective current at a time and moves the dialogue on when the player does
 * what it asks. ActivateObjective, called by name, enables the matching objective object, disables
 * all others, begins it and hands it the completion callback. Game code then reports events
 * through the static methods. Each acts only if the current objective has the matching type: it
 * looks up the objective's go-to or exception label, ends and disables the objective, clears the
 * current slot, and resumes the HUD text at that label's line.
 */
using UnityEngine;

//controls which objective is active and passes control to it.
public class ObjectiveManager : MonoBehaviour {
	public GameObject[] Objectives;
	public GUISkin skin;
	
	private int[] objAt;
	
	/// <summary>
	/// Set by Awake and OnEnable. Every static method reads through it, so an instance must have
	/// woken in the scene first.
	/// </summary>
	private static ObjectiveManager _instance;
	
	private IObjective _curObjective;

	void Awake() {
        _instance = this;
		objAt = new int[Objectives.Length];
	}
	
	void OnEnable() {
        _instance = this;
	} 
	
	public static void ActivateObjective(string name)
	{
        // Starting the level objective also starts the game timer, which CrateEndItsMove stops.
        if ( name == "OBJ_COMPLETE_LEVEL") {
            GameTimer.StartTimer();
        }
        
        // Every entry needs an IObjective component. If several entries share the name, each one
        // is begun and the last becomes current.
        for (int i = 0; i < _instance.Objectives.Length; i++) {
            IObjective obj = _instance.Objectives[i].GetComponent(typeof(IObjective)) as IObjective;
			if ( obj.Name == name ) {
				_instance.Objectives[i].SetActiveRecursively(true);
				_instance._curObjective = obj;
				if ( _instance._curObjective != null ) {
					_instance._curObjective.OnBegin(_instance.skin);
	                // The callback is handed over only after OnBegin returns.
	                _instance._curObjective.SetObjCompleteCb (_instance.OnObjectiveComplete);
				}
			} else {
				_instance.Objectives[i].SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Needs a current objective; the slot is null between an event ending one objective and the
	/// next ActivateObjective.
	/// </summary>
	public static string GetCurObjectiveName()
	{
		return _instance._curObjective.Name;
	}
	
	public static bool ShouldFreezeCamera()
	{
		if ( _instance != null && _instance._curObjective != null ) {
			return _instance._curObjective.ShouldFreezeCamera();
		}
		
		return false;
	}
	
	public static bool ShouldFreezePlayer()
	{
		if ( _instance != null && _instance._curObjective != null ) {
			return _instance._curObjective.ShouldFreezePlayer();
		}
		
		return false;
	}
	
	public void OnObjectiveComplete()
	{
		// Used as the callback handed to objectives. The label is read before the slot is cleared,
		// because the name can't be read afterwards.
		string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
        
		if(_instance._curObjective != null) {
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
		}
        int lineNum = Dialog.GetLineNumAtLabel (goTo);
        // -1 means the label was not found in the dialogue; then no resume happens and only a log
        // line is written.
        if ( lineNum != - 1) {
            HUDTexts.ResumeOn(lineNum);
        } else {
            Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
        }
	}
	
	public static void CrateWasSelected()
	{
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.SELECT_CRATE) {
			string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
			
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
            
            int lineNum = Dialog.GetLineNumAtLabel (goTo);
            if ( lineNum != - 1) {
                HUDTexts.ResumeOn(lineNum);
            } else {
                Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
            }
		}
	}
	
	public static void CrateEndItsMove(Crate c)
	{
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.COMPLETE_LEVEL) {
            
            // Checked after every crate move while the level objective is current; nothing happens
            // until the last crate lands on a goal.
            if ( GoalManager.AreAllCratesOnGoals()) {
                
                GameTimer.StopTimer();
                GameTimer.Hide();
                
                string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
                
                // Only world 0, with dialogues enabled and a non-empty label, goes back to the
                // dialogue. Every other case leaves the current objective in place and opens the
                // exit door.
                if(goTo != string.Empty && NowPlaying.worldNum == 0 && ConfigParams.gameDialogues) {
                    _instance._curObjective.OnEnd();
                    _instance._curObjective.DisableGameObject();
                    _instance._curObjective = null;
                    
                    int lineNum = Dialog.GetLineNumAtLabel (goTo);
                    
                    if ( lineNum != - 1) {
                        HUDTexts.ResumeOn(lineNum);
                    } else {
                        Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
                    }      
                } else {
                    GameManager.OpenExitDoorAndGo();
                }
            }
		}
	}
	
	public static void CrateWasMoved(Crate c)
	{
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.MOVE_CRATE) {
			string goTo;
			// A jammed crate sends the dialogue to the objective's exception label instead of its
			// normal go-to label.
			if ( c.IsJammed() ) {
				goTo = Dialog.GetObjectiveExcept(_instance._curObjective.Name);
			} else {
				goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
			}
			
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
            
            int lineNum = Dialog.GetLineNumAtLabel (goTo);
            if ( lineNum != - 1) {
                HUDTexts.ResumeOn(lineNum);
            } else {
                Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
            }
		}
	}
	
	public static void CrateOnGoal()
	{
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.MOVE_CRATE_TO_DEST) {
			string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
			
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
            
            int lineNum = Dialog.GetLineNumAtLabel (goTo);
            if ( lineNum != - 1) {
                HUDTexts.ResumeOn(lineNum);
            } else {
                Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
            }
		}
	}
	
	public static void UndoPerformed()
	{
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.UNDO) {
			string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
			
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
            
            int lineNum = Dialog.GetLineNumAtLabel (goTo);
            if ( lineNum != - 1) {
                HUDTexts.ResumeOn(lineNum);
            } else {
                Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
            }
		}
	}
	
	public static void CrateIsJammed()
	{
        // Uses the same type check as CrateOnGoal but follows the exception label, so a
        // crate-to-destination objective can end either way.
        if ( _instance._curObjective != null && _instance._curObjective.GetObjType() == ObjectiveType.MOVE_CRATE_TO_DEST) {
			string goTo = Dialog.GetObjectiveExcept(_instance._curObjective.Name);
			
			
			_instance._curObjective.OnEnd();
			_instance._curObjective.DisableGameObject();
			_instance._curObjective = null;
            
            
            int lineNum = Dialog.GetLineNumAtLabel (goTo);
            if ( lineNum != - 1) {
                HUDTexts.ResumeOn(lineNum);
            } else {
                Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
            }
		}
	}
    
    /// <summary>
    /// Skips the wait for crates. With a go-to label it ends the current objective and resumes the
    /// dialogue there; with none it opens the exit door directly. With no current objective it
    /// does nothing.
    /// </summary>
    public static void FinishLevelForCheat()
    {
        if(_instance._curObjective == null) return;
        string goTo = Dialog.GetObjectiveGoTo(_instance._curObjective.Name);
        if(goTo != string.Empty) {
            if(_instance._curObjective != null) {
                _instance._curObjective.OnEnd();
                _instance._curObjective.DisableGameObject();
                _instance._curObjective = null;
                
                int lineNum = Dialog.GetLineNumAtLabel (goTo);
                if ( lineNum != - 1) {
                    HUDTexts.ResumeOn(lineNum);
                } else {
                    Debug.Log ("GotoLabel of current objective is not specified in the dialogue xml file");
                }
            }
        } else {
            GameManager.OpenExitDoorAndGo();
        }
    }
}

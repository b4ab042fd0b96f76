/*
 * A tutorial objective that shows the undo message and then waits. It never reports itself
 * finished. ObjectiveManager.UndoPerformed ends it, and resumes the dialogue at its go-to label,
 * when an undo happens while it is current.
 */
using UnityEngine;

public class ObjUndo : MonoBehaviour, IObjective
{
	public string objname = "OBJ_UNDO";
	
	private enum State
	{
		NONE,
		SHOWING_LBL,
		WAITING_PLAYER
	}
	private State curState;
	
	private MsgBoxObjective msgBoxObj;
	
	#region IObjective
	public string Name
	{
		get { return objname; }
	}
	
	public void OnBegin(GUISkin skin)
	{
		curState = State.SHOWING_LBL;
		msgBoxObj = transform.parent.GetComponent (typeof (MsgBoxObjective)) as MsgBoxObjective;
		// Expects a MsgBoxObjective on the parent object, fetched again on each begin.
		msgBoxObj.Show (MsgBoxObjective.EObjectives.OBJ_UNDO, StringConsts.OBJ_UNDO, OnMsgBoxClose);
	}
	
	public void OnEnd()
	{
		
	}
	
	public bool IsFinished()
	{
		return false;
	}
	
	public bool ShouldFreezePlayer()
	{
		return false;
	}
	
	public bool ShouldFreezeCamera()
	{
		return false;
	}
	
	public void SetObjCompleteCb(ObjectiveComplete oc)
	{
	}
	
	public void DisableGameObject()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public ObjectiveType GetObjType()
    {
        return ObjectiveType.UNDO;
    }
    
    #endregion
    
    #region IOnMsgBoxClose
	public void OnMsgBoxClose() 
	{	
		curState = State.WAITING_PLAYER;
	}	
	
	#endregion
}

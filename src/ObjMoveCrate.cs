/*
 * A tutorial objective that shows the move-crate message and puts the given crate into the
 * selected state for the player. Completion is not reported here because IsFinished is always
 * false. ObjectiveManager.CrateWasMoved ends it when a crate move happens while it is current.
 */
using UnityEngine;

public class ObjMoveCrate : MonoBehaviour, IObjective
{
	public string objname = "OBJ_TAP_ON_SELS";
	
	public GameObject crate;
	
	private bool selectCrate;
	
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
		selectCrate = true;
		curState = State.SHOWING_LBL;
		
		msgBoxObj = transform.parent.GetComponent (typeof (MsgBoxObjective)) as MsgBoxObjective;
		msgBoxObj.Show (MsgBoxObjective.EObjectives.OBJ3, StringConsts.OBJ_MOVE_CRATE_TO, OnMsgBoxClose);
	}
	
	public void OnEnd()
	{
	}
	
	void OnGUI()
	{	
	}
	
	void LateUpdate()
	{
		// Runs once, on the first LateUpdate after OnBegin: the crate is selected, input is
		// switched to crate selection, and then the flag is cleared.
		if ( selectCrate ) {			
			Crate c = crate.GetComponent (typeof (Crate)) as Crate;
			c.Select (true);
			InputStateManager.GetInstace().selectedCrate = c;
			InputStateManager.GetInstace().SetState (InputState2.SELECT_CRATE);
			selectCrate = false;
		}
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
        return ObjectiveType.MOVE_CRATE;
    }
    #endregion
	
	#region IOnMsgBoxClose
	public void OnMsgBoxClose() 
	{	
		curState = State.WAITING_PLAYER;
	}	
	
	#endregion
}

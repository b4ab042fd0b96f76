/*
 * A tutorial objective that asks the player to walk to this object's position. OnBegin finds the
 * player by tag and shows the first objective message. Once that box closes, Update starts
 * checking distance. When the player is close enough, Update marks the objective finished and
 * fires the completion callback that ObjectiveManager set.
 */
using UnityEngine;

public class ObjGoToPosition : MonoBehaviour, IObjective
{
	public string objname = "OBJ_GO_TO_POS";
	
	private enum State
	{
		NONE,
		SHOWING_LBL,
		WAITING_PLAYER
	}
	private State curState;
	
	private bool _objComplete;
    private ObjectiveComplete _onObjComplete;
    
    private Transform playerTransform;
    
    private MsgBoxObjective msgBoxObj;
	
	#region IObjective
	public string Name
	{
		get { return objname; }
	}
	
	public void OnBegin(GUISkin skin)
	{
		_objComplete = false;
		curState = State.SHOWING_LBL;
		// Needs an object tagged Player in the scene; without one go is null and the next line
		// throws.
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		playerTransform = go.transform;
		
		msgBoxObj = transform.parent.GetComponent (typeof (MsgBoxObjective)) as MsgBoxObjective;
		msgBoxObj.Show (MsgBoxObjective.EObjectives.OBJ1, StringConsts.OBJ_GOTO_POS, OnMsgBoxClose);	
	}
	
	public void OnEnd()
	{
	}
	
	void OnGUI()
	{	
	}
	
	void Update()
	{
		if ( curState == State.WAITING_PLAYER ) {				
			// Close means under 10 world units between the two positions. The callback is cleared
			// after one call so it fires once, while IsFinished stays true.
			if ( Vector3.Distance (playerTransform.position, transform.position) < 10) {
		    	_objComplete = true;
		      	if ( _onObjComplete != null) {
		      		_onObjComplete();
			  		_onObjComplete = null;
		      	}
		  	}
		}
	}
	
	public bool IsFinished()
	{
		return _objComplete;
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
		_onObjComplete = oc;
	}
	
	public void DisableGameObject()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public ObjectiveType GetObjType()
    {
        return ObjectiveType.MOVE_TO_POS;
    }
    #endregion
	
	#region IOnMsgBoxClose
	public void OnMsgBoxClose() 
	{	
		curState = State.WAITING_PLAYER;
	}	
	
	#endregion
}

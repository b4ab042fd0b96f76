/*
 * A tutorial objective for finishing the whole level that does nothing by itself. ObjectiveManager
 * starts the game timer when an objective named OBJ_COMPLETE_LEVEL is activated, and ends this one
 * in CrateEndItsMove once all crates are on goals.
 */
using UnityEngine;

public class ObjCompleteLevel : MonoBehaviour, IObjective
{
	public string objname = "OBJ_COMPLETE_LEVEL";
	
	private enum State
	{
		NONE,
		SHOWING_LBL,
		WAITING_PLAYER
	}
	private State curState;
	
	#region IObjective
	public string Name
	{
		get { return objname; }
	}
	
	public void OnBegin(GUISkin skin)
	{
		curState = State.SHOWING_LBL;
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
        return ObjectiveType.COMPLETE_LEVEL;
    }
    #endregion
}

/*
 * A tutorial objective that opens the exit door and sends the player out as soon as it begins. It
 * never reports itself finished and ignores the completion callback, so nothing further waits on
 * it.
 */
using UnityEngine;

public class ObjAutoExit : MonoBehaviour, IObjective
{
	public string objname = "OBJ_EXIT";
	
	#region IObjective
	public string Name
	{
		get { return objname; }
	}
	
	public void OnBegin(GUISkin skin)
	{
		GameManager.OpenExitDoorAndGo();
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
        return ObjectiveType.EXIT_ROOM;
    }
    #endregion
}

/*
 * A tutorial objective that makes the given crate appear and asks the player to tap it. It does
 * nothing when its message box closes. ObjectiveManager.CrateWasSelected ends it when a crate is
 * selected while it is current.
 */
using UnityEngine;

public class ObjSelectCrate : MonoBehaviour, IObjective
{
	public string objname = "OBJ_TAP_ON_CRATE";
	
	public GameObject crate;
    private float accumTime;
    private GUISkin gs;
	
	private MsgBoxObjective msgBoxObj;
	
	private enum State
	{
		NONE,
		SHOWING_LBL,
		WAITING_PLAYER
	}
	
	#region IObjective
	public string Name
	{
		get { return objname; }
	}
	
	public void OnBegin(GUISkin skin)
	{
		crate.SetActiveRecursively(true);
		GameObject go = GameObject.Find("PathMap");
		TileMap map = go.GetComponent (typeof (TileMap)) as TileMap;
		// Called after the crate is activated, so the path grid is refreshed with the crate now
		// present.
		map.UpdatePathGrid ();	
		accumTime = 0;
		gs = skin;	
		
		msgBoxObj = transform.parent.GetComponent (typeof (MsgBoxObjective)) as MsgBoxObjective;
		msgBoxObj.Show (MsgBoxObjective.EObjectives.OBJ2, StringConsts.OBJ_TAP_ON_CRATE, OnMsgBoxClose);	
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
        return ObjectiveType.SELECT_CRATE;
    }
    #endregion
	
	#region IOnMsgBoxClose
	public void OnMsgBoxClose() 
	{
	}	
	
	#endregion
}

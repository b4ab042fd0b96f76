/*
 * A tutorial objective that asks the player to push a crate onto a goal plate. OnBegin reveals one
 * of two plates and shows the message. It never finishes itself; ObjectiveManager ends it through
 * CrateOnGoal, or through CrateIsJammed with the exception label.
 */
using UnityEngine;

public class ObjMoveCrateToDest : MonoBehaviour, IObjective
{
	public string objname = "OBJ_MOVE_CRATE";
	
	public GameObject destPlate;
	public GameObject destPlate2;
	public GameObject crate;
	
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
		Crate c = crate.GetComponent (typeof (Crate)) as Crate;
		int destRow, destCol;
		GameObject go = GameObject.Find("PathMap");
		TileMap map = go.GetComponent(typeof(TileMap)) as TileMap;
	    // Turns the first plate's world position into a tile so it can be compared with the
	    // crate's row and column. Requires an object named PathMap carrying a TileMap.
	    map.GetRowColAtWorldPos(destPlate.transform.position, out destRow, out destCol);
		
		// If the crate is not already on the first plate, that plate is shown; if it is, the
		// second plate is shown instead.
		if ( c.row != destRow || c.col != destCol ) {
			destPlate.SetActiveRecursively (true);
		} else {
		    destPlate2.SetActiveRecursively (true);
        }
		
		curState = State.SHOWING_LBL;
		
		msgBoxObj = transform.parent.GetComponent (typeof (MsgBoxObjective)) as MsgBoxObjective;
		msgBoxObj.Show (MsgBoxObjective.EObjectives.OBJ4, StringConsts.OBJ_MOVE_CRATE_ON_FINAL, OnMsgBoxClose);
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
        return ObjectiveType.MOVE_CRATE_TO_DEST;
    }
    #endregion
	
	#region IOnMsgBoxClose
	public void OnMsgBoxClose() 
	{	
		curState = State.WAITING_PLAYER;
	}	
	
	#endregion
}

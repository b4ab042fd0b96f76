/*
 * Objective that, when begun, finds the scene object named EscapeAnim and tells its LevelWin
 * component to continue. It never reports itself finished, freezes neither player nor camera,
 * ignores the completion callback and reports its type as EXIT_ROOM.
 */
using UnityEngine;

public class LevelWinStage : MonoBehaviour, IObjective
{
	public string objname = "OBJ_STAGE_PASS";

    public string Name
    {
        get { return objname; }
    }

	public void OnBegin(GUISkin skin)
	{
       	// GameObject.Find returns only active objects, so EscapeAnim must be active in the scene
       	// when OnBegin runs.
       	GameObject panel = GameObject.Find("EscapeAnim");
		LevelWin lw = panel.GetComponent(typeof(LevelWin)) as LevelWin;
		
		lw.Continue();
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
}

/*
 * Contract for an objective: begun with a GUISkin, ended, asked whether it is finished or freezes
 * the player or camera, and given a completion callback.
 */
using UnityEngine;

public interface IObjective
{
	string	Name {
		get ;
	}

	void OnBegin(GUISkin skin);
	void OnEnd();
	bool IsFinished();
	bool ShouldFreezePlayer();
	bool ShouldFreezeCamera();
	void SetObjCompleteCb(ObjectiveComplete oc);
	void DisableGameObject();
	ObjectiveType GetObjType();
}

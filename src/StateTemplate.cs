using UnityEngine;

/// <summary>
/// Empty IState used as a starting point for new states.
/// </summary>
public class StateTemplate : IState {

	InputStateManager _sm;
		
	public StateTemplate (StateManager sm)
	{
		_sm = sm as InputStateManager;
	}
	
	public void Enter ()
	{ // Nothing to do
	}
	
	public void Leave ()
	{ // Nothing to do
	}
	
	public void OnGUI ()
	{ // Nothing to do
	}

	public void FixedUpdate ()
	{ // Nothing to do
	}
	
    public void Update ()
	{ // Nothing to do
	}

}

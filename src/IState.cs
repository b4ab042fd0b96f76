using UnityEngine;

/// <summary>
/// IState interface
/// </summary>
public interface IState
{
	/// <summary>
	/// This function is called when the object becomes enabled and active.
	/// This function is called when controller stack is poped
	/// </summary>
	void Enter();
	
	/// <summary>
	/// This function is called when the behaviour becomes disabled() or inactive.
	/// </summary>
	void Leave();
	
	/// <summary>
	/// OnGUI is called for rendering and handling GUI events.
	/// </summary>
	void OnGUI();

	/// <summary>
	/// Update is called at fixed interval 
	/// </summary>
	void FixedUpdate();
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update();
}

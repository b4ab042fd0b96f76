/*
 * Sets up a persistent manager object. On Start it renames its GameObject, stops the screen from
 * darkening, logs into the chosen backend with components taken from the same object, and
 * initialises billing. Update then drives SolnoLio once per frame.
 */
using UnityEngine;

[RequireComponent(typeof(SolnoLioStatusGUI))]
[RequireComponent(typeof(GameAchievements))]
public class SolnoLioInitializer : MonoBehaviour
{
	public SolnoLioBackend backendToUse;
	
	private void Start()
	{
		DontDestroyOnLoad(this);
		this.gameObject.name = "SolnoLioManager";
		
		iPhoneSettings.screenCanDarken = false;
		
		SolnoLio.Login
		(
			this.backendToUse,
			GetComponent<GameInfo>(),
			GetComponent<GameAchievements>(),
			GetComponent<GameLeaderboards>(),
			GetComponent<SolnoLioStatusGUI>()
		);
		
		//Init InApps Here!!
		SolnoLioInApp.Instance.Init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
	}
	
	void OnGUI() {
		
	}
	
	private void Update()
	{
		SolnoLio.Update();
	}
	
	/// <summary>
	/// Repeats the login done in Start, but does not initialise billing again.
	/// </summary>
	public void Initialize()
	{
		SolnoLio.Login
		(
			this.backendToUse,
			GetComponent<GameInfo>(),
			GetComponent<GameAchievements>(),
			GetComponent<GameLeaderboards>(),
			GetComponent<SolnoLioStatusGUI>()
		);
	}
}

using UnityEngine;

public class LoadMainMenu : MonoBehaviour {    
	public GUIStyle loadingStyle;	// Estilo del texto mostrado por pantalla

	/// <summary>
	/// Number of Update calls before the main menu loads; the loading text is drawn until then. A
	/// value of 0 or less means it never loads.
	/// </summary>
	public int updateCount = 1;		// Con el fin de mostrar un latiguillo para cargar los datos en memoria, pero que no molesten en
									// otras escenas se mostrará al empezar la escena y tras N veces del Update

	void OnGUI() {
		drawLoadingScreen();
	}

	void Update() {
		if (updateCount > 0) {
			updateCount--;
			if (updateCount == 0) {
				Application.LoadLevel(ConfigParams.SceneMainMenu);
			}	
		}
	}

	void drawLoadingScreen() {
		StringUtil.DrawLabel (new Rect (0, (Screen.height >> 1) - 20, Screen.width, Screen.height),
		                      StringConsts.MENU_LOADING, loadingStyle, null);
	}


		
}

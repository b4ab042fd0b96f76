/*
 * Draws a sliding car and a bar that follow the streaming progress of SceneMenuBuy, then loads
 * SceneLanguage once streaming is complete.
 */
using UnityEngine;

public class Preloader : MonoBehaviour {
	
    public Texture car;
    public Texture bar2;
	
	private float xPos;
	private float minXPos;
	private float maxXPos;
	private float progress;
	
    void Start()
    {
		minXPos = -car.width;
		maxXPos = Screen.width + car.width;
		
		xPos = minXPos;
		progress = 0.0f;
    }
    
	void OnGUI()
    {
        float yPos = Screen.height - car.height - 16;
        GUI.DrawTexture(new Rect(0, yPos + 16, xPos, 8), bar2);
        GUI.DrawTexture(new Rect(xPos, yPos, car.width, car.height), car);
    }
    
	void Update() {
		progress = Application.GetStreamProgressForLevel("SceneMenuBuy");
		// E.g. with a car 100 wide on an 800-wide screen, xPos runs from -100 to 900 and is 400 at
		// progress 0.5.
		xPos = Mathf.Lerp(minXPos, maxXPos, progress);
		if ( progress >= 1.0f ) {
			 Application.LoadLevel("SceneLanguage");
		}
	}
}

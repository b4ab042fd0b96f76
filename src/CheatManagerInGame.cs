/*
 * Finishes the current level on a secret input: eight quick taps on screen quarters in the order
 * 1,2,3,4,1,2,3,4, or the C key in the editor and desktop players. Quarters are numbered 1
 * top-left, 2 top-right, 3 bottom-left and 4 bottom-right, since mouse y counts up from the
 * bottom.
 */
using UnityEngine;

public class CheatManagerInGame : MonoBehaviour {
int[] MAGIC_NUM_VALUE = {1,2,3,4,1,2,3,4};
int[] magicNumber;
int magicNumIndex;
float accumTime;
bool firstPress = true;

	// Use this for initialization
	void Start () {
		magicNumber = new int[MAGIC_NUM_VALUE.Length];
		firstPress = true;
	}

	void OnGUI(){
	}

	void Update () {
		accumTime += Time.deltaTime;
		if(Input.GetMouseButtonUp(0)){
			if(Input.mousePosition.x < Screen.width>>1){
				if(Input.mousePosition.y < Screen.height>>1){
					pressed(3);
				}else{
					pressed(1);
				}
			}else{
				if(Input.mousePosition.y < Screen.height>>1){
					pressed(4);
				}else{
					pressed(2);
				}
			}
		}
		if(Application.isEditor ||
			Application.platform == RuntimePlatform.OSXWebPlayer ||	
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer ||
			Application.platform == RuntimePlatform.WindowsPlayer
		){
			if(Input.GetKeyDown(KeyCode.C))
			{
				ObjectiveManager.FinishLevelForCheat();
			}
		}
	}
	
	void pressed(int quarter){
		if(firstPress){
			firstPress 				= false;
			accumTime 				= 0;
			magicNumber[0] 			= quarter;
			magicNumIndex			= 1;	
		}else{
			// A gap of a second or more restarts the sequence with this tap as its first entry.
			if(accumTime < 1){
				validPress(quarter);
			}else{
				magicNumber[0] 		= quarter;
				magicNumIndex		= 1;
			}
			accumTime 				= 0;
		}
	}

	void validPress(int quarter){
		if(magicNumIndex < MAGIC_NUM_VALUE.Length){
			magicNumber[magicNumIndex] = quarter;
			magicNumIndex++;
			// A wrong tap is only caught once all eight are in; firstPress then makes the next tap
			// start over.
			if(magicNumIndex == MAGIC_NUM_VALUE.Length){
				for(int i=0;i<MAGIC_NUM_VALUE.Length;i++){
					if(magicNumber[i] != MAGIC_NUM_VALUE[i]){
						firstPress = true;
						return;
					}
				}
				ObjectiveManager.FinishLevelForCheat();
				firstPress = true;
			}
		}else{
			firstPress = true;
		}
	}
}

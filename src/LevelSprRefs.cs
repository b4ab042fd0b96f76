/*
 * Switches the world-map sprites: the base level, landscape and pipewater are always shown, while
 * levels 1 to 3 are shown only when GameState reports them enabled in world 0 (EnableSprites), or
 * are all hidden (DisableSprites).
 */
using UnityEngine;

public class LevelSprRefs : MonoBehaviour {
	public GameObject sprLandscape;
	public GameObject sprPipewater;
	public GameObject sprLevel0;
	public GameObject sprLevel1;
	public GameObject sprLevel2;
	public GameObject sprLevel3;
	
	/// <summary>
	/// Enables the level sprites.
	/// </summary>
	public void EnableSprites() {
		sprLevel0.active = true;
		sprLandscape.active = true;
		sprPipewater.active = true;

		sprLevel1.active = GameState.IsLevelEnabled (0, 1);
		sprLevel2.active = GameState.IsLevelEnabled (0, 2);
		sprLevel3.active = GameState.IsLevelEnabled (0, 3);
	}

	public void DisableSprites() {
		sprLevel0.active = true;
		sprLandscape.active = true;
		sprPipewater.active = true;

		sprLevel1.active = false;
		sprLevel2.active = false;
		sprLevel3.active = false;
	}
}

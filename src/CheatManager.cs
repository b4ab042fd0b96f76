/*
 * Shows a debug overlay, toggled by the C key, whose buttons flip level enabled flags and room
 * lock states in GameState for the world in NowPlaying.worldNum. Update calls
 * GameState.InitIfNecessary before each toggle, so OnGUI reads prepared state. Each button names
 * the action that applies, En when the item is off and Dis when it is on, and writes straight to
 * GameState. Closing the overlay asks the LevelSelect object's components to Reload.
 */
using System;
using UnityEngine;

public class CheatManager : MonoBehaviour {
	
	/// <summary>
	/// Stretched over the whole screen behind the buttons.
	/// </summary>
	public Texture texShadowBox;
	
	bool _show;
	// Use this for initialization
	void Start () {
        _show = false;
	}
 
	void OnGUI(){
	        GUI.depth = 0;
	   	    if (_show){
	            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texShadowBox);
                int xButtonPos = 10;
                // World 0 gets toggles for level indexes 1 to 3, labelled L2 to L4, at x 10, 90
                // and 170, then one room row per level index 0 to 3. World 1 gets one room row,
                // and other worlds show only Close.
                if (NowPlaying.worldNum == 0)
                {
                    if (GameState.IsLevelEnabled(0, 1) == false)
                    {
                        if (GUI.Button(new Rect(xButtonPos, 30, 80, 32), "L2: En"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 1, true,0);
                        }
                    }
                    else
                    {
                        if (GUI.Button(new Rect(xButtonPos, 30, 80, 32), "L2: Dis"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 1, false,0);
                        }
                    }
                    if (GameState.IsLevelEnabled(0, 2) == false)
                    {
                        if (GUI.Button(new Rect(xButtonPos + 80, 30, 80, 32), "L3: En"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 2, true,0);
                        }
                    }
                    else
                    {
                        if (GUI.Button(new Rect(xButtonPos + 80, 30, 80, 32), "L3: Dis"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 2, false,0);
                        }
                    }
                    if (GameState.IsLevelEnabled(0, 3) == false)
                    {
                        if (GUI.Button(new Rect(xButtonPos + 160, 30, 80, 32), "L4: En"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 3, true,0);
                        }
                    }
                    else
                    {
                        if (GUI.Button(new Rect(xButtonPos + 160, 30, 80, 32), "L4: Dis"))
                        {
                            GameState.SetLevelEnabled(NowPlaying.worldNum, 3, false,0);
                        }
                    }

                    drawRoomEnButtons(0, 0, 70);
                    drawRoomEnButtons(0, 1, 100);
                    drawRoomEnButtons(0, 2, 130);
                    drawRoomEnButtons(0, 3, 160);
                }
                else if (NowPlaying.worldNum == 1)
                {
                    drawRoomEnButtons(1, 0, 70);
                }
	            if ( GUI.Button(new Rect(10, 220, 460, 32), "Close") ){
	            	// The button only draws while _show is true, so this always closes the overlay
	            	// and the reload branch below always runs.
	            	_show = !_show;
					if(!_show){
						// Each component reloads only if it is found, so closing in a scene
						// without LevelSelect does nothing more.
						GameObject go = GameObject.Find("LevelSelect");
						if(go != null){
							LevelSelect ls = go.GetComponent(typeof(LevelSelect)) as LevelSelect;
							if(ls!=null){
								ls.Reload();
							}
							LevelSelectLvl lssl = go.GetComponent(typeof(LevelSelectLvl)) as LevelSelectLvl;
							if(lssl!=null){
								lssl.Reload();
							}
						}
					}
	            }
	        }
	    
	}
 
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.C)){
			GameState.InitIfNecessary();
			_show = !_show;
		}
	}

    /// <summary>
    /// Draws ten room toggles 44 px wide from x 10, so room i = 3 sits at x 142 and reads R4. State
    /// is read for the given world but written for NowPlaying.worldNum, and OnGUI passes 0 or 1
    /// only while that is the current world.
    /// </summary>
    private void drawRoomEnButtons(int worldNum, int lvlNum, int yPos)
    {
        if(worldNum == 0){
            for (int i = 0; i < 10; i++)
            {
                // Level index 0 of world 0 gets no button for its first room.
                if (i == 0 && lvlNum == 0)
                {
                    continue;
                }
                if (GameState.IsRoomUnLocked(0, lvlNum, i) == false)
                {
                    if (GUI.Button(new Rect(i * 44 + 10, yPos, 44, 22), String.Format("R{0}: En", i + 1)))
                    {
                        GameState.SetRoomLockState(NowPlaying.worldNum, lvlNum, i, true);
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(i * 44 + 10, yPos, 44, 22), String.Format("R{0}: Dis", i + 1)))
                    {
                        GameState.SetRoomLockState(NowPlaying.worldNum, lvlNum, i, false);
                    }
                }
            }
        }else if(worldNum == 1){
            for (int i = 0; i < 10; i++)
            {
                if (GameState.IsRoomUnLocked(1, 0, i) == false)
                {
                    if (GUI.Button(new Rect(i * 44 + 10, yPos, 44, 22), String.Format("R{0}: En", i + 1)))
                    {
                        GameState.SetRoomLockState(NowPlaying.worldNum, 0, i, true);
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(i * 44 + 10, yPos, 44, 22), String.Format("R{0}: Dis", i + 1)))
                    {
                        GameState.SetRoomLockState(NowPlaying.worldNum, 0, i, false);
                    }
                }
            }
        }
        // Runs on every call, so each GUI pass that draws a row also saves.
        GameState.SaveGame();
    }
}

/*
 * Draws the undo button in the top-left corner with IMGUI and draws nothing while settings or the
 * room-cleared box is open. The disabled texture appears instead when UndoManager is disabled, HUD
 * texts are open, input is in WALK or SELECT_CRATE, the stack is empty or an undo is still
 * running.
 */
using UnityEngine;

public class UndoManagerGUI : MonoBehaviour
{
	int 		UNDO_WIDTH;
	int			UNDO_HEIGHT;
	public GUIStyle 	undo;
	public Texture		texUndoDisabled;

	// Use this for initialization
	void Start()
	{
		// Screens wider than 480 pixels use the RD textures and others use LD; the button size
		// then follows the loaded texture.
		if(Screen.width > 480)
		{
			texUndoDisabled = Resources.Load("InGameGUI/RD/undo_disabled", typeof(Texture2D)) as Texture;
			undo.normal.background = Resources.Load("InGameGUI/RD/undo", typeof(Texture2D)) as Texture2D;
			undo.active.background = Resources.Load("InGameGUI/RD/undoactive", typeof(Texture2D)) as Texture2D;	
		}
		else
		{
			texUndoDisabled = Resources.Load("InGameGUI/LD/undo_disabled", typeof(Texture2D)) as Texture;
			undo.normal.background = Resources.Load("InGameGUI/LD/undo", typeof(Texture2D)) as Texture2D;
			undo.active.background = Resources.Load("InGameGUI/LD/undoactive", typeof(Texture2D)) as Texture2D;
		}
		
		UNDO_WIDTH = undo.normal.background.width;
		UNDO_HEIGHT = undo.normal.background.height;
	}
	
	void OnGUI()
	{
		if (HUDManager.IsSettingsOpened ())
			return;

		if(MsgBoxRoomCleared.IsOpened())
			return;
		
		if (!UndoManager.GetEnableState () || HUDTexts.IsOpened() || 
			InputStateManager.GetInstace().GetState()==InputState2.SELECT_CRATE || 
			InputStateManager.GetInstace().GetState() == InputState2.WALK) {
			GUI.DrawTexture (new Rect (0, 0, UNDO_WIDTH, UNDO_HEIGHT), texUndoDisabled);
			return;
		}
		if (UndoManager.HasUndo () && !UndoManager.IsUndoing ()) {
			// CancelWalk runs first; if the state is then DEFAULT the undo happens now, otherwise
			// it is deferred to UndoIfPending.
			if (GUI.Button (new Rect (0, 0, UNDO_WIDTH, UNDO_HEIGHT), string.Empty, undo)) {
				InputStateManager.GetInstace().CancelWalk ();
				if (InputStateManager.GetInstace().GetState() == InputState2.DEFAULT) {
					UndoManager.Pop ();
				} else {
					UndoManager.UndoWhenPossible ();
				}
			}
		} else {
			GUI.DrawTexture (new Rect (0, 0, UNDO_WIDTH, UNDO_HEIGHT), texUndoDisabled);
		}		
	}
}

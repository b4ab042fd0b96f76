/*
 * Defines the kinds of tutorial objective that ObjectiveManager uses to route game events.
 */
using UnityEngine;


public enum ObjectiveType {
    NONE, SELECT_CRATE, MOVE_CRATE, MOVE_CRATE_TO_DEST, UNDO, 
    MOVE_TO_POS, COMPLETE_LEVEL, EXIT_ROOM
}

public class Objective : MonoBehaviour {
	
	void Start() {
	}
	
	void Update() {
	}
}

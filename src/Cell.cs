/*
 * Grid cell for route finding that holds a world position, allowed moves and a step cost that
 * defaults to 1. It can also link a tile, an interactive object and a door, all of which start
 * null.
 */
using UnityEngine;

public class Cell {
	
	public Vector3 pos;
	public CellPossibleMoves collide;
	public float cost;
	
	public int row;
	public int col;
	public Tile tile;
	public InteractiveObject iObj;
	public Door door;
	
	// Costruttore
	public Cell(float x, float y, float z) {
		
		pos = new Vector3(x,y,z);
		collide = new CellPossibleMoves();
		cost = 1.0f;
		
		// A value of -1 marks the row and column as not yet assigned.
		row = -1;
		col = -1;
		tile = null;
		iObj = null;
		door = null;
	}
	
	public Cell(Vector3 p) {
		
		pos = p;
		collide = new CellPossibleMoves();
		cost = 1.0f;
		
		row = -1;
		col = -1;
		tile = null;
		iObj = null;
		door = null;
	}
}

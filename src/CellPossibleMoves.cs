/*
 * The moves allowed out of one grid cell, one per Dir value (S, N, E, W). A new cell allows none
 * until its TileMap sets them.
 */
using UnityEngine;

public class CellPossibleMoves {
	
	private bool[] _moves = new bool[4];
	
	public bool CanMove(Dir d) {
		return _moves[(int)d];
	}
	
	public void SetMove(Dir d, bool val) {
		_moves[(int)d] = val;
	}
	
	public void SetAsObstacle() {
		for (int i = 0; i < _moves.Length; i++) {
			_moves[i] = false;
		}
	}
}

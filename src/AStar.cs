/*
 * A* path finder over a TileMap. Resolve searches from the cell under one point to the cell under
 * another, following the moves each cell allows and paying each entered cell's cost; GetSolution
 * then gives the cells' positions from the start cell to the goal. Nodes waiting to be expanded are
 * kept in a list linked through nextBase, cheapest estimate first; the found path is walked back
 * through prevBase onto a stack, so that it comes off in walking order.
 */
using UnityEngine;

public class AStar {
	
	private TileMap _map;
	private AStarBase[,] _nodes;
	private bool[,] _closed;
	private AStarBase _goal;
	private Vector3 _goalPos;
	
	/// <summary>
	/// False when either point is off the grid or over no floor, or no path joins them.
	/// </summary>
	public bool Resolve(TileMap map, Vector3 from, Vector3 to) {
		int fromRow, fromCol, toRow, toCol;
		_map = map;
		_goal = null;
		map.GetRowColAtWorldPos(from, out fromRow, out fromCol);
		map.GetRowColAtWorldPos(to, out toRow, out toCol);
		if (!map.IsValidRow(fromRow) || !map.IsValidCol(fromCol) || !map.IsValidRow(toRow) || !map.IsValidCol(toCol) ||
			map.cells[fromRow, fromCol] == null || map.cells[toRow, toCol] == null) {
			return false;
		}
		
		_nodes = new AStarBase[map.rows, map.cols];
		_closed = new bool[map.rows, map.cols];
		_goalPos = map.cells[toRow, toCol].pos;
		AStarBase open = new AStarBase(map.cells[fromRow, fromCol].pos, 0);
		_nodes[fromRow, fromCol] = open;
		
		while (open != null) {
			AStarBase cur = open;
			open = cur.nextBase;
			int row, col;
			map.GetRowColAtWorldPos(cur.pos, out row, out col);
			// A cell reached again more cheaply stays in the list under its old node; skip that.
			if (_closed[row, col]) {
				continue;
			}
			_closed[row, col] = true;
			if (row == toRow && col == toCol) {
				_goal = cur;
				return true;
			}
			
			Cell cell = map.cells[row, col];
			open = expand(open, cur, cell, Dir.N, row + 1, col);
			open = expand(open, cur, cell, Dir.S, row - 1, col);
			open = expand(open, cur, cell, Dir.W, row, col + 1);
			open = expand(open, cur, cell, Dir.E, row, col - 1);
		}
		return false;
	}
	
	private AStarBase expand(AStarBase open, AStarBase cur, Cell cell, Dir d, int row, int col) {
		if (!cell.collide.CanMove(d) || _closed[row, col]) {
			return open;
		}
		Cell next = _map.cells[row, col];
		float cost = cur.cost + next.cost;
		if (_nodes[row, col] != null && _nodes[row, col].cost <= cost) {
			return open;
		}
		AStarBase node = new AStarBase(next.pos, cost);
		node.prevBase = cur;
		_nodes[row, col] = node;
		
		// Sorted insert: after every node whose estimate is not above this one's.
		float f = estimate(node);
		if (open == null || estimate(open) > f) {
			node.nextBase = open;
			return node;
		}
		AStarBase at = open;
		while (at.nextBase != null && estimate(at.nextBase) <= f) {
			at = at.nextBase;
		}
		node.nextBase = at.nextBase;
		at.nextBase = node;
		return open;
	}
	
	/// <summary>
	/// Cost so far plus the number of cells left to the goal.
	/// </summary>
	private float estimate(AStarBase node) {
		return node.cost + Mathf.Abs(node.pos.x - _goalPos.x) / _map.cellWidth + Mathf.Abs(node.pos.z - _goalPos.z) / _map.cellHeight;
	}
	
	public Vector3[] GetSolution() {
		ArrayStack_AStarBase stack = new ArrayStack_AStarBase(_map.rows * _map.cols);
		for (AStarBase node = _goal; node != null; node = node.prevBase) {
			stack.Insert(node);
		}
		Vector3[] solution = new Vector3[stack.Count];
		AStarBase b;
		for (int i = 0; stack.Extract(out b); i++) {
			solution[i] = b.pos;
		}
		return solution;
	}
}

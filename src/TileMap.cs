using UnityEngine;

/// <summary>
/// The room's walkable grid, on the object named "PathMap"; its child "PointA" is the grid's
/// minimum corner. Rows run along x and columns along z. A cell exists where a floor tile (layer
/// 20) lies; its height is the top walkable surface: the tile, the top crate (layer 22) or an
/// obstacle (layer 25). UpdatePathGrid rebuilds the grid from what the room holds now.
/// </summary>
public class TileMap : MonoBehaviour {
	
	/// <summary>
	/// One step: the height of a crate, and the most the player climbs or leaps between cells.
	/// </summary>
	private const float STEP_HEIGHT = 40f;
	/// <summary>
	/// Height of a place with no walkable floor, below anything a room holds.
	/// </summary>
	private const float NO_HEIGHT = -10000f;
	
	public int rows;
	public int cols;
	public float cellWidth = 50f;
	public float cellHeight = 50f;
	public Cell[,] cells;
	
	private Vector3 _minPos;
	private bool[,] _obstacle;
	
	void Awake () {
		Transform pointA = transform.Find("PointA");
		if (pointA != null) {
			_minPos = pointA.position;
		}
		UpdatePathGrid();
	}
	
	/// <summary>
	/// Takes each cell from the highest tile over it, then raises it by the crates and obstacles on
	/// it, links the doors and works out the moves of every cell.
	/// </summary>
	public void UpdatePathGrid() {
		cells = new Cell[rows, cols];
		_obstacle = new bool[rows, cols];
		int r, c;
		
		foreach (Tile t in FindObjectsOfType(typeof(Tile))) {
			GetRowColAtWorldPos(t.transform.position, out r, out c);
			if (t.gameObject.layer != Layers.FloorNum || !IsValidRow(r) || !IsValidCol(c)) {
				continue;
			}
			if (cells[r, c] == null || t.transform.position.y > cells[r, c].tile.transform.position.y) {
				Vector3 p = GetWorldPosAtRowCol(r, c);
				cells[r, c] = new Cell(p.x, t.transform.position.y, p.z);
				cells[r, c].row = r;
				cells[r, c].col = c;
				cells[r, c].tile = t;
			}
		}
		
		foreach (InteractiveObject io in FindObjectsOfType(typeof(InteractiveObject))) {
			GetRowColAtWorldPos(io.transform.position, out r, out c);
			Cell cell = getCell(r, c);
			if (cell != null && io.gameObject.layer == Layers.PropsNum && io.collider.bounds.max.y > cell.pos.y) {
				cell.pos.y = io.collider.bounds.max.y;
				cell.iObj = io;
			}
		}
		
		foreach (Collider col in FindObjectsOfType(typeof(Collider))) {
			Bounds b = col.bounds;
			GetRowColAtWorldPos(b.center, out r, out c);
			Cell cell = getCell(r, c);
			// Only what stands above the floor blocks the cell; a bar sunk into the floor does not.
			if (cell != null && col.enabled && col.gameObject.layer == Layers.ObstacleNum && b.max.y > cell.pos.y + 1) {
				cell.pos.y = b.max.y;
				_obstacle[r, c] = true;
			}
		}
		
		foreach (Door d in FindObjectsOfType(typeof(Door))) {
			// The same cell that the door itself reports when it opens or closes.
			Transform t = (d.transform.parent.gameObject.name.IndexOf("Maya") != -1) ? d.transform : d.transform.parent;
			GetRowColAtWorldPos(t.position, out r, out c);
			Cell cell = getCell(r, c);
			if (cell != null) {
				cell.door = d;
			}
		}
		
		for (r = 0; r < rows; r++) {
			for (c = 0; c < cols; c++) {
				updateMoves(r, c);
			}
		}
	}
	
	/// <summary>
	/// Called when a door has opened or closed: the moves of its cell and of the four around it.
	/// </summary>
	public void UpdateDoorNeightbors(int row, int col) {
		updateMoves(row, col);
		updateMoves(row + 1, col);
		updateMoves(row - 1, col);
		updateMoves(row, col + 1);
		updateMoves(row, col - 1);
	}
	
	private void updateMoves(int row, int col) {
		Cell cell = getCell(row, col);
		if (cell == null) {
			return;
		}
		// Rows grow to the north and columns to the west, as MoveUtil names the directions.
		setMove(cell, Dir.N, row + 1, col);
		setMove(cell, Dir.S, row - 1, col);
		setMove(cell, Dir.W, row, col + 1);
		setMove(cell, Dir.E, row, col - 1);
	}
	
	/// <summary>
	/// A move is allowed onto a neighbour at most one step higher or lower, when neither cell is
	/// blocked by an obstacle or a closed door and no wall (layer 21) stands between them.
	/// </summary>
	private void setMove(Cell from, Dir d, int row, int col) {
		Cell to = getCell(row, col);
		bool allowed = to != null && !isBlocked(from) && !isBlocked(to) && Mathf.Abs(from.pos.y - to.pos.y) <= STEP_HEIGHT + 1;
		if (allowed) {
			Vector3 dir = new Vector3(to.pos.x - from.pos.x, 0, to.pos.z - from.pos.z);
			allowed = !Physics.Raycast(from.pos + Vector3.up * 10f, dir, dir.magnitude, Layers.Walls);
		}
		from.collide.SetMove(d, allowed);
	}
	
	private bool isBlocked(Cell cell) {
		return _obstacle[cell.row, cell.col] || (cell.door != null && !cell.door.IsOpened());
	}
	
	private Cell getCell(int row, int col) {
		if (IsValidRow(row) && IsValidCol(col)) {
			return cells[row, col];
		}
		return null;
	}
	
	public bool IsValidRow(int row) {
		return row >= 0 && row < rows;
	}
	
	public bool IsValidCol(int col) {
		return col >= 0 && col < cols;
	}
	
	public bool IsObstacle(int row, int col) {
		float height;
		return IsObstacle(row, col, out height);
	}
	
	/// <summary>
	/// True where a crate or an obstacle stands on the floor; height is the top of it.
	/// </summary>
	public bool IsObstacle(int row, int col, out float height) {
		height = GetHeight(row, col);
		Cell cell = getCell(row, col);
		return cell != null && (cell.iObj != null || _obstacle[row, col]);
	}
	
	public bool IsDoor(int row, int col) {
		Cell cell = getCell(row, col);
		return cell != null && cell.door != null;
	}
	
	public float GetHeight(int row, int col) {
		Cell cell = getCell(row, col);
		return (cell != null) ? cell.pos.y : NO_HEIGHT;
	}
	
	public float GetFloorHeight(int row, int col) {
		Cell cell = getCell(row, col);
		return (cell != null) ? cell.tile.transform.position.y : NO_HEIGHT;
	}
	
	/// <summary>
	/// The cell's centre, at its height where it has floor.
	/// </summary>
	public Vector3 GetWorldPosAtRowCol(int row, int col) {
		Cell cell = getCell(row, col);
		return new Vector3(_minPos.x + (row + 0.5f) * cellWidth, (cell != null) ? cell.pos.y : _minPos.y, _minPos.z + (col + 0.5f) * cellHeight);
	}
	
	/// <summary>
	/// Row from x and column from z, as Tile.Start computes them; places off the grid give rows or
	/// columns out of range.
	/// </summary>
	public void GetRowColAtWorldPos(Vector3 pos, out int row, out int col) {
		row = (int)Mathf.Floor((pos.x - _minPos.x) / cellWidth);
		col = (int)Mathf.Floor((pos.z - _minPos.z) / cellHeight);
	}
}

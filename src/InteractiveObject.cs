/*
 * Base of the objects the player selects and moves on the grid (crates). Start takes the row and
 * column from the position and registers the object with InteractiveObjectManager; UpdatePos takes
 * them again after a push or an undo.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {
	
	protected bool _isSelected;
	protected int _row;
	protected int _col;
	
	public int row {
		get { return _row; }
	}
	
	public int col {
		get { return _col; }
	}
	
	protected void Start () {
		UpdatePos();
		InteractiveObjectManager.Add(this);
	}
	
	protected void FixedUpdate () {
	}
	
	protected void Update () {
	}
	
	public virtual void Select(bool val) {
		_isSelected = val;
	}
	
	public void UpdatePos() {
		TileManager.GetRowColAtWorldPos(transform.position, out _row, out _col);
	}
}

using UnityEngine;

public class Crate : InteractiveObject {
	
	/// <summary>
	/// One crate level in world units; height tests below allow about 1 unit of slack either side
	/// of this step.
	/// </summary>
	private const float CRATE_HEIGHT = 40.0f;
	private const float ERROR_MARGIN = 2;
	
	public CrateType crateType;
	private float _accumTime;
	private GameObject _markOnCeil = null;
	
	// Use this for initialization
	void Start () {
		base.Start();
		
		/* Find the child with the name crateCeilSel in the gameObject */
		Component[]	childGO = base.gameObject.GetComponentsInChildren(typeof(Transform), true);
		for (int i = 0; i < childGO.Length; i++) {
			if (((Transform)childGO[i]).name.Equals("crateCeilSel")) {
				_markOnCeil = (childGO[i] as Transform).gameObject;
				_markOnCeil.active = false;
				_markOnCeil.renderer.enabled = true; // Always activate
			}
		}
	}
	
	void FixedUpdate () {
		base.FixedUpdate();
	}

	void Update () {
		base.Update();
	}
	
	public void SelectCeil(bool val) {
		_markOnCeil.active = val;
	}
	
	private int onPlateCounter = 0;
	
	/// <summary>
	/// Selecting rebuilds TileSelection from scratch; a crate with another crate on top selects
	/// nothing and so shows as jammed.
	/// </summary>
	public override void Select(bool val) {
		_isSelected = val;
		if (_isSelected) {
			TileSelection.Clear(); 
			if (!hasOtherCrateOverIt()) {
				selectNeighbors();
			}
			// An empty selection means no legal slide in any direction, which is reported to
			// ObjectiveManager.
			if (TileSelection.GetLen() > 0) {
				if (onPlateCounter <= 0) // No plate
					base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.SELECTED);
				else
					base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.ONPLATE_SELECTED);
			} else {
				base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.JAMMED);
				/* Tell manager that this crate is definitely jammed */
				ObjectiveManager.CrateIsJammed();
			}
		} else {
			/* Turn off all selections */
			if (onPlateCounter <= 0) // No plate
				base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.NORMAL);
			else
				base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.ONPLATE);
			
			// Unselecting walks TileSelection, which may hold tiles, goal triggers and crates whose
			// ceiling the scan marked.
			for (object io = TileSelection.GetFirst(); io != null; io = TileSelection.GetNext()) {
				Tile t = io as Tile;
				if (t != null) {
					t.SetSelection(false);
				} else {
					CrateGoalTrigger cgt = io as CrateGoalTrigger;
					if (cgt != null) {
						cgt.Select(false);
					}
					Crate cr = io as Crate;
					if (cr != null) {
						cr.SelectCeil(false);
					}
				}
			}
		}
		
		// Runs on both select and unselect, so objects gathered while scanning turn see-through
		// right away.
		OccludedObjs.Occlude();
	}
	
	private void selectNeighbors() {
		int	col, row;
		Tile prevTile, tile;
		
		// Testing North
		col = _col; row = _row;
		prevTile = TileManager.GetTileAt(_row, _col);
		tile = TileManager.GetTileAt( row + 1, col);
		// Computed once from the crate's own tile and reused by all four directions, so every scan
		// compares against the same crate level.
		float height = TileManager.GetHeight(row, col) - CRATE_HEIGHT;
		/* Test if we can push */
		if (canPushFromBehind(row - 1, col)) {
			// Walks outward one tile per pass; a door tile or a failed selection ends the scan in
			// this direction.
			while (!TileManager.IsDoor(row + 1, col) && selectTileIfPossible(height, row + 1, col, tile, prevTile)) {
				/* check for platform slope. If greather than 1 -> break */ 
				if (TileManager.GetHeightDif(row, col, row + 1, col) > CRATE_HEIGHT - 1) {
					break;
				}
				row++;
				prevTile = tile;
				tile = TileManager.GetTileAt( row + 1, col);
			}
		}
		// Testing South
		col = _col; row = _row;
		prevTile = TileManager.GetTileAt(_row, _col);
		tile = TileManager.GetTileAt(row - 1, col);
		/* Test if we can push */
		if (canPushFromBehind(row + 1, col)) {
			while (!TileManager.IsDoor(row - 1, col) && selectTileIfPossible(height, row - 1, col, tile, prevTile)) {
				/* check for platform slope. If greather than 1 -> break */
				if (TileManager.GetHeightDif(row, col, row - 1, col) > CRATE_HEIGHT - 1) {
					break;
				}
				row--;
				prevTile = tile;
				tile = TileManager.GetTileAt( row - 1, col);
			}
		}
		// Testing East
		col = _col; row = _row;
		prevTile = TileManager.GetTileAt(_row, _col);
		tile = TileManager.GetTileAt(row, col + 1);
		/* Test if we can push */
		if (canPushFromBehind(row, col - 1)) {
			while (!TileManager.IsDoor(row, col + 1) && selectTileIfPossible(height, row, col + 1, tile, prevTile)) {
				/* check for platform slope. If greather than 1 -> break */
				if (TileManager.GetHeightDif(row, col, row, col + 1) > CRATE_HEIGHT - 1) {
					break;
				}
				col++;
				prevTile = tile;
				tile = TileManager.GetTileAt( row, col + 1);
			}
		}
		
		// Testing West
		col = _col; row = _row;
		prevTile = TileManager.GetTileAt(_row, _col);
		tile = TileManager.GetTileAt(row, col - 1);
		/* Test if we can push */
		if (canPushFromBehind(row, col + 1)) {
			while (!TileManager.IsDoor(row, col - 1) && selectTileIfPossible(height, row, col - 1, tile, prevTile)) {
				/* check for platform slope. If greather than 1 -> break */
				if (TileManager.GetHeightDif(row, col, row, col - 1) > CRATE_HEIGHT - 1) {
					break;
				}
				col--;
				prevTile = tile;
				tile = TileManager.GetTileAt( row, col - 1);
			}
		}
	}
	
	/* select tile if is possible (set colors of both crates AND tiles)
	 * RETURN
	 *  true   - select following tile
	 *  false - interrupt the selection
	 */
	private bool selectTileIfPossible(float cratePosY, int row, int col, Tile tile, Tile prevTile) {
		float icePlatformOffset;
		// Out-of-grid positions always stop the scan.
		if (row >= 0 && row < TileManager.Rows && col >= 0 && col < TileManager.Cols) {
			/* Checks for ice platform */  
			if (TileManager.IsObstacle(row, col, out icePlatformOffset)) {
				
				// Zero or positive means the obstacle top is at or below the crate's base; above
				// it blocks the slide.
				float floorPosYDif = cratePosY - TileManager.GetHeight(row, col);
				if (floorPosYDif >= 0) {
					Vector3	wPos = TileManager.GetWorldPosAtRowCol(row, col);
					RaycastHit hit;
					
					/* Select possible crates above */
					if (Physics.Raycast(new Vector3(wPos.x, 1000f, wPos.z), Vector3.down, out hit, 2000f, Layers.Props | Layers.Plates)) {
						Crate c = hit.transform.gameObject.GetComponent(typeof(Crate)) as Crate;
						if (c != null) {
							c.SelectCeil(true);
							TileSelection.Add(c);
						}
						else {
							CrateGoalTrigger cgt = hit.transform.gameObject.GetComponent(typeof(CrateGoalTrigger)) as CrateGoalTrigger;
							if (cgt != null) {
								cgt.Select(true);
								TileSelection.Add(cgt);
							}
						}
					}
					
					// Only an obstacle level with the crate base, within 1 unit, lets the slide go
					// on.
					if (-1 <= floorPosYDif && floorPosYDif <= 1) {
						return true;
					}
					else {
						// stop selection
						return false;
					}
				}
			}
			/* checks for floor tile and goal tiles */
			if (tile != null) { 
				
				/* Checks for others platforms */
				float tilePosY = TileManager.GetHeight(row, col);
				float diffPosY = cratePosY - tilePosY;
				// Floor one crate level lower (39 up to under 200 units below) is a landing tile:
				// the crate drops and stops there.
				if (CRATE_HEIGHT - 1 <= diffPosY && diffPosY < 200f) {
					AddToOccludeListIfNecessary(row, col, tilePosY);
					tile.SetSelection(true);
					TileSelection.Add(tile);
					CrateGoalTrigger cgt = GoalManager.GetGoalTriggerAt(row, col);
					if (cgt != null) {
						cgt.Select(true);
						TileSelection.Add(cgt);
					}
					return false;
				}	
				// Normal case
				else if (-1 <= diffPosY && diffPosY < 1) {
					AddToOccludeListIfNecessary(row, col, tilePosY);
					tile.SetSelection(true);
					TileSelection.Add(tile);
					CrateGoalTrigger cgt = GoalManager.GetGoalTriggerAt(row, col);
					if (cgt != null) {
						cgt.Select(true);
						TileSelection.Add(cgt);
					}
					return true;
				}
				
			}
		}
		return false;
	}
	
	/* add area to occlude windows */
	private bool AddToOccludeListIfNecessary(int row, int col, float floorYPos) {
		/* get previous line of tiles and test if they are platform */
		int x = col - 1;
		// Checks the two diagonal tiles toward lower row and col, e.g. (r-1,c-1) then (r-2,c-2),
		// which can hide the target tile.
		int y = row - 1;
		for (int i = 0; i < 2; i++) {
			if (x >= 0 && y >= 0) {
				/* if is not the same tile that it is being moved. */
				if (x != _col || y != _row) {
					if (TileManager.GetHeight(y, x) > TileManager.GetHeight(row, col)) {
						// i is the diagonal step, raising the threshold by one crate level per
						// step away.
						getAllCrates(y, x, floorYPos, i);
					}
				}
			}
			x--; y--;
		}		
		return false;
	}
	
	/* Check if the tile dominates any crate.. if isso, add that object to OccludedObjs */
	private void getAllCrates(int row, int col, float floorYPos, int iteration) {
		GameObject go;
		/* Get a crate over it, if it exists */
		Vector3 p = TileManager.GetWorldPosAtRowCol(row, col);
		RaycastHit[] hits;
		hits = Physics.RaycastAll(new Vector3(p.x, 1000f, p.z), Vector3.down, 2000f, Layers.Props | Layers.Floor);
		if (hits != null) {
			for (int i = 0; i < hits.Length; i++) {
				go = hits[i].transform.gameObject;
				if (go.layer == Layers.PropsNum) {
					// Layer 22 objects are tested by their top (position + CRATE_HEIGHT); other
					// hits by their position alone.
					if (floorYPos + ERROR_MARGIN + iteration * CRATE_HEIGHT < go.transform.position.y + CRATE_HEIGHT)
					OccludedObjs.Add(go);
				}
				else if (floorYPos + ERROR_MARGIN + iteration * CRATE_HEIGHT < go.transform.position.y) {
					// Hits outside layer 22 are assumed to have a parent; every renderer under
					// that parent is made see-through together.
					GameObject parentGO = go.transform.parent.gameObject;
					Component[] tileOver = parentGO.GetComponentsInChildren(typeof(Renderer));
					for (int j = 0; j < tileOver.Length; j++) {
						OccludedObjs.Add((tileOver[j] as Renderer).gameObject);
					}	
				}
			}
		}
	}
	
	/* Check if is jammed [4 methods] */
	public bool IsJammed() {
		if (canPushFromBehind(row - 1, col) && isValidPos(row + 1, col)) {
			return false;
		}
		
		if (canPushFromBehind(row + 1, col) && isValidPos(row - 1, col)) {
			return false;
		}
		
		if (canPushFromBehind(row, col - 1) && isValidPos(row, col + 1)) {
			return false;
		}
		
		if (canPushFromBehind(row, col + 1) && isValidPos(row, col - 1)) {
			return false;
		}
	
		return true;
		
	}
	
	private bool isValidPos(int row, int col) {
		if (row >= 0 && row < TileManager.Rows && col >= 0 && col < TileManager.Cols) {
			Vector3	wPos = TileManager.GetWorldPosAtRowCol(row, col);
			// True when a ray over the cell hits anything on layers 20 or 22.
			return Physics.Raycast(new Vector3(wPos.x, 1000f, wPos.z), Vector3.down, 2000f, Layers.Props | Layers.Floor);
		}
		return false;	
	}
	
	private bool canPushFromBehind(int row, int col) { 
		if (row >= 0 && row < TileManager.Rows && col >= 0 && col < TileManager.Cols) {
			float heightTile = TileManager.GetHeight(row, col);
			// Top of the crate; pushing needs the tile behind to sit one crate level (39 to under
			// 41 units) below it.
			float heightCrate = transform.position.y + CRATE_HEIGHT;
			// (height - heightTile) == 0 ==> floor
			return ( CRATE_HEIGHT - 1 <= (heightCrate - heightTile) && (heightCrate - heightTile) < CRATE_HEIGHT + 1);
		}
		return false;
	}
	
	/* has another crate over current crate */
	private bool hasOtherCrateOverIt() {
		Vector3	wPos = TileManager.GetWorldPosAtRowCol(row, col);
		RaycastHit hit;
		// The topmost layer-22 hit over this cell; anything other than this crate means it is
		// covered.
		if (Physics.Raycast(new Vector3(wPos.x, 1000f, wPos.z), Vector3.down, out hit, 2000f, Layers.Props)) {
			return (base.gameObject != hit.transform.gameObject);
		}
		return false; 
	}

	
	public RelativePos GetTileRelativePos(int row, int col) {
		// Naming is from the crate's view: a tile at lower col is E, lower row is S. Diagonal
		// tiles give NONE.
		if (row == _row) {
			if (col < _col)
				return RelativePos.E;
			else
				return RelativePos.W;
		}
		else if (col == _col) {
				if (row < _row)
					return RelativePos.S;
				else
					return RelativePos.N;	
		}
		return RelativePos.NONE;
	}
	
	public void SetOnPlate(bool val) {
		// A counter, not a flag, so overlapping plates are tracked; state changes only when the
		// count crosses zero.
		onPlateCounter += (val ? 1 : -1);
		if (!val && onPlateCounter == 0) {
			base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.NORMAL);
			SoundManager.PlaySound(Sound.CRATE_LEAVING_PLATE);
		}
		else if (val && onPlateCounter == 1) {
			base.gameObject.renderer.material = CrateMaterialManager.GetMaterial(crateType, CrateState.ONPLATE);
			SoundManager.PlaySound(Sound.CRATE_ON_PLATE);
		}
	}
}

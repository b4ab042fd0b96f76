using UnityEngine;

public class Tile : MonoBehaviour {
	
	/*linkedOverlay will be null for most levels. Its only 
	 * applicable for those with 3-dimensional turnings (such as the
	 * vertical spiral in levels 17)
	 * 
	 * This is a referece to another tile and 
	 * when the selection happens, we make this tile
	 * half transparent.
	 */
	public Renderer linkedOverlay = null; 
	/* Position in the two-dimensional matrix */
	[HideInInspector] public int row, col;
	
	private Material originalMat;
	private Color originalColor;
	private bool selected;
	
	/* Colors to the tile and crate could have the same indicator */
	public static Color SEL = new Color(0, 1, 0, 1);
	public static Color CRATE_MOVE = new Color(1, 1, 1, 0.8f);
	

	void Start () {
		originalColor = MaterialSetter.GetMaterialColorForHeight(transform.position.y);
		
		selected = false;
		float tileX = base.gameObject.transform.position.x - TileManager.MinMapPos.x;
		float tileZ = base.gameObject.transform.position.z - TileManager.MinMapPos.z;
		// Row comes from x and col from z offset against the map's minimum corner.
		row = (int)Mathf.Floor(tileX/TileManager.Map.cellWidth);
		col = (int)Mathf.Floor(tileZ/TileManager.Map.cellHeight);
		// Tiles outside the map's lower bounds get negative row or col.
		if (row < 0 || col < 0) {
			return;
		}
	}
		
	public void SetSelection(bool val) {
		if (val) {
			if (!selected) {
				// Alpha 0.5 green; the unused SEL colour is fully opaque.
				Color selColor = new Color(0, 1, 0, 0.5f);
				gameObject.renderer.material.SetColor("_Color", selColor);
				
				if (linkedOverlay != null) {
					Color c = new Color(linkedOverlay.material.color.r, linkedOverlay.material.color.g, linkedOverlay.material.color.b, 0.5f);
					linkedOverlay.material.color = c;
				}
				
				selected = true;
			}
		}
		else {
			if (selected) {
				gameObject.renderer.material.SetColor("_Color", originalColor);
				
				if (linkedOverlay != null) {
					Color c = new Color(linkedOverlay.material.color.r, linkedOverlay.material.color.g, linkedOverlay.material.color.b, 1);
					linkedOverlay.material.color = c;
				}
				
				selected = false;
			}
		}
	}
	
	public void ResetMaterial() {
		gameObject.renderer.material.SetColor("_Color", originalColor);
	}
	
	public void SetTarget() {
		MarkManager.ShowTileSelectionOn(gameObject.transform.position);
	}
	
	public void SetTargetError() {
		MarkManager.ShowErrorSelectionOn(gameObject.transform.position);
	}
	
	public void SetCrateDestinationPoint(bool val) {
		if (val) {
			// Sets the state unconditionally, unlike SetSelection, which skips repeated calls.
			selected = true;
			Color selColor = new Color(0, 1, 0, 0.5f);
			gameObject.renderer.material.SetColor("_Color", selColor);
		}
		else {
			selected = false;
			gameObject.renderer.material.SetColor("_Color", originalColor);
		}
	}
	
	public bool IsSelected() {
		return selected;
	}
}

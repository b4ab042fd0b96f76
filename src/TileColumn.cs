/*
 * Marker component that tags a level piece as a column tile.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileColumn : TileObject {
	
}

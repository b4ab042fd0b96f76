/*
 * Marker component that tags a level piece as a prop tile.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileProp : TileObject {
	
}

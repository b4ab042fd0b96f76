/*
 * Marker component that tags a level piece as a floor tile.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileFloor : TileObject {

}

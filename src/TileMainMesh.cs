/*
 * Empty component that marks an object as a tile's main mesh.
 */
using UnityEngine;

public class TileMainMesh : MonoBehaviour {
	
}

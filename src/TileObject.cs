/*
 * Empty base marker component for the column, floor, prop and wall tiles.
 */
using UnityEngine;

public class TileObject : MonoBehaviour {
	

	
}

/*
 * Wall tile marker that exists only in the editor; entering play mode removes the component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileWall : TileObject {	

	// Use this for initialization
	void Start () {
		if(Application.isPlaying) {
			Destroy(this);
		}
	}
}

/*
 * Makes registered objects semi-transparent and gives their box colliders zero size, then can
 * restore both. Add records each object's material and collider size in three static lists at the
 * same index, which UnOcclude relies on to put them back, so Clear must empty all three together.
 */
using UnityEngine;
using System.Collections;

public class OccludedObjs {
	
	static ArrayList gos = new ArrayList();
	static ArrayList gosMaterial = new ArrayList();
	static ArrayList gosColliderSize = new ArrayList();
	const float ALPHA_VALUE = 0.4f;
	
	public static void Add(GameObject go) {
		Tile t = go.GetComponent(typeof(Tile)) as Tile;
		// Selected tiles and objects with no renderer are not recorded, so they keep their look.
		if (t != null && t.IsSelected()) {
			return;
		}
		if (go.renderer == null) {
			return;
		}
		gos.Add(go);
		gosMaterial.Add(go.renderer.material);
		BoxCollider boxC = go.collider as BoxCollider;
		gosColliderSize.Add(boxC != null ? boxC.size : Vector3.zero);
	}
	
	public static void Clear() {
		gos.Clear();
		gosMaterial.Clear();
		gosColliderSize.Clear();
	}
	
	public static void Occlude() {
		Texture runningTex;
		Color runningColor;
		BoxCollider bc;
		foreach (GameObject go in gos) {
			// put in transparent mode
			runningTex = go.renderer.material.mainTexture;
			runningColor = go.renderer.material.color;
			go.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
			go.renderer.material.mainTexture = runningTex;
			go.renderer.material.color = new Color(runningColor.r, runningColor.g, runningColor.b, ALPHA_VALUE);
			// settup collider
			bc = go.collider as BoxCollider;
			if (bc != null) {
				bc.size = Vector3.zero;
			}
		}
	}
	
	public static void UnOcclude() {
		int i = 0;
		foreach (GameObject go in gos) {
			Tile t = go.GetComponent(typeof(Tile)) as Tile;
			if (t != null) {
				// Tiles are restored by deselecting them or resetting them to their height colour
				// rather than by the stored material.
				if (t.IsSelected()) {
					t.SetSelection(false);
				} else {
					t.ResetMaterial();
				}
			} else {
				go.renderer.material = (gosMaterial[i] as Material);
			}
			
			BoxCollider bc = go.collider as BoxCollider;
			if (bc != null) {
				bc.size = (Vector3)gosColliderSize[i];
			}
			i++;
		}
	}
	
	public static void UnOccludeAndClear() {
		UnOcclude();
		Clear();
	}
}

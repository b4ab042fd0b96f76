/*
 * Builds the player's sprite material in Awake, using the HD texture on screens wider than 480
 * pixels. The material is appended to the MaterialDictionary on the same object and applied to the
 * player's sprite children named "dude-hd". Unity runs Awake before Start, so this happens ahead
 * of PlayerMover.Start.
 */
using UnityEngine;

public class SpriteTextureLoader : MonoBehaviour {
MaterialDictionary matDic;
	
	void Awake(){
		Material newMat = new Material(Shader.Find("Transparent/Diffuse"));
		matDic = GetComponent<MaterialDictionary>();
		if (Screen.width > 480){
			newMat.mainTexture = Resources.Load("dude-hd",typeof(Texture2D)) as Texture;
			newMat.name = "dude-hd";
		}else{
			newMat.mainTexture = Resources.Load("dude",typeof(Texture2D)) as Texture;
			newMat.name = "dude";
		}
		
		// Arrays cannot grow, so the materials are copied into an array one slot longer, and the
		// new material goes last.
		Material[] tempMats = new Material[matDic.spriteMat.Length + 1];
		for(int i=0; i<tempMats.Length-1; i++) {
			tempMats[i] = matDic.spriteMat[i];
		}
		tempMats[tempMats.Length-1] = newMat;
		
		matDic.spriteMat = tempMats;
		
		GameObject go = GameObject.FindWithTag("Player");
		ModuleSprite[] ms = go.GetComponentsInChildren<ModuleSprite>();
		
		for (int i = 0;i < ms.Length;i++)
		{
			if (ms[i].name == "dude-hd")
			{
				ms[i].spriteName = newMat.name;
				ms[i].gameObject.renderer.material = newMat;
				// The reload is requested after the name and material change; the HD texture gets
				// the smaller scale, 0.6 against 0.8.
				ms[i].reloadNow = true;
				
				if (Screen.width > 480)
					ms[i].gameObject.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
				else ms[i].gameObject.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
			}
		}
	}

}

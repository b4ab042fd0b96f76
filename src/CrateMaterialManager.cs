/*
 * Gives static access to crate materials set in the inspector, through the instance stored in
 * Awake. Each array is indexed by the CrateState value, so its order must follow that enum. Any
 * CrateType other than NORMAL, BUDDY_BOX and GRAY_BOX uses crunchBox.
 */
using UnityEngine;

public class CrateMaterialManager : MonoBehaviour {
	public Material[] box;
	public Material[] buddyBox;
	public Material[] grayBox;
	public Material[] crunchBox;
	private static CrateMaterialManager instance;
	// Use this for initialization
	void Awake () {
		instance = this;
	}

	public static Material GetMaterial(CrateType ct, CrateState s){
		if(ct == CrateType.NORMAL){
			return instance.box[(int)s];
		}else if(ct == CrateType.BUDDY_BOX){
			return instance.buddyBox[(int)s];
		}else if(ct == CrateType.GRAY_BOX){
			return instance.grayBox[(int)s];
		}else{
			return instance.crunchBox[(int)s];
		}
	}
}

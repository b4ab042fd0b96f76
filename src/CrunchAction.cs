/*
 * Crushes the stack of crates under this object. Crunch raycasts downward to collect them and
 * record their heights, then Update runs a timed cycle for each crate that shakes this object,
 * hides the crate and slides this object down to that crate's height. The static material manager
 * is fetched in Start, so Crunch relies on at least one instance having started. After the last
 * crate the collision map is rebuilt and the state stops at END, where Update does nothing more.
 */
using UnityEngine;
using System.Collections;

public class CrunchAction : MonoBehaviour {
	
	const float CRUNCHING_TIME = 0.2f;
	const float MOV_TIME = 0.2f;
	
	enum State {
		CRUNCH_IN_PRG,
		MOVING,
		REBUILD_MAP,
		END
	}
	
	ArrayList cratesToDestroy;
	float[] posArr;
	int numCrates;
	
	bool enableCrunch;
	State crunchState;
	float accumTime;
	int currentIdx;
	
	Vector3 originalPos;
	
	// Use this for initialization
	void Start () {
		enableCrunch = false;
		if (cmm == null) {
			cmm = GameObject.FindGameObjectWithTag("Managers").GetComponent(typeof(CrateMaterialManager)) as CrateMaterialManager;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (enableCrunch) {
			switch (crunchState) {
			case State.CRUNCH_IN_PRG: {
				accumTime += Time.deltaTime;
				
				// Random.Range with ints excludes the upper bound, so each jitter offset is one of
				// -1.0 to 0.9 in steps of 0.1 around the saved x and z.
				this.transform.position = new Vector3(originalPos.x + UnityEngine.Random.Range(-10, 10) / 10f, this.transform.position.y, originalPos.z + UnityEngine.Random.Range(-10, 10) / 10f);
				
				if (accumTime > CRUNCHING_TIME) {
					accumTime = 0;
					crunchState = State.MOVING;
					this.transform.position = new Vector3(originalPos.x, this.transform.position.y, originalPos.z);
					(cratesToDestroy[currentIdx] as GameObject).active = false;
					SoundManager.PlaySound(Sound.CRATE_CRUNCH);
				}
				break;
			}
			case State.MOVING: {
				accumTime += Time.deltaTime;
				this.transform.position = Vector3.Lerp(new Vector3(this.transform.position.x, posArr[currentIdx], this.transform.position.z), new Vector3(this.transform.position.x, posArr[currentIdx + 1], this.transform.position.z), accumTime/MOV_TIME);
				if (accumTime >= MOV_TIME) {
					// posArr holds one more entry than there are crates, so index Length - 2 is
					// the last crate: with this object at y 80 over crates at 40 and 0, posArr is
					// [80, 40, 0] and the cycle ends after currentIdx 1.
					if (currentIdx == posArr.Length - 2) {
						TileManager.UpdateCollisionMap();
						this.gameObject.renderer.material = cmm.crunchBox[0];
						crunchState = State.END; 
					} else {
						accumTime = 0;
						crunchState = State.CRUNCH_IN_PRG;
						currentIdx++;
					}
				}
				break;
			}
			}
		}
	}
	
	static CrateMaterialManager cmm = null;
	
	public void Crunch() {
		cratesToDestroy = getCratesUnder();
		if (cratesToDestroy.Count > 0) {
			this.gameObject.renderer.material = cmm.crunchBox[3];
			posArr = new float[cratesToDestroy.Count + 1];
			posArr[0] = this.transform.position.y;
			for (int i = 0; i < cratesToDestroy.Count; i++) {
				posArr[i+1] = (cratesToDestroy[i] as GameObject).transform.position.y;
			}
			enableCrunch = true;
			crunchState = State.CRUNCH_IN_PRG;
			accumTime = 0;
			currentIdx = 0;
			originalPos = this.transform.position;
		}
	}
	
	ArrayList getCratesUnder() {
		ArrayList cratesToDestroy = new ArrayList();
		RaycastHit hit;
		Vector3 wPos = this.transform.position;
		// The loop stops only when a ray misses the Props layer, and each pass lowers the ray
		// origin by 40 units.
		while (Physics.Raycast(new Vector3(wPos.x, wPos.y + 20, wPos.z), Vector3.down, out hit, 1000, Layers.Props)) {
			cratesToDestroy.Add(hit.transform.gameObject);
			wPos = new Vector3(wPos.x, wPos.y - 40, wPos.z);
		}
		return cratesToDestroy;
	}
}

/*
 * Marks a grid cell as a goal plate for one crate type. Start registers the plate with GoalManager
 * at the row and column TileManager gives for its position. When a matching crate enters, the
 * plate hides, its marker shows and the goal count rises, and ObjectiveManager.CrateOnGoal fires
 * once the crate has stayed for over two seconds.
 */
using UnityEngine;

public class CrateGoalTrigger : MonoBehaviour {
	public CrateType plateForCrate;
	private int goalId = -1;
	private bool notifyingEvent;
	private float accumTime;
	private Color originalColor;
	private GameObject marker;

	// Use this for initialization
	void Start () {
		int row, col;
		TileManager.GetRowColAtWorldPos(transform.position, out row, out col);
		goalId = GoalManager.RegisterGoal(row, col, this);
		notifyingEvent = false;
		originalColor = gameObject.renderer.material.color;
		// Needs a parent transform; the marker is a sibling named marker and stays hidden until a
		// crate sits on the plate.
		Transform t = transform.parent.FindChild("marker");
		if(t!=null){
			marker = t.gameObject;
			marker.renderer.enabled = false;
		}
	}
	
	void OnTriggerEnter(Collider c){
		GameObject go = c.gameObject;
		Crate co = go.GetComponent(typeof(Crate)) as Crate;
		if(co!=null && co.crateType == plateForCrate){
			gameObject.renderer.enabled = false;
			if(marker!=null){
				marker.renderer.enabled = true;
			}
			co.SetOnPlate(true);
			GoalManager.SetCrateOnGoal(true);
			notifyingEvent = true;
			accumTime = 0;
		}
	}


	void Update(){
		if(notifyingEvent){
			accumTime += Time.deltaTime;
			// If the crate leaves within the two seconds, OnTriggerExit clears notifyingEvent and
			// no event fires for that visit.
			if(accumTime > 2){
				ObjectiveManager.CrateOnGoal();
				notifyingEvent = false;
			}
		}
	}

	void OnTriggerExit(Collider c){
		GameObject go = c.gameObject;
		Crate co = go.GetComponent(typeof(Crate)) as Crate;
		if(co!=null && co.crateType == plateForCrate){
			GoalManager.SetCrateOnGoal(false);
			gameObject.renderer.enabled = true;
			if(marker!=null){
				marker.renderer.enabled = false;
			}
			co.SetOnPlate(false);
			notifyingEvent = false;
		}
	}

	/// <summary>
	/// Tints the plate green, or restores the colour cached in Start.
	/// </summary>
	public void Select(bool val){
		if(val){
			Color c = new Color(0, 1, 0, 1);
			gameObject.renderer.material.SetColor("_Color", c);
		}else{
			gameObject.renderer.material.SetColor("_Color", originalColor);
		}
	}
}

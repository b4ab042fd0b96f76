using UnityEngine;

public class OnCharTriggerDialog : MonoBehaviour {

	public string txt;
	public bool justOnce;
	public string attachToTag;
	public float initialDialogDelay;
	public float textTimeout;
	
	private bool _triggered;
	private Transform _attachToTransform;
	
	// Use this for initialization
	void Start () {
		_triggered = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Looked up each frame until found.
		if(_attachToTransform == null)
		{
			GameObject go = GameObject.FindGameObjectWithTag(attachToTag);
			if(go != null)
				_attachToTransform = go.transform;
		}
	}
	
	void OnTriggerEnter(Collider c) {

		if(justOnce && _triggered)
			return;
		
		// Every enter shows a new bubble unless justOnce is set.
		OnCharDialogManager.ShowDialog(txt, textTimeout, _attachToTransform, initialDialogDelay);
		_triggered = true;
	}
	
}

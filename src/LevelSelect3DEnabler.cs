/*
 * Runs the 3D area-select view. Start tints the mansion, prison and tesla materials white or
 * black, depending on whether GameState reports that area enabled in world 0. It also caches each
 * area's "Marker" child position. TurnOnLightOver picks a light and material that Update then
 * fades up over one second. GoToLevel records the camera's position, the chosen marker and a
 * raycast point ahead of the camera, and Update uses these to fly the camera. Start must run
 * before either call, since both read the cached materials and markers.
 */
using UnityEngine;
 
public class LevelSelect3DEnabler : MonoBehaviour 
{
	// Light Components
	public Light HospitalLight;
	public Light MansionLight;
	public Light PrisonLight;
	public Light TeslaLight;
	
	// Level Components
	public GameObject Hospital, Mansion, Prison, Tesla;
	public GameObject Map;
	
	// Materials
	Material hospitalMat, mansionMat, prisonMat, teslaMat;
	
	// Markers
	Vector3 hospitalPos, mansionPos, prisonPos, teslaPos;
	
	// Selected New Level
	Light activeLight = null;
	/// <summary>
	/// A non-null activeLight means a fade is running, and a non-null activeLevel means a camera
	/// flight is running; Update tests each one, and the animation clears it when done.
	/// </summary>
	Material activeMat = null;
	GameObject activeLevel = null;
	float accumTime = 0;
	float accumTimeR = 0;
	
	// Camera
	Vector3 startCamPos, posFromRot, endCamPos;
	
	// Initialization
	void Start () 
	{
		activeLight = null;	
		activeMat = null;	
		activeLevel = null;
		
		// Reading renderer.material gives each renderer its own material instance, so the tints
		// set here and in animateLight change only that area.
		hospitalMat = Hospital.renderer.material; 	
		mansionMat = Mansion.renderer.material; 	
		prisonMat = Prison.renderer.material; 	
		teslaMat = Tesla.renderer.material; 
		
		// Indices 1 to 3 of world 0 are the mansion, prison and tesla, matching eLevel's
		// underlying values; black marks a locked area, and the hospital keeps its own color.
		if(GameState.IsLevelEnabled(0, 1))
		{
			mansionMat.color = Color.white;
		}	
		else
		{
			mansionMat.color = Color.black;
		}
		if(GameState.IsLevelEnabled(0, 2))
		{
			prisonMat.color = Color.white;
		}
		else
		{
			prisonMat.color = Color.black;
		}
		if(GameState.IsLevelEnabled(0, 3))
		{
			teslaMat.color = Color.white;
		}
		else
		{
			teslaMat.color = Color.black;
		}
		
		hospitalPos = Hospital.transform.FindChild("Marker").position;	
		mansionPos = Mansion.transform.FindChild("Marker").position;
		prisonPos = Prison.transform.FindChild("Marker").position;
		teslaPos = Tesla.transform.FindChild("Marker").position;	
	}
	
	// Lerp Functions
	void Update () 
	{
		if(activeLight != null)
		{
			animateLight();
		}
		
		if(activeLevel != null)
		{
			animateCam();	
		}
	}
	
	/// <summary>
	/// With no default case, an unlisted value keeps the previous choice; accumTime is not reset
	/// here, so a call during a running fade carries its elapsed time over to the new light.
	/// </summary>
	public void TurnOnLightOver(eLevel lvl)
	{
		switch(lvl){
			case eLevel.HOSPITAL:
				activeLight = HospitalLight;	
				activeMat = hospitalMat;
			break;
			
			case eLevel.MANSION:
				activeLight = MansionLight;	
				activeMat = mansionMat;
			break;
			
			case eLevel.PRISON:
				activeLight = PrisonLight;
				activeMat = prisonMat;
			break;
			
			case eLevel.TESLA:
				activeLight = TeslaLight;
				activeMat = teslaMat;
			break;
		}
	}
	
	/// <summary>
	/// Every case stores the camera's current position as the flight start before the raycast below
	/// sets the look-from point, so both describe the same moment.
	/// </summary>
	public void GoToLevel(eLevel lvl)
	{
		switch(lvl){
			case eLevel.HOSPITAL:
				activeLevel = Hospital;
				startCamPos = Camera.mainCamera.transform.position;
				endCamPos = hospitalPos;
			break;
			
			case eLevel.MANSION:
				activeLevel = Mansion;
				startCamPos = Camera.mainCamera.transform.position;
				endCamPos = mansionPos;
			break;
			
			case eLevel.PRISON:
				activeLevel = Prison;
				startCamPos = Camera.mainCamera.transform.position;
				endCamPos = prisonPos;
			break;
			
			case eLevel.TESLA:
				activeLevel = Tesla;
				startCamPos = Camera.mainCamera.transform.position;
				endCamPos = teslaPos;
			break;
		}
		
		getCameraStartRotPos();
	}
	
	//*** SELECTING NEW LEVEL ANIM ***
	void animateLight()
	{
		accumTime+=Time.deltaTime;
		// Mathf.Lerp clamps t to 0–1, so intensity reaches 1 after one second; the gray level
		// follows the same time, e.g. 0.5 s gives color (0.5, 0.5, 0.5).
		activeLight.intensity = Mathf.Lerp(0F, 1F, accumTime);
		activeMat.color = new Color(accumTime, accumTime, accumTime);
		if(accumTime >= 1)
		{
			accumTime = 0;
			activeLight = null;
		}		
	}
	//*** SELECTING NEW LEVEL CAM ANIM ***
	void animateCam()
	{
		CameraBasicEasing cameraEasing = Camera.mainCamera.GetComponent<CameraBasicEasing>();
		if(cameraEasing != null)
		{
			cameraEasing.enabled = false;	
		}
		// t grows at half of deltaTime and stops at 0.5, so the flight lasts one second and the
		// camera ends halfway from its start to the marker, while the look target uses 2t and
		// sweeps from the raycast point to the marker; after 0.5 s t is 0.25, the camera is a
		// quarter of the way and looks midway.
		accumTimeR+= Time.deltaTime/2.0F;
		Camera.mainCamera.transform.position = Vector3.Lerp(startCamPos, endCamPos, accumTimeR);
		Vector3 lookWhere = Vector3.Lerp(posFromRot, endCamPos, (accumTimeR*2.0F));
		Camera.mainCamera.transform.LookAt(lookWhere);
		if(accumTimeR >= 0.5F)
		{
			accumTimeR = 0;
			activeLevel = null;
		}
	}
	//*** GET CAM START ROT POS ***
	void getCameraStartRotPos()
	{
		RaycastHit hit;
		// If the ray hits nothing, posFromRot keeps its previous value, which is the zero vector
		// before any hit.
		if( Physics.Raycast(Camera.mainCamera.transform.position, Camera.mainCamera.transform.forward, out hit, Mathf.Infinity)) 
		{
          	posFromRot = hit.point;
		}
	}
	
	//*** VISIBILITY FUNCTIONS ***
	public void HideAll()
	{
		// SetActiveRecursively switches each object and all its children, so the map and all four
		// areas hide and show together.
		Hospital.SetActiveRecursively(false);		
		Mansion.SetActiveRecursively(false);		
		Prison.SetActiveRecursively(false);		
		Tesla.SetActiveRecursively(false);		
		Map.SetActiveRecursively(false);
	}
	public void ShowAll()
	{
		Hospital.SetActiveRecursively(true);		
		Mansion.SetActiveRecursively(true);		
		Prison.SetActiveRecursively(true);		
		Tesla.SetActiveRecursively(true);		
		Map.SetActiveRecursively(true);
	}
	
	public enum eLevel
	{
		HOSPITAL, 
		MANSION,
		PRISON,
		TESLA,
	}
}

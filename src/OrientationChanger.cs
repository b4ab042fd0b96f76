/*
 * A component that declares a DeviceOrientation field; its Start, Update and changeOrientation
 * methods contain no statements.
 */
using UnityEngine;

public class OrientationChanger : MonoBehaviour
{
	private DeviceOrientation lastDeviceOrientation;
	// store last device's orientation

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	private void changeOrientation()
	{
	}
}

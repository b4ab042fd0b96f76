/*
 * Test behaviour that renames its GameObject to its type name and shows each received string in a
 * GUIText.
 */
using UnityEngine;

public class GCTestObject : MonoBehaviour
{
	public GUIText statusText;
	
	void Awake()
	{
		// Name the Game Object so we can find it with GameObject.Find("GCTestObject") when messages are sent from native code
		gameObject.name = this.GetType().ToString();
	}
	
	public void receiveTime(string data)
	{
		statusText.text = data;
	}
}

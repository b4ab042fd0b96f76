using UnityEngine;

/// <summary>
/// Draws a notice for a few seconds. It sits on the SolnoLio manager, which is kept across scene
/// loads, so the notice stays up while a scene changes.
/// </summary>
public class SolnoLioStatusGUI : MonoBehaviour
{
	private const float SHOW_TIME = 3f;

	public GUIStyle style;

	private StringConsts message;
	private float accumTime;
	private bool isShowing;

	public void Show(StringConsts message)
	{
		this.message = message;
		accumTime = 0f;
		isShowing = true;
	}

	public void HideImmediate()
	{
		isShowing = false;
	}

	private void Update()
	{
		if (isShowing)
		{
			accumTime += Time.deltaTime;
			isShowing = accumTime < SHOW_TIME;
		}
	}

	private void OnGUI()
	{
		if (isShowing)
		{
			GUI.Label(new Rect(0, 0, Screen.width, 40), Strings.Get(message), style);
		}
	}
}

/*
 * A GUILayout test screen with three labels for availability, user name and login state, plus a
 * large button that logs whatever LicenseManager.Authorize returns for the given id.
 */
using UnityEngine;

public class OFTest : MonoBehaviour
{
    private bool isAvailable;
    private bool isLoggedIn;
    private string userName = string.Empty;

    private void Start()
    {
    }

    private void OnGUI()
    {
        // These sizes apply only to the button; the labels use automatic layout.
        int width = 240;
        int height = 120;

        GUILayout.Label(string.Format("Available: {0}", isAvailable));
        GUILayout.Label(string.Format("User: {0}", userName));
        GUILayout.Label(string.Format("Is Logged In: {0}", isLoggedIn));

        if (GUILayout.Button("Check License", GUILayout.Width(width), GUILayout.Height(height)))
        {
            Debug.Log("License Auth: " + LicenseManager.Authorize("YOUR_APP_ID"));
        }
    }

    private void Update()
    {
    }
}

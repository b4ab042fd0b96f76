/*
 * Reads the "language" player preference on start and compares it with two codes.
 */
using UnityEngine;

public class StrLoader : MonoBehaviour
{
	void Start ()
	{
        string preflang = PlayerPrefs.GetString("language");

        if (preflang == "en")
        {
        }
        else if (preflang == "es")
        {
        }
    }
}

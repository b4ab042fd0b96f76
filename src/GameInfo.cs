/*
 * Supplies the strings SolnoLio.Login hands to the backend's sign-in.
 */
using UnityEngine;

public abstract class GameInfo : MonoBehaviour
{
	public abstract string[] GetGameInfo();
}

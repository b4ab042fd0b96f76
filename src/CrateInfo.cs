/*
 * Snapshot of one crate: its reference, current position and active flag.
 */
using UnityEngine;

public class CrateInfo
{
	public Crate crate;
	public Vector3 cratePos;
	public bool isActive;
	
	public CrateInfo (Crate copyFrom, bool isActive)
	{
		crate = copyFrom;
		cratePos = copyFrom.transform.position;
		this.isActive = isActive;
	}
}

/*
 * Holds the state of one achievement, filled either from every field or from an identifier alone.
 */
using System;
using UnityEngine;

public class SolnoLioAchievementInfo
{
	public string identifier; //no spaces alphanumeric
	public bool isHidden;
	public bool completed;
	public DateTime lastReportedDate;
	public float percentComplete;
	
	public SolnoLioAchievementInfo(string id, bool isHidden, bool completed, DateTime lastDate, float perc)
	{
		this.identifier = id;
		this.isHidden = isHidden;
		this.completed = completed;
		this.lastReportedDate = lastDate;
		this.percentComplete = perc;
	}
	
	/// <summary>
	/// Defaults to a visible, unstarted achievement that is not completed, at 0 percent, with
	/// DateTime.MinValue as its never-reported date.
	/// </summary>
	public SolnoLioAchievementInfo(string id)
	{
		this.identifier = id;
		this.isHidden = false;
		this.completed = false;
		this.lastReportedDate = System.DateTime.MinValue;
		this.percentComplete = 0f;
	}
}

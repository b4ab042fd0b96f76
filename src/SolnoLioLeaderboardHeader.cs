/*
 * Pairs a leaderboard category id with its display title.
 */
using UnityEngine;

public class SolnoLioLeaderboardHeader
{
	public string categoryId;
	public string title;
	
	public SolnoLioLeaderboardHeader(string id, string title)
	{
		this.categoryId = id;
		this.title = title;
	}
}

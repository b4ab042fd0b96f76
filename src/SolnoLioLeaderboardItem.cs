/*
 * Holds one leaderboard row, with each field copied unchanged from the constructor; the catId
 * argument is stored as category.
 */
using System;
using UnityEngine;

public class SolnoLioLeaderboardItem
{
	public int rank;
	public string alias;
	public string playerId;
	public bool isFriend;
	public int score;
	public string category;
	public DateTime date;
	
	public SolnoLioLeaderboardItem(int rank, string alias, string playerId, bool isFriend, 
		int score, string catId, DateTime date)
	{
		this.rank 		= rank;
		this.alias 		= alias;
		this.playerId 	= playerId;
		this.isFriend 	= isFriend;
		this.score 		= score;
		this.category	= catId;
		this.date 		= date;
	}
}

using System.Collections.Generic;

/// <summary>
/// One leaderboard line; the username comes masked from the server.
/// </summary>
public class RankingPlayerData
{
	public int position;
	public string username;
	public int amount;
}

/// <summary>
/// The rankings reply: the players around this one and this player's totals, in satoshis.
/// </summary>
public class RankingData
{
	public List<RankingPlayerData> near_players = new List<RankingPlayerData>();
	public int player_position;
	public int earned_today;
	public int earned_all_time;
	public int earned_by_referrals_today;
	public int earned_by_referrals_all_time;
}

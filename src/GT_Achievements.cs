using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Achievements, leaderboards and sign-in through the games service. Achievement ids are "gt2_ac_…";
/// leaderboards are one per level, "gt2_lb_01" to "gt2_lb_16".
/// </summary>
public class GT_Achievements
{
	public enum GT_LeaderboardTimeScope
	{
		Today
	}

	#region SignIn
	public static bool IsInitialized()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	public static void SignIn()
	{
		PlayGamesPlatform.Activate().Authenticate(success => Debug.Log("Games service sign-in: " + success));
	}

	public static void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
	}
	#endregion

	#region Reporting
	/// <summary>
	/// Unlocks a one-off achievement.
	/// </summary>
	public static void ReportAchievement(string id)
	{
		PlayGamesPlatform.Instance.ReportProgress(id, 100.0, success => LogReport(id, success));
	}

	/// <summary>
	/// Adds progress steps to an incremental achievement (StatsTracker reports yards, wins and touchdowns,
	/// or a share of 10000 steps). Progress under one step reports nothing.
	/// </summary>
	public static void ReportAchievement(string id, float progress)
	{
		int steps = (int)progress;
		if (steps < 1)
		{
			return;
		}
		PlayGamesPlatform.Instance.IncrementAchievement(id, steps, success => LogReport(id, success));
	}

	public static void ReportScore(long score, string leaderboardID)
	{
		PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, success => LogReport(leaderboardID, success));
	}

	public static void ResetAchievements()
	{
		PlayGamesPlatform.Instance.ResetAllAchievements(success => Debug.Log("Achievements reset: " + success));
	}

	static void LogReport(string id, bool success)
	{
		if (!success)
		{
			Debug.Log("Not reported (not signed in): " + id);
		}
	}
	#endregion

	#region Screens
	public static void ShowAchievements()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	public static void ShowLeaderboard()
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI();
	}

	/// <summary>
	/// Today is the only scope the game asks for: the service's daily list.
	/// </summary>
	public static void ShowLeaderBoardsWithTimeScopeAndLeaderboard(GT_LeaderboardTimeScope scope, string leaderboardID)
	{
		PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID, LeaderboardTimeSpan.Daily);
	}

	/// <summary>
	/// The level's leaderboard id, with the level in two digits: 3 gives "gt2_lb_03".
	/// </summary>
	public static string FormatLeaderboardIDStr(int level)
	{
		return "gt2_lb_" + level.ToString("00");
	}
	#endregion

	#region Testing
	public static void TestAchievements(float value)
	{
		ReportAchievement("gt2_ac_qb_rookie", value);
	}

	public static void TestLeaderboards(float value)
	{
		ReportScore((long)value, FormatLeaderboardIDStr(1));
	}
	#endregion
}

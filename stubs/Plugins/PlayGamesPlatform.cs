// Stand-in for the Google Play Games plug-in's sign-in, achievements and leaderboards (PlayGamesPlatform).
// No service is reached: sign-in always succeeds, and what is reported while signed in is kept locally in
// <persistentDataPath>/PlayGames.json, as is the last native screen asked for (nothing is shown).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GooglePlayGames
{
	public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

	public class PlayGamesPlatform
	{
		class Record
		{
			public bool SignedIn { get; set; }
			public Dictionary<string, int> Steps { get; set; } = new Dictionary<string, int>();
			public List<string> Unlocked { get; set; } = new List<string>();
			public Dictionary<string, List<long>> Scores { get; set; } = new Dictionary<string, List<long>>();
		}

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate() { return Instance; }

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayGames.json"); } }

		static Record Load()
		{
			return File.Exists(FilePath) ? JsonSerializer.Deserialize<Record>(File.ReadAllText(FilePath)) : new Record();
		}

		/// <summary>Applies the change and saves; a report (signedInOnly) is dropped when nobody is signed in.</summary>
		static bool Change(Action<Record> change, bool signedInOnly = true)
		{
			Record r = Load();
			if (signedInOnly && !r.SignedIn)
				return false;
			change(r);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(r));
			return true;
		}

		public void Authenticate(Action<bool> callback)
		{
			Change(r => r.SignedIn = true, false);
			callback?.Invoke(true);
		}

		public bool IsAuthenticated() { return Load().SignedIn; }

		public void SignOut() { Change(r => r.SignedIn = false, false); }

		/// <summary>Unlocks an achievement (progress 100) or, below 100, reveals it (nothing kept).</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = Change(r => { if (progress >= 100.0 && !r.Unlocked.Contains(achievementID)) r.Unlocked.Add(achievementID); });
			callback?.Invoke(ok);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool ok = Change(r => r.Steps[achievementID] = GetSteps(r, achievementID) + steps);
			callback?.Invoke(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = Change(r =>
			{
				if (!r.Scores.ContainsKey(board))
					r.Scores[board] = new List<long>();
				r.Scores[board].Add(score);
			});
			callback?.Invoke(ok);
		}

		/// <summary>Clears the signed-in player's achievements (the service's tester reset).</summary>
		public void ResetAllAchievements(Action<bool> callback)
		{
			bool ok = Change(r => { r.Steps.Clear(); r.Unlocked.Clear(); });
			callback?.Invoke(ok);
		}

		public void ShowAchievementsUI() { }

		public void ShowLeaderboardUI() { }

		public void ShowLeaderboardUI(string leaderboardId, LeaderboardTimeSpan span) { }

		#region Read-back of what is kept locally

		public bool IsUnlocked(string achievementID) { return Load().Unlocked.Contains(achievementID); }

		public int GetSteps(string achievementID) { return GetSteps(Load(), achievementID); }

		public IList<long> GetScores(string board)
		{
			List<long> scores;
			return Load().Scores.TryGetValue(board, out scores) ? scores : new List<long>();
		}
		#endregion

		static int GetSteps(Record r, string id)
		{
			int steps;
			return r.Steps.TryGetValue(id, out steps) ? steps : 0;
		}
	}
}

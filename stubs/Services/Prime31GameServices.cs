// Stands in for the game-services plugin (Prime31 PlayGameServices): one local player signs in; submitted
// scores and achievements are kept and answered back through GPGManager's events, ranks computed
// from what was submitted; an achievement the game names while signed out is known to the service,
// still locked (time 0), as the service lists every achievement of the game. It also holds the
// cloud copy of the save (one string per key). All of it lives on the service's side, so it is kept
// in files beside the PlayerPrefs file (ServiceStandIn.getFile) and a later launch finds it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope { AllTime }

	public class GPGPlayerInfo
	{
		public string playerId;
		public string name;
	}

	public class GPGScore
	{
		public string leaderboardId;
		public string playerId;
		public string displayName;
		public long value;
		public long rank;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		public string name;
		public string achievementDescription;
		public double lastUpdatedTimestamp;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<string> reloadDataForKeySucceededEvent;
		public static event Action<string> reloadDataForKeyFailedEvent;
		public static event Action<string, bool> unlockAchievementSucceededEvent;
		public static event Action<string, string> unlockAchievementFailedEvent;
		public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static event Action<string, string> submitScoreFailedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;
		public static event Action<string, string> loadScoresFailedEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;
		public static event Action<int, string> loadCloudDataForKeySucceededEvent;
		public static event Action<string> loadCloudDataForKeyFailedEvent;

		static void send<T>(Func<T> e_, Action<T> call_) where T : class
		{
			ServiceStandIn.later(() => { T e = e_(); if (e != null) call_(e); });
		}

		internal static void authenticated(string id_) { send(() => authenticationSucceededEvent, e => e(id_)); send(() => reloadDataForKeySucceededEvent, e => e("GPGModelAllAchievementMetadataKey")); }
		internal static void unlocked(string id_, bool new_) { send(() => unlockAchievementSucceededEvent, e => e(id_, new_)); }
		internal static void unlockFailed(string id_, string error_) { send(() => unlockAchievementFailedEvent, e => e(id_, error_)); }
		internal static void submitted(string id_, Dictionary<string, object> d_) { send(() => submitScoreSucceededEvent, e => e(id_, d_)); }
		internal static void submitFailed(string id_, string error_) { send(() => submitScoreFailedEvent, e => e(id_, error_)); }
		internal static void scores(List<GPGScore> l_) { send(() => loadScoresSucceededEvent, e => e(l_)); }
		internal static void scoresFailed(string id_, string error_) { send(() => loadScoresFailedEvent, e => e(id_, error_)); }
		internal static void scoreMe(GPGScore s_) { send(() => loadCurrentPlayerLeaderboardScoreSucceededEvent, e => e(s_)); }
		internal static void scoreMeFailed(string id_, string error_) { send(() => loadCurrentPlayerLeaderboardScoreFailedEvent, e => e(id_, error_)); }
		internal static void cloud(int key_, string data_) { send(() => loadCloudDataForKeySucceededEvent, e => e(key_, data_)); }
		internal static void cloudFailed(string error_) { send(() => loadCloudDataForKeyFailedEvent, e => e(error_)); }
	}

	public static class PlayGameServices
	{
		const string sNotSignedIn = "not signed in";

		static bool bSignedIn;
		/// <summary>
		/// One fixed player with a fixed id and name, unlike the plugin, which reports the account
		/// that signed in.
		/// </summary>
		static GPGPlayerInfo mPlayer = new GPGPlayerInfo { playerId = "local_player", name = "Player" };
		// leaderboard id -> player id -> best score
		static Dictionary<string, Dictionary<string, long>> mScores = new Dictionary<string, Dictionary<string, long>>();
		// achievement id -> time unlocked, 0 while locked
		static Dictionary<string, double> mAchievements = new Dictionary<string, double>();

		const string sScoresFile = "gamescores.txt", sAchievementsFile = "achievements.txt";

		/// <summary>
		/// The client id and the three flags are ignored here, while the plugin uses them to set up
		/// the connection.
		/// </summary>
		public static void init(string client_id_, bool request_app_state_, bool fetch_metadata_, bool show_popups_)
		{
			ServiceStandIn.log("GameServices", "init");
			// What earlier launches sent: leaderboard, player, score; achievement, time.
			foreach (string[] l in ServiceStandIn.readLines(sScoresFile))
			{
				if (!mScores.ContainsKey(l[0]))
				{
					mScores[l[0]] = new Dictionary<string, long>();
				}
				mScores[l[0]][l[1]] = long.Parse(l[2]);
			}
			foreach (string[] l in ServiceStandIn.readLines(sAchievementsFile))
			{
				mAchievements[l[0]] = double.Parse(l[1], CultureInfo.InvariantCulture);
			}
		}

		static void save()
		{
			List<string> scores = new List<string>(), achievements = new List<string>();
			foreach (KeyValuePair<string, Dictionary<string, long>> b in mScores)
			{
				foreach (KeyValuePair<string, long> s in b.Value)
				{
					scores.Add(b.Key + "\t" + s.Key + "\t" + s.Value);
				}
			}
			foreach (KeyValuePair<string, double> a in mAchievements)
			{
				achievements.Add(a.Key + "\t" + a.Value.ToString(CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(ServiceStandIn.getFile(sScoresFile), scores);
			File.WriteAllLines(ServiceStandIn.getFile(sAchievementsFile), achievements);
		}

		public static void authenticate()
		{
			ServiceStandIn.log("GameServices", "authenticate");
			// Signed in when the answer arrives, in the same frame as the event.
			ServiceStandIn.later(() => bSignedIn = true);
			// Sign-in always succeeds here with no account chosen, so authenticationFailedEvent is
			// never raised, while the real service can fail.
			GPGManager.authenticated(mPlayer.playerId);
		}

		public static bool isSignedIn()
		{
			return bSignedIn;
		}

		public static void signOut()
		{
			ServiceStandIn.log("GameServices", "signOut");
			bSignedIn = false;
		}

		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			return bSignedIn ? mPlayer : null;
		}

		/// <summary>
		/// Only logs how many achievements are unlocked, where the plugin opens the achievements
		/// screen.
		/// </summary>
		public static void showAchievements()
		{
			ServiceStandIn.log("GameServices", "showAchievements: " + new List<double>(mAchievements.Values).FindAll(t_ => t_ > 0).Count + " unlocked");
		}

		/// <summary>
		/// show_notification_ is ignored here, while the plugin can show an unlock popup.
		/// </summary>
		public static void unlockAchievement(string id_, bool show_notification_)
		{
			if (!bSignedIn)
			{
				if (!mAchievements.ContainsKey(id_))
				{
					mAchievements[id_] = 0;
					save();
				}
				GPGManager.unlockFailed(id_, sNotSignedIn);
				return;
			}
			bool is_new = !mAchievements.ContainsKey(id_) || mAchievements[id_] <= 0;
			if (is_new)
			{
				mAchievements[id_] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
				save();
			}
			ServiceStandIn.log("GameServices", "unlockAchievement: " + id_ + ", new=" + is_new);
			GPGManager.unlocked(id_, is_new);
		}

		/// The achievements the service knows, each with the time it was unlocked (0 while locked).
		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
			foreach (KeyValuePair<string, double> a in mAchievements)
			{
				// The id stands in for the name and the description is empty, where the service
				// gives the text set up for the game.
				list.Add(new GPGAchievementMetadata { achievementId = a.Key, name = a.Key, achievementDescription = string.Empty, lastUpdatedTimestamp = a.Value });
			}
			return list;
		}

		/// <summary>
		/// tag_ is ignored, and the board keeps one best score per player.
		/// </summary>
		public static void submitScore(string leaderboard_id_, long score_, string tag_)
		{
			if (!bSignedIn)
			{
				GPGManager.submitFailed(leaderboard_id_, sNotSignedIn);
				return;
			}
			if (!mScores.ContainsKey(leaderboard_id_))
			{
				mScores[leaderboard_id_] = new Dictionary<string, long>();
			}
			Dictionary<string, long> board = mScores[leaderboard_id_];
			bool best = !board.ContainsKey(mPlayer.playerId) || board[mPlayer.playerId] < score_;
			if (best)
			{
				board[mPlayer.playerId] = score_;
				save();
			}
			ServiceStandIn.log("GameServices", "submitScore: " + leaderboard_id_ + " " + score_ + ", best=" + best);
			GPGManager.submitted(leaderboard_id_, new Dictionary<string, object> { { "newBest", best } });
		}

		/// The board, best first, ranked from 1.
		static List<GPGScore> getRanked(string leaderboard_id_)
		{
			List<GPGScore> list = new List<GPGScore>();
			if (mScores.ContainsKey(leaderboard_id_))
			{
				foreach (KeyValuePair<string, long> s in mScores[leaderboard_id_])
				{
					list.Add(new GPGScore { leaderboardId = leaderboard_id_, playerId = s.Key, displayName = (s.Key == mPlayer.playerId ? mPlayer.name : s.Key), value = s.Value });
				}
			}
			list.Sort((a_, b_) => b_.value.CompareTo(a_.value));
			for (int i = 0; i < list.Count; i++)
			{
				list[i].rank = i + 1;
			}
			return list;
		}

		/// <summary>
		/// The time scope and the social and centring flags are ignored, so the whole board comes
		/// back ranked by best score, where the plugin filters by them.
		/// </summary>
		public static void loadScoresForLeaderboard(string leaderboard_id_, GPGLeaderboardTimeScope scope_, bool social_, bool personal_centered_)
		{
			if (!bSignedIn)
			{
				GPGManager.scoresFailed(leaderboard_id_, sNotSignedIn);
				return;
			}
			GPGManager.scores(getRanked(leaderboard_id_));
		}

		/// <summary>
		/// scope_ and social_ are ignored here as well.
		/// </summary>
		public static void loadCurrentPlayerLeaderboardScore(string leaderboard_id_, GPGLeaderboardTimeScope scope_, bool social_)
		{
			GPGScore me = bSignedIn ? getRanked(leaderboard_id_).Find(s_ => s_.playerId == mPlayer.playerId) : null;
			if (me == null)
			{
				GPGManager.scoreMeFailed(leaderboard_id_, bSignedIn ? "no score" : sNotSignedIn);
				return;
			}
			GPGManager.scoreMe(me);
		}

		// ---- cloud copy of the save

		static string getCloudFile(int key_)
		{
			return ServiceStandIn.getFile("cloud" + key_ + ".txt");
		}

		/// Answers with the stored string (empty when there is none) through loadCloudDataForKeySucceededEvent.
		public static void loadCloudDataForKey(int key_)
		{
			if (!bSignedIn)
			{
				GPGManager.cloudFailed(sNotSignedIn);
				return;
			}
			string file = getCloudFile(key_);
			GPGManager.cloud(key_, File.Exists(file) ? File.ReadAllText(file) : string.Empty);
		}

		public static void updateCloudDataForKey(int key_, string data_)
		{
			if (!bSignedIn)
			{
				return;
			}
			ServiceStandIn.log("GameServices", "updateCloudDataForKey: " + key_ + ", " + data_.Length + " chars");
			File.WriteAllText(getCloudFile(key_), data_);
		}

		public static void deleteCloudDataForKey(int key_)
		{
			ServiceStandIn.log("GameServices", "deleteCloudDataForKey: " + key_);
			File.Delete(getCloudFile(key_));
		}
	}
}

/*
 * Wraps the Prime31 Play Games plugin in static methods. initialize() allocates per-level state,
 * subscribes the on...Event handlers to GPGManager events, picks the leaderboard ID table and
 * starts the plugin. Most other methods return early until it has run. Requests such as getScores,
 * getRankMe and postScore map a level index to a leaderboard ID. The plugin answers later through
 * the subscribed handlers, which map the ID back to an index, fill mScoresInfo or
 * bMeAlreadyGotForLevel and call the callbacks given to setCallbacks. Achievement sync merges
 * completion both ways between AchievementsManager.mAll and the remote metadata, and sign-in
 * outcomes are mirrored in Profile.bUserChoseLogOutOfGoogle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginGameServices
{
	/// <summary>
	/// Set only as the last step of initialize(). The guard at the top of nearly every method turns
	/// calls and plugin events that arrive before then into no-ops.
	/// </summary>
	private static bool bInitialized = false;
	
	/// <summary>
	/// The array index is the level index. getLeaderboardIndexByID searches it linearly, and the
	/// 0..9 range checks in the request methods match its 10 entries.
	/// </summary>
	private static string[] 
	sLeaderboardIDs;
	
	/// <summary>
	/// Per-level flag. getRankMe clears it and the first current-player score response sets it, so
	/// later responses for the same level are dropped until the next request.
	/// </summary>
	private static bool[]
	bMeAlreadyGotForLevel;
		
	/// <summary>
	/// Receives the level index whose mScoresInfo entry has just been refilled.
	/// </summary>
	private static System.Action<int>
	pAction_onGetScores;
	
	/// <summary>
	/// Receives a level index and a rank. The rank is -1 on failure, and the level index is -1 when
	/// a failed response names an unknown leaderboard.
	/// </summary>
	private static System.Action<int,int>
	pAction_onGetRankMe;
	
	private static System.Action 
	pAction_onAuthenticated;
	
	private static System.Action 
	pAction_onAchievementsSynched;
	
	/// <summary>
	/// ids, names and scores are parallel lists with one entry per received score, in response
	/// order. first_rank is the rank of the first entry, rank_me is the local player's rank if
	/// listed, and -1 means not known.
	/// </summary>
	public class ScoresInfo
	{
		public List<string> 
		ids;
		
		public List<string> 
		names;
		
		public List<int> 
		scores;
		
		public int 
		first_rank = -1;
		
		public int 
		rank_me = -1;
		
		public ScoresInfo()
		{
			ids = new List<string>();
			names = new List<string>();
			scores = new List<int>();
			first_rank = -1;
			rank_me = -1;
		}
	}
	
	/// <summary>
	/// One entry per level, allocated in initialize(). The same objects are cleared and refilled on
	/// each load, so references held by callers see new data.
	/// </summary>
	public static ScoresInfo[]
	mScoresInfo;
	
	/// <summary>
	/// Limits the sync triggered by a metadata reload to the first such reload. Nothing in this
	/// class clears it again, not even initialize().
	/// </summary>
	private static bool
	bSynchedAchievemeentsOnReloadDataEvent;
	
	/// <summary>
	/// Achievements waiting to be reported by processUnlockQueue. addUnlockQueue keeps duplicates
	/// out.
	/// </summary>
	private static List<VRAchievement>
	mUnlockQueue;
	
	public static void onAuthenticationSucceededEvent(string user_id_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onAuthenticationSucceededEvent: user_id=" + user_id_);
		
		// A successful sign-in cancels an earlier sign-out choice, so later
		// authenticate_Android(true) calls are no longer skipped.
		if(Profile.bUserChoseLogOutOfGoogle)
		{
			Profile.bUserChoseLogOutOfGoogle = false;
			Profile.save();
		}
		
		if(pAction_onAuthenticated != null)
			pAction_onAuthenticated();
	}
	
	public static void onAuthenticationFailedEvent(string error_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onAuthenticationFailedEvent: error=" + error_);
		
		// A failed sign-in is handled like a sign-out, which sets bUserChoseLogOutOfGoogle. Later
		// authenticate_Android(true) calls are then skipped until a sign-in succeeds.
		onUserSignedOut();
	}
	
	public static void onReloadDataForKeySucceededEvent(string key_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onReloadDataForKeySucceededEvent: key=" + key_);
		
		// At this points, the achievements metadata is available.
		// Unlock/lock achievements if needed
		if(key_ == "GPGModelAllAchievementMetadataKey" && !bSynchedAchievemeentsOnReloadDataEvent)
		{
			bSynchedAchievemeentsOnReloadDataEvent = true;
			requestSynchAchievements();
		}
	}
	
	public static void onReloadDataForKeyFailedEvent(string str_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onReloadDataForKeyFailedEvent: str=" + str_);
	}
	
	public static void onUnlockAchievementSucceededEvent(string id_, bool new_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onUnlockAchievementSucceededEvent: id=" + id_ + ", new=" + new_);
	}
	
	public static void onUnlockAchievementFailedEvent(string id_, string error_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onUnlockAchievementFailedEvent: id=" + id_ + ", error=" + error_);
	}
	
	/// <summary>
	/// Linear search by achievementId that returns the first match or null. Calling it for each
	/// local achievement makes the local sync pass cost local count times remote count.
	/// </summary>
	private static Prime31.GPGAchievementMetadata isAchievementInList(string id_, List<Prime31.GPGAchievementMetadata> list_)
	{
		if(!bInitialized)
			return null;
		
		foreach(Prime31.GPGAchievementMetadata item in list_)
		{
			if(item.achievementId == id_)
				return item;
		}
		
		return null;
	}
	
	/// <summary>
	/// Runs two passes. The local pass unlocks remotely, without a native notification, each
	/// completed local achievement whose remote entry has lastUpdatedTimestamp &lt;= 0. The remote
	/// pass forces local completion for each remote entry with a positive timestamp. For example,
	/// if local A is completed and remote A has timestamp 0, A is sent remotely; if remote B has a
	/// positive timestamp and local B is incomplete, B is completed locally. The counters only feed
	/// the final log line.
	/// </summary>
	private static void synchAchievements(List<Prime31.GPGAchievementMetadata> list_)
	{
		if(!bInitialized)
			return;
		
		// Either null list ends the sync before the completion callback, so
		// pAction_onAchievementsSynched fires only after both passes ran.
		if(AchievementsManager.mAll == null)
		{
			KitDebugInfo.d1("PluginGameServices.synchAchievements: local list is null");
			return;
		}
		
		if(list_ == null)
		{
			KitDebugInfo.d1("PluginGameServices.synchAchievements: received list is NULL");
			return;
		}
		
		Prime31.GPGAchievementMetadata data;
		VRAchievement ach;
		int i;
		
		int n_forced_locally = 0;
		int n_forced_remotely = 0;
		int n_not_found_locally = 0;
		int n_not_found_remotely = 0;
		
		// LOCAL
		for(i=0; i<AchievementsManager.mAll.Length; i++)
		{
			ach = AchievementsManager.mAll[i];
			if(ach.isCompleted())
			{
				data = isAchievementInList(ach.getID(), list_);
				if(data != null)
				{
					// A timestamp of zero or less is read as never unlocked on the server.
					if(data.lastUpdatedTimestamp <= 0.0)
					{
						// force complete remote
						completeAchievement(ach.getID(), false);
						n_forced_remotely++;
						KitDebugInfo.d1("PluginGameServices.synchAchievements: forced remotely [" + ach.getDescription() + "][" + ach.getID() + "]");
					}
				}
				else
				{
					KitDebugInfo.d1("PluginGameServices.synchAchievements: cannot find remote achievement with desc=[" + ach.getDescription() + "], id=[" + ach.getID() + "]");
					n_not_found_remotely++;
				}
			}
		}
		
		// REMOTE
		 foreach(Prime31.GPGAchievementMetadata data_ in list_)
		{
			// A positive timestamp is taken as remote completion. Entries without one are left
			// alone here.
			if(data_.lastUpdatedTimestamp > 0.0)
			{
				ach = AchievementsManager.getAchievement(AchievementsManager.mAll, data_.achievementId);
				if(ach != null)
				{
					if(!ach.isCompleted())
					{
						ach.forceSetCompletedAndUnblocked();
						n_forced_locally++;
						KitDebugInfo.d1("PluginGameServices.synchAchievements: forced locally [" + data_.achievementDescription + "][" + data_.name + "][" + data_.achievementId + "]");
					}
				}
				else
				{
					KitDebugInfo.d1("PluginGameServices.synchAchievements: cannot get local achievement with id=[" + data_.achievementId + "], name=[" + data_.name + "], description=[" + data_.achievementDescription + "]");
					n_not_found_locally++;
				}
			}
		}
		
		KitDebugInfo.d1("PluginGameServices.synchAchievements: DONE, n_forced_locally=" + n_forced_locally + ", n_forced_remotely=" + n_forced_remotely + ", n_not_found_locally=" + n_not_found_locally + ", n_not_found_remotely=" + n_not_found_remotely);
		
		if(pAction_onAchievementsSynched != null)
			pAction_onAchievementsSynched();
	}
	
	/// <summary>
	/// Returns the position in sLeaderboardIDs, or -1 for a null, empty or unknown id.
	/// </summary>
	private static int getLeaderboardIndexByID(string id_)
	{
		if(!bInitialized)
			return -1;
		
		if(string.IsNullOrEmpty(id_))
			return -1;
		
		for(int i=0; i<sLeaderboardIDs.Length; i++)
		{
			if(sLeaderboardIDs[i] == id_)
				return i;
		}
		return -1;
	}
	
	public static void onSubmitScoreSucceededEvent(string id_, Dictionary<string, object> d_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onSubmitScoreSucceededEvent: id=" + id_);
	}
	
	public static void onSubmitScoreFailedEvent(string id_, string error_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onSubmitScoreFailedEvent: id=" + id_ + ", error=" + error_);
	}
	
	public static void onLoadScoresSucceededEvent(List<Prime31.GPGScore> list_)
	{
		if(!bInitialized)
			return;
		
		if(list_ == null)
		{
			KitDebugInfo.d1("PluginGameServices.onLoadScoresSucceededEvent: list is NULL");
			return;
		}
		
		if(list_.Count == 0)
		{
			KitDebugInfo.d1("PluginGameServices.onLoadScoresSucceededEvent: list is empty");
			return;
		}
		
		// All scores in one response are assumed to belong to one leaderboard, and the first
		// entry's leaderboardId selects the level.
		int level_id = getLeaderboardIndexByID(list_[0].leaderboardId);
		if(level_id == -1)
		{
			KitDebugInfo.d1("PluginGameServices.onLoadScoresSucceededEvent: cannot find leaderboard=" + list_[0].leaderboardId);
			return;
		}
		
		KitDebugInfo.d1("PluginGameServices.onLoadScoresSucceededEvent: got " + list_.Count + " scores BEGIN");
		
		string my_id = getUserIDMe();
		
		ScoresInfo r = mScoresInfo[level_id];
		// Clearing before the loop keeps a reload from appending to the previous results for this
		// level.
		r.ids.Clear();
		r.names.Clear();
		r.scores.Clear();
		r.first_rank = -1;
		r.rank_me = -1;
		 
		foreach(Prime31.GPGScore score in list_)
		{
			KitDebugInfo.d1("   name=" + score.displayName + ", id=" + score.playerId + ", score=" + score.value + ", rank=" + score.rank);
			 
			r.ids.Add(score.playerId);
			r.names.Add(score.displayName);
			r.scores.Add((int)score.value);
			
			// first_rank comes from the first entry in list order, not from the lowest rank value.
			if(r.first_rank == -1)
				r.first_rank = (int)score.rank;
			
			// If getUserIDMe returned an empty string, or the player is not in this page of
			// scores, rank_me stays -1.
			if(score.playerId == my_id)
			{
				r.rank_me = (int)score.rank;
			}
			
		}
		
		if(pAction_onGetScores != null)
			pAction_onGetScores(level_id);
		
		KitDebugInfo.d1("PluginGameServices.onLoadScoresSucceededEvent: scores END");
	}
	
	public static void onLoadScoresFailedEvent(string id_, string error_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onLoadScoresFailedEvent: id=" + id_ + ", error=" + error_);
	}
	
	public static void onLoadCurrentPlayerLeaderboardScoreSucceeded(Prime31.GPGScore score_)
	{
		if(!bInitialized)
			return;
		
		if(score_ == null)
		{
			KitDebugInfo.d1("PluginGameServices.onLoadCurrentPlayerLeaderboardScoreSucceeded score is NULL");
			return;
		}
		
		int level_id = getLeaderboardIndexByID(score_.leaderboardId);
		// Also rejects indexes at or beyond Defines.nLevels, which would fall outside
		// bMeAlreadyGotForLevel.
		if(level_id < 0 || level_id >= Defines.nLevels)
		{
			KitDebugInfo.d1("PluginGameServices.onLoadCurrentPlayerLeaderboardScoreSucceeded: cannot find leaderboard with id=" + score_.leaderboardId);
			return;
		}
		
		if(bMeAlreadyGotForLevel[level_id])
		{
			KitDebugInfo.d1("PluginGameServices.onLoadCurrentPlayerLeaderboardScoreSucceeded: already got rank me for level=" + level_id);
			return;
		}
		
		if(score_ != null)
		{
			KitDebugInfo.d("PluginGameServices.onLoadCurrentPlayerLeaderboardScoreSucceeded: id=" + score_.playerId + ", name=" + score_.displayName + ", score=" + score_.value + ", rank=" + score_.rank + ", level=" + level_id);
			
			int rank = (int)score_.rank;
			
			bMeAlreadyGotForLevel[level_id] = true;
			
			if(pAction_onGetRankMe != null)
				pAction_onGetRankMe(level_id, rank);
		}
		else
		{
			if(pAction_onGetRankMe != null)
				pAction_onGetRankMe(level_id, -1);
		}
	}
	
	public static void onLoadCurrentPlayerLeaderboardScoreFailed(string id_, string error_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onLoadCurrentPlayerLeaderboardScoreFailed: id=" + id_ + ", error=" + error_);
		
		if(pAction_onGetRankMe != null)
		{
			// The level index is resolved only here, so an unknown id reaches the callback as (-1,
			// -1).
			int level_id = getLeaderboardIndexByID(id_);
			pAction_onGetRankMe(level_id, -1);
		}
	}
	
	public static void initialize()
	{
		KitDebugInfo.d1("PluginGameServices.initialize...");
		
		// Per-level state is allocated and callbacks are reset before the events are subscribed
		// and bInitialized is set. Any earlier setCallbacks call is therefore lost, because
		// setCallbacks only takes effect after this.
		bMeAlreadyGotForLevel = new bool[Defines.nLevels];
		for(int i=0; i<Defines.nLevels; i++)
			bMeAlreadyGotForLevel[i] = false;
		
		mUnlockQueue = new List<VRAchievement>();
	
		pAction_onGetScores = null;
		pAction_onGetRankMe = null;
		pAction_onAuthenticated = null;
		pAction_onAchievementsSynched = null;
		
		mScoresInfo = new ScoresInfo[Defines.nLevels];
		for(int i=0; i<Defines.nLevels; i++)
			mScoresInfo[i] = new ScoresInfo();
		
		Prime31.GPGManager.authenticationSucceededEvent += onAuthenticationSucceededEvent;
		Prime31.GPGManager.authenticationFailedEvent += onAuthenticationFailedEvent;
		Prime31.GPGManager.unlockAchievementSucceededEvent += onUnlockAchievementSucceededEvent;
		Prime31.GPGManager.unlockAchievementFailedEvent += onUnlockAchievementFailedEvent;
		Prime31.GPGManager.submitScoreSucceededEvent += onSubmitScoreSucceededEvent;
		Prime31.GPGManager.submitScoreFailedEvent += onSubmitScoreFailedEvent;
		Prime31.GPGManager.loadScoresSucceededEvent += onLoadScoresSucceededEvent;
		Prime31.GPGManager.loadScoresFailedEvent += onLoadScoresFailedEvent;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += onLoadCurrentPlayerLeaderboardScoreSucceeded;
		Prime31.GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += onLoadCurrentPlayerLeaderboardScoreFailed;
		Prime31.GPGManager.reloadDataForKeySucceededEvent += onReloadDataForKeySucceededEvent;
		Prime31.GPGManager.reloadDataForKeyFailedEvent += onReloadDataForKeyFailedEvent;
		
		if(DebugInfo.bUseTestIDs)
		{
			sLeaderboardIDs = new string[10]{
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx",
				"xxxxxxxxxxxxx"
			};
		}
		else
		{
			sLeaderboardIDs = new string[10]{
				"YOUR_LEADERBOARD_ID_0",
				"YOUR_LEADERBOARD_ID_1",
				"YOUR_LEADERBOARD_ID_2",
				"YOUR_LEADERBOARD_ID_3",
				"YOUR_LEADERBOARD_ID_4",
				"YOUR_LEADERBOARD_ID_5",
				"YOUR_LEADERBOARD_ID_6",
				"YOUR_LEADERBOARD_ID_7",
				"YOUR_LEADERBOARD_ID_8",
				"YOUR_LEADERBOARD_ID_9"
			};
		}
		
		Prime31.PlayGameServices.init(string.Empty, true, true, true);
		
		bInitialized = true;
	}
	
	/// <summary>
	/// Must run after initialize(), which both enables it and nulls every callback. Passing null
	/// for one callback simply disables that notification.
	/// </summary>
	public static void setCallbacks(System.Action<int> onGetScores_, System.Action<int, int> onGetRankMe_, System.Action onAuthenticated_, System.Action onAchievementsSynched_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.setCallbacks");
		
		pAction_onGetScores = onGetScores_;
		pAction_onGetRankMe = onGetRankMe_;
		pAction_onAuthenticated = onAuthenticated_;
		pAction_onAchievementsSynched = onAchievementsSynched_;
	}
	
	public static bool isInitialized()
	{
		return bInitialized;
	}
	
	/// <summary>
	/// Returns early when the debug flag is set, when already signed in, or, with
	/// check_manual_sign_out_ true, after the user chose to sign out. Otherwise it starts sign-in,
	/// and the result arrives through the authentication events.
	/// </summary>
	public static void authenticate_Android(bool check_manual_sign_out_)
	{
		if(!bInitialized)
			return;
			
		if(DebugInfo.bDontAuthenticateGameServices)
			return;
		
		if(isAuthenticated())
		{
			KitDebugInfo.d1("PluginGameServices.authenticate_Android: already authenticated");
			return;
		}
		
		if(check_manual_sign_out_ && Profile.bUserChoseLogOutOfGoogle)
		{
			KitDebugInfo.d1("PluginGameServices.authenticate_Android: ignoring because bUserChoseLogOutOfGoogle");
			return;
		}
		
		KitDebugInfo.d1("PluginGameServices.authenticate_Android...");
		Prime31.PlayGameServices.authenticate();
	}
	
	public static void authenticate_iOS()
	{
	}
	
	public static bool isAuthenticated()
	{
		if(!bInitialized)
			return false;
		
		return Prime31.PlayGameServices.isSignedIn();
	}
	
	public static void logout()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.logout");
		
		Prime31.PlayGameServices.signOut();
	}
	
	/// <summary>
	/// Null or empty ids are logged and dropped before reaching the plugin.
	/// </summary>
	public static void completeAchievement(string id_, bool native_notification_)
	{
		if(!bInitialized)
			return;
		
		if(string.IsNullOrEmpty(id_))
		{
			KitDebugInfo.d1("PluginGameServices.completeAchievement: invalid id = " + id_);
			return;
		}
		
		KitDebugInfo.d1("PluginGameServices.completeAchievement: " + id_);

		Prime31.PlayGameServices.unlockAchievement(id_, native_notification_);
	}
	
	public static void resetAchievements_iOS()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.resetAchievements_iOS...");
	}
	
	public static void showAchievements()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.showAchievements...");
		Prime31.PlayGameServices.showAchievements();
	}
	
	/// <summary>
	/// Reads the metadata synchronously from the plugin. A null result makes synchAchievements log
	/// and return without firing its callback.
	/// </summary>
	public static void requestSynchAchievements()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.requestSynchAchievements...");
		List<Prime31.GPGAchievementMetadata> metadata = Prime31.PlayGameServices.getAllAchievementMetadata();
		synchAchievements(metadata);
	}
	
	/// <summary>
	/// Contains uses the VRAchievement equality, so an achievement already queued is not added
	/// twice.
	/// </summary>
	public static void addUnlockQueue(VRAchievement a_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.addUnlockQueue");
		if(!mUnlockQueue.Contains(a_))
			mUnlockQueue.Add(a_);
	}
	
	/// <summary>
	/// Only achievements that are completed at this point are reported, with a native notification.
	/// The queue is cleared in any case, so incomplete ones are dropped rather than kept for later.
	/// </summary>
	public static void processUnlockQueue()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.processUnlockQueue");
		
		foreach(VRAchievement a in mUnlockQueue)
		{
			if(a.isCompleted())
				completeAchievement(a.getID(), true);
		}
		
		mUnlockQueue.Clear();
	}
	
	/// <summary>
	/// Indexes outside 0..9 are ignored. The int score is widened to long for the plugin.
	/// </summary>
	public static void postScore(int level_index_, int score_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.postScore: level_index=" + level_index_ + ", score=" + score_);
		
		if(level_index_ < 0 || level_index_ > 9)
			return;
		
		Prime31.PlayGameServices.submitScore(sLeaderboardIDs[level_index_], (long)score_, string.Empty);
	}
	
	public static void getRankMe(int level_index_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.getRankMe: level=" + level_index_);
		
		if(level_index_ < 0 || level_index_ > 9)
			return;
		
		// Clearing the flag lets the next current-player score response for this level through the
		// duplicate check.
		bMeAlreadyGotForLevel[level_index_] = false;
		
		Prime31.PlayGameServices.loadCurrentPlayerLeaderboardScore(sLeaderboardIDs[level_index_], Prime31.GPGLeaderboardTimeScope.AllTime, false);
	}
	
	public static void getScores(int level_index_, int rank_interval_start_, int rank_interval_length_)
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.getScores: start=" + rank_interval_start_ + ", length=" + rank_interval_length_ + ", level=" + level_index_);
		
		if(level_index_ < 0 || level_index_ > 9)
			return;
		
		// Asks for all-time scores, and the answer arrives in onLoadScoresSucceededEvent.
		Prime31.PlayGameServices.loadScoresForLeaderboard(sLeaderboardIDs[level_index_], Prime31.GPGLeaderboardTimeScope.AllTime, false, true);
	}
	
	/// <summary>
	/// Returns an empty string before initialize() or when the plugin has no local player info.
	/// </summary>
	public static string getUserIDMe()
	{
		if(!bInitialized)
			return string.Empty;
		
		Prime31.GPGPlayerInfo info = Prime31.PlayGameServices.getLocalPlayerInfo();
		if(info == null)
			return string.Empty;
		
		return info.playerId;
	}
	
	public static void onUserSignedOut()
	{
		if(!bInitialized)
			return;
		
		KitDebugInfo.d1("PluginGameServices.onUserSignedOut");
		// Saves the sign-out choice so that authenticate_Android(true) skips automatic sign-in on
		// later runs.
		GameManager.bPlayServicesWasSignedInOpeningAchievements = false;
		Profile.bUserChoseLogOutOfGoogle = true;
		Profile.save();
	}
}

/*
 * Every event reaches the SDK as a name and a string-to-string map built by logEvent. Info's
 * fields are static, so each screen's reset call (onCustomizeShow, onIAPOpened, onResultShow) has
 * to run when that screen opens, before its clicks and changes are counted. Otherwise the matching
 * log call sends values left over from the last time that screen was shown.
 */
using System.Collections.Generic;

/// <summary>
/// Analytics through its SDK (FlurryAgent). Info gathers what happens while a screen is open; the
/// log calls send one event when the screen closes, with what Info gathered.
/// </summary>
public class PluginFlurry
{
	private const string sApiKey = "YOUR_FLURRY_API_KEY";

	public static class Info
	{
		public static int nCustomizeChanges;

		public static bool bIAPPackAvailable;
		public static bool bIAPPackClicked;
		public static int nIAPButtonsClicked;

		public static bool bResultAdAvailable;
		public static bool bResultClickAd;
		public static bool bResultClickDoubleCoins;
		public static bool bResultClickInvite;
		public static int nResultFBLeaderboardEntries;

		public static void onCustomizeShow()				{ nCustomizeChanges = 0; }
		public static void onCustomizeChanged()				{ nCustomizeChanges++; }

		public static void onIAPOpened()					{ bIAPPackAvailable = false; bIAPPackClicked = false; nIAPButtonsClicked = 0; }
		public static void onIAPPackAvailable()				{ bIAPPackAvailable = true; }
		public static void onIAPPackClicked()				{ bIAPPackClicked = true; }
		public static void onIAPButtonClicked()				{ nIAPButtonsClicked++; }

		public static void onResultShow()
		{
			bResultAdAvailable = false;
			bResultClickAd = false;
			bResultClickDoubleCoins = false;
			bResultClickInvite = false;
			// -1 means no leaderboard update came while the screen was open, which the event can
			// tell apart from an update with 0 entries.
			nResultFBLeaderboardEntries = -1;
		}
		public static void onResultAdAvailable()			{ bResultAdAvailable = true; }
		public static void onResultClickAd()				{ bResultClickAd = true; }
		public static void onResultClickDoubleCoins()		{ bResultClickDoubleCoins = true; }
		public static void onResultClickInvite()			{ bResultClickInvite = true; }
		public static void onResultFBLeaderboardUpdate(int entries_)	{ nResultFBLeaderboardEntries = entries_; }
	}

	public static void initialize()
	{
		KitDebugInfo.d("PluginFlurry.initialize");

		FlurryAgent.StartSession(sApiKey);
	}

	/// <summary>
	/// key_value_ is read in pairs, key then value: five arguments give two entries and the fifth
	/// is dropped, since the loop needs both items of a pair. Both sides are turned into strings,
	/// so a bool is sent as "True" or "False". A key that appears twice keeps its last value.
	/// </summary>
	private static void logEvent(string name_, params object[] key_value_)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		for (int i = 0; i + 1 < key_value_.Length; i += 2)
		{
			parameters[key_value_[i].ToString()] = key_value_[i + 1].ToString();
		}

		KitDebugInfo.d("PluginFlurry.logEvent: " + name_);

		FlurryAgent.LogEvent(name_, parameters);
	}

	public static void logCustomizeClosed(bool bought_)
	{
		// changes counts the onCustomizeChanged calls since the last onCustomizeShow.
		logEvent("Customize Closed", "bought", bought_, "changes", Info.nCustomizeChanges);
	}

	public static void logFBButton()
	{
		logEvent("FB Button");
	}

	/// The currency button opened the shop.
	public static void logIAPButtonConversion()
	{
		logEvent("IAP Button Conversion", "sessions", Profile.getSessions());
	}

	public static void logIAPClosed()
	{
		logEvent("IAP Closed", "packAvailable", Info.bIAPPackAvailable, "packClicked", Info.bIAPPackClicked, "buttonsClicked", Info.nIAPButtonsClicked);
	}

	public static void logMoreClosedNone()
	{
		logEvent("More Closed", "choice", "none");
	}

	/// choice_: 1 Yes, 2 No, 3 Again, 4 closed without pressing a button.
	public static void logRateClosed(int choice_)
	{
		logEvent("Rate Closed", "choice", choice_);
	}

	public static void logResultClosed()
	{
		logEvent("Result Closed", "adAvailable", Info.bResultAdAvailable, "clickAd", Info.bResultClickAd,
				"clickDoubleCoins", Info.bResultClickDoubleCoins, "clickInvite", Info.bResultClickInvite,
				"fbLeaderboardEntries", Info.nResultFBLeaderboardEntries);
	}

	public static void logRunEnded()
	{
		// The level goes out one-based, so level index 0 is sent as 1.
		logEvent("Run Ended", "level", Profile.getLastLevelLoaded() + 1, "runs", Profile.getRunsPlayed());
	}

	public static void logSuperPackClosed(bool bought_)
	{
		logEvent("Super Pack Closed", "bought", bought_);
	}
}

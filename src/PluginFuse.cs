using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ads, remote configuration and events through the ads SDK (FuseSDK). Starts after the age gate. An
/// interstitial is shown at the end of a run and on-demand coins from the result screen; both give
/// coins when the SDK reports the reward, after the ad has closed.
/// </summary>
public class PluginFuse
{
	public enum TutorialStep
	{
		Step_0001EnterGameplay = 1,
		Step_0002UpgradeFirstCar = 2,
		Step_0004UnlockedSecondCar = 4,
		Step_0006UnlockedSecondLevel = 6,
	}

	private const string sAppKey = "YOUR_FUSE_APP_KEY";
	private const string sZoneInterstitial = "Interstitial";
	private const string sZoneOnDemandCoins = "OnDemandCoins";

	private static bool bInitialized;

	public static void initialize()
	{
		KitDebugInfo.d("PluginFuse.initialize");

		// Once per process: the session and the handlers outlive a reload of the scene.
		if (bInitialized)
		{
			return;
		}

		FuseSDK.GameConfigurationReceived += onGameConfigurationReceived;
		FuseSDK.AdDidShow += onAdDidShow;
		FuseSDK.AdWillClose += onAdWillClose;
		FuseSDK.RewardedAdCompleted += onRewardedAdCompleted;

		FuseSDK.StartSession(sAppKey);

		bInitialized = true;
	}

	// ---- remote configuration

	public static Dictionary<string, string> getConfiguration()
	{
		if (!bInitialized)
		{
			return null;
		}

		return FuseSDK.GetGameConfiguration();
	}

	private static void onGameConfigurationReceived()
	{
		KitDebugInfo.d("PluginFuse.onGameConfigurationReceived");

		// DefinesRemote applies the values and then calls GameManager.onGameConfigurationSetFromFuse.
		DefinesRemote.assureInitializedFromFuse("PluginFuse.onGameConfigurationReceived");
	}

	// ---- ads

	public static void checkAdAvailableInterstitialAndPreLoad()
	{
		if (!bInitialized)
		{
			return;
		}

		if (!FuseSDK.IsAdAvailableForZoneID(sZoneInterstitial))
		{
			FuseSDK.PreloadAdForZoneID(sZoneInterstitial);
		}
	}

	public static bool isAdAvailable_OnDemand_Coins()
	{
		return bInitialized && FuseSDK.IsAdAvailableForZoneID(sZoneOnDemandCoins);
	}

	/// False when no ad can be shown; the caller then finishes at once.
	public static bool showAd_Interstitial()
	{
		if (DebugInfo.bNeverShowInterstitialAds)
		{
			return false;
		}

		return showAd(sZoneInterstitial);
	}

	public static bool showAd_OnDemand_Coins()
	{
		return showAd(sZoneOnDemandCoins);
	}

	private static bool showAd(string zone_)
	{
		if (!bInitialized || !FuseSDK.IsAdAvailableForZoneID(zone_))
		{
			KitDebugInfo.d("PluginFuse.showAd: not available, zone=" + zone_);
			return false;
		}

		KitDebugInfo.d("PluginFuse.showAd: zone=" + zone_);

		UIManager.onShowingAdNotification(true);
		FuseSDK.ShowAdForZoneID(zone_);
		return true;
	}

	private static void onAdDidShow(string zone_)
	{
		KitDebugInfo.d("PluginFuse.onAdDidShow: zone=" + zone_);

		// The ad is on screen, so only its close ends it, however long it runs.
		if (zone_ == sZoneInterstitial)
		{
			UIManager.resetShowInterstitialAdSafeCheck();
		}
	}

	private static void onAdWillClose(string zone_)
	{
		KitDebugInfo.d("PluginFuse.onAdWillClose: zone=" + zone_);

		UIManager.onShowingAdNotification(false);

		if (zone_ == sZoneInterstitial)
		{
			UIManager.finishedShowInterstitialAd();
		}
	}

	/// Comes after the close, so the screen that follows the interstitial shows the reward popup.
	private static void onRewardedAdCompleted(string zone_)
	{
		int reward = (zone_ == sZoneInterstitial) ? Prices.getWatchRewardAmount_Interstitial() : Prices.getWatchRewardAmount_OnDemand();

		KitDebugInfo.d("PluginFuse.onRewardedAdCompleted: zone=" + zone_ + ", reward=" + reward);

		if (reward <= 0)
		{
			return;
		}

		Profile.addCoins(reward, UIDefines.fResultIncrementDuration);
		Profile.save();

		// The result screen's earned label counts the ad's coins too (nothing while it is not up).
		UIManager.pThis.moduleResult.startTweenEarnedInRun(reward);
		UIManager.showPopupAdReward(reward);
	}

	// ---- events

	private static void registerEvent(string name_, Dictionary<string, object> values_)
	{
		KitDebugInfo.d("PluginFuse.registerEvent: " + name_);

		FuseSDK.RegisterEvent(name_, values_);
	}

	public static void event_AdsExplained(int shown_, bool watched_, bool bought_no_ads_, bool closed_, bool interrupted_)
	{
		registerEvent("AdsExplained", new Dictionary<string, object> { { "shown", shown_ }, { "watched", watched_ }, { "boughtNoAds", bought_no_ads_ }, { "closed", closed_ }, { "interrupted", interrupted_ } });
	}

	public static void event_CoinBoost(int level_index_)
	{
		registerEvent("CoinBoost", new Dictionary<string, object> { { "level", level_index_ + 1 } });
	}

	public static void event_Tutorial(TutorialStep step_, float seconds_since_last_step_)
	{
		registerEvent("Tutorial", new Dictionary<string, object> { { "step", step_.ToString() }, { "seconds", (int)seconds_since_last_step_ } });
	}
}

// Stands in for the ads and remote-configuration SDK (FuseSDK): once the session starts, every ad zone has
// an ad; an ad asked for shows at once and closes on the next frame, then reports its reward. The game
// configuration answers with mConfiguration: the `key=value` lines of the file that the setting
// REMOTE_CONFIG_FILE names, read at the session's start (no values when unset), and what a test puts
// there. Events and purchases are logged.
using System;
using System.Collections.Generic;
using System.IO;

public static class FuseSDK
{
	public static event Action GameConfigurationReceived;
	public static event Action<string> AdDidShow;
	public static event Action<string> AdWillClose;
	public static event Action<string> RewardedAdCompleted;

	static bool bSessionStarted;
	public static Dictionary<string, string> mConfiguration = new Dictionary<string, string>();

	public static void StartSession(string app_key_)
	{
		ServiceStandIn.log("Ads", "StartSession");
		bSessionStarted = true;
		string file = Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE");
		if (!string.IsNullOrEmpty(file))
		{
			foreach (string l in File.ReadAllLines(file))
			{
				int i = l.IndexOf('=');
				if (i > 0)
				{
					mConfiguration[l.Substring(0, i).Trim()] = l.Substring(i + 1).Trim();
				}
			}
		}
		ServiceStandIn.later(() => { if (GameConfigurationReceived != null) GameConfigurationReceived(); });
	}

	public static Dictionary<string, string> GetGameConfiguration()
	{
		return new Dictionary<string, string>(mConfiguration);
	}

	public static bool IsAdAvailableForZoneID(string zone_)
	{
		return bSessionStarted;
	}

	public static void PreloadAdForZoneID(string zone_)
	{
		ServiceStandIn.log("Ads", "PreloadAdForZoneID: " + zone_);
	}

	public static void ShowAdForZoneID(string zone_)
	{
		ServiceStandIn.log("Ads", "ShowAdForZoneID: " + zone_);
		if (AdDidShow != null) AdDidShow(zone_);
		ServiceStandIn.later(() =>
		{
			if (AdWillClose != null) AdWillClose(zone_);
			if (RewardedAdCompleted != null) RewardedAdCompleted(zone_);
		});
	}

	public static void RegisterEvent(string name_, Dictionary<string, object> values_)
	{
		string s = name_;
		foreach (KeyValuePair<string, object> v in values_)
		{
			s += " " + v.Key + "=" + v.Value;
		}
		ServiceStandIn.log("Ads", "RegisterEvent: " + s);
	}

	public static void RegisterAndroidInAppPurchase(Prime31.GooglePurchase.GooglePurchaseState state_, string token_, string product_id_, string order_id_, DateTime time_, string payload_, double price_, string currency_)
	{
		ServiceStandIn.log("Ads", "RegisterAndroidInAppPurchase: " + product_id_ + " " + state_ + " " + price_);
	}
}

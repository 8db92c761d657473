using UnityEngine;

/// <summary>
/// The coin-pack sale and the offer-pack timers, in seconds of game time. A new sale starts when the
/// remote sale counter differs from the one the profile last saw: the remote pack index and extra
/// percent then hold for the remote sale duration. The offer pack runs in turns: on for its remote
/// on-duration, off for its off-duration. initialize runs before the profile loads them, and
/// setUpTimers once the remote configuration is known.
/// </summary>
public class Timers
{
	private static float fTimerSale;
	private static float fTimerPack;
	private static bool bPackOn;

	public static void initialize()
	{
		fTimerSale = 0f;
		fTimerPack = 0f;
		bPackOn = false;
	}

	public static void setUpTimers()
	{
		// The default counter (-1) is no sale: before the remote configuration arrives it keeps the
		// profile's sale running.
		if (DefinesRemote.nSaleCounter != -1 && DefinesRemote.nSaleCounter != Profile.nCoinPackSaleCounter)
		{
			Profile.nCoinPackSaleCounter = DefinesRemote.nSaleCounter;
			Profile.nCurrentCoinPackSaleIndex = DefinesRemote.nSalePackIndex;
			Profile.nCurrentCoinPackSalePercentExtra = DefinesRemote.nSalePercentExtra;
			fTimerSale = DefinesRemote.getDuration_SaleDuration();

			KitDebugInfo.d("Timers.setUpTimers: new sale, pack=" + Profile.nCurrentCoinPackSaleIndex +
				", extra=" + Profile.nCurrentCoinPackSalePercentExtra + "%, seconds=" + fTimerSale);
		}

		if (fTimerPack <= 0f)
		{
			bPackOn = true;
			fTimerPack = DefinesRemote.getDuration_PackDurationOn();
		}
	}

	public static void udpate(float delta_)
	{
		fTimerSale = Mathf.Max(0f, fTimerSale - delta_);

		fTimerPack -= delta_;
		if (fTimerPack <= 0f)
		{
			bPackOn = !bPackOn;
			fTimerPack = bPackOn ? DefinesRemote.getDuration_PackDurationOn() : DefinesRemote.getDuration_PackDurationOff();
		}
	}

	public static bool isCoinPackSaleInProgress()
	{
		return fTimerSale > 0f && Profile.nCurrentCoinPackSalePercentExtra > 0 &&
			Profile.nCurrentCoinPackSaleIndex >= 0 && Profile.nCurrentCoinPackSaleIndex < Profile.mItemCoinPack.Length;
	}

	public static bool isCoinPackSaleInProgress(ShopItem item_)
	{
		return isCoinPackSaleInProgress() && Profile.mItemCoinPack[Profile.nCurrentCoinPackSaleIndex] == item_;
	}

	/// <summary>
	/// True while the offer pack is in its on turn.
	/// </summary>
	public static bool isSuperPackOn()
	{
		return bPackOn;
	}

	public static string getTimerStringCoinPackSale()
	{
		return getTimerString(fTimerSale);
	}

	/// <summary>
	/// The time left of the pack's on turn; empty while it is off.
	/// </summary>
	public static string getTimerStringSuperPack()
	{
		return bPackOn ? getTimerString(fTimerPack) : string.Empty;
	}

	/// <summary>
	/// "h:mm:ss" from an hour up, else "mm:ss". 3725 seconds give "1:02:05".
	/// </summary>
	static string getTimerString(float seconds_)
	{
		int n = Mathf.CeilToInt(seconds_);
		string s = (n / 60 % 60).ToString("00") + ":" + (n % 60).ToString("00");

		return (n >= 3600) ? (n / 3600) + ":" + s : s;
	}

	public static void save()
	{
		StorageBase.saveFloat(Profile.sID_mTimerValueSale, fTimerSale);
		StorageBase.saveFloat(Profile.sID_mTimerValuePack, fTimerPack);
		StorageBase.saveBool(Profile.sID_mTimerOnPack, bPackOn);
	}

	public static void load()
	{
		fTimerSale = StorageBase.loadFloat(Profile.sID_mTimerValueSale, fTimerSale);
		fTimerPack = StorageBase.loadFloat(Profile.sID_mTimerValuePack, fTimerPack);
		bPackOn = StorageBase.loadBool(Profile.sID_mTimerOnPack, bPackOn);
	}
}

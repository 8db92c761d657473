/*
 * Holds the player's persistent game state as static fields: shop items for cars, levels, coin
 * packs and three one-off money purchases, plus the coin balance and its running totals, settings,
 * tutorial progress, and many UI and purchase counters. initialize builds the item arrays from
 * Defines and Prices and resets every field. It must run before any method that indexes mItemCar
 * or mItemLevel, and before load, which writes into the items it created. save and loadActual walk
 * the same short string keys between StorageBase begin and end calls. loadBestValues instead
 * merges a cloud save into memory: most counters keep the larger value, the three flags only turn
 * true, and coins follow whichever side has the larger transaction total.
 * getBestValuesBetweenLocalAndCloudSaves drives that merge and saves when anything changed.
 */
using UnityEngine;

public class Profile
{
	/// <summary>
	/// Short storage keys, one per saved value. save, loadActual and loadActualBestValues must use
	/// the same key for the same field, so changing a value here leaves data already stored under
	/// the old key unread.
	/// </summary>
	public const string sID_mItemNoAds = "af";
	public const string sID_mItemOfferPack = "ag";

	public const string sID_CarItem_fCustomColorSliderValue1	= "a";
	public const string sID_CarItem_fCustomColorSliderValue2	= "b";
	public const string sID_CarUpgrade_nUpgrades				= "c";
	public const string sID_ShopItem_bLocked					= "d";
	public const string sID_CarItem_mUpgrades					= "e";
	public const string sID_LevelItem_mBest						= "f";
	public const string sID_LevelItem_mBestOld					= "g";
	public const string sID_LevelItem_mBestDiscIndex			= "h";
	public const string sID_LevelItem_mRunsPerCarUntilGotCup	= "i";
	public const string sID_LevelItem_nCupPerCar				= "j";
	public const string sID_LevelItem_nRunsPlayed				= "k";
	public const string sID_LevelItem_nIndexChallengeActive		= "l";
	/// <summary>
	/// save and load write these two prefixes as literals with the item index appended, so car 2 is
	/// stored under "m2" and level 0 under "n0".
	/// </summary>
	public const string sID_mItemCar							= "m";
	public const string sID_mItemLevel							= "n";
	public const string sID_mItemDoubleCoins					= "o";
	public const string sID_Achievement_bBlocked				= "p";
	public const string sID_Achievement_fAmountCompleted		= "q";
	/// <summary>
	/// save and the load methods use the literals "r" through "w", "y", "z" and "o" rather than
	/// these constants, so changing one of these values needs the matching literal changed as well.
	/// </summary>
	public const string sID_nCoins								= "r";
	public const string sID_nLastValidSelectedIndexLevel		= "s";
	public const string sID_nLastValidSelectedIndexCar			= "t";
	public const string sID_nLastLevelLoaded					= "u";
	public const string sID_fVolumeSound						= "v";
	public const string sID_fVolumeMusic						= "w";

	/// <summary>
	/// Although named as booleans, these tutorial keys hold int values written with saveInt and
	/// read with loadInt.
	/// </summary>
	public const string sID_bTutorialShownPedals				= "y";
	public const string sID_bTutorialShownUpgrades				= "z";
	public const string sID_bTutorialShownCup					= "aa";
	public const string sID_bTutorialShownUnlockCar				= "ab";
	public const string sID_bTutorialShownUnlockLevel			= "ac";

	public const string sID_bMinimap							= "ad";

	public const string sID_bLikedFacebook						= "ae";

	public const string sID_mTimerValuePack						= "ah";
	public const string sID_mTimerValueSale						= "ai";
	public const string sID_mTimerOnPack						= "aj";

	public const string sID_nCurrentSalePackIndex				= "ak";
	public const string sID_nCurrentSalePercentExtra			= "al";

	public const string sID_bRateDontShowAgain					= "am";
	public const string sID_nRateNumberTimesShown				= "an";
	public const string sID_nRateCupsWhenLastShown				= "ao";

	public const string sID_nPackNumberTimesShown				= "ap";
	public const string sID_nPackRunsWhenLastShown				= "aq";
		
	public const string sID_nSessions							= "ar";

	public const string sID_bAdsExplainedInProgress				= "as";
	public const string sID_nAdsExplainedShown					= "at";

	public const string sID_nTotalCoinsSpent					= "au";

	public const string sID_fTotalTime							= "av";
	public const string sID_fTotalTimeLastTutorialStep			= "aw";

	public const string sID_nTotalCoinsTransactioned			= "ay";

	public const string sID_nCoinsPurchasesTiers				= "az";

	public const string sID_nTimesDisplayedGarage				= "ba";
	public const string sID_nTimesDisplayedLevels				= "bb";
	public const string sID_nTimesDisplayedCustomize			= "bc";
	public const string sID_nTimesDisplayedResult				= "bd";

	public const string sID_nTimesIAPPressedGarage				= "be";
	public const string sID_nTimesIAPPressedLevels				= "bf";
	public const string sID_nTimesIAPPressedCustomize			= "bg";
	public const string sID_nTimesIAPPressedResult				= "bh";

	public const string sID_nIAPsMade							= "bi";

	public const string sID_nCoinPackSaleCounter				= "bj";

	public const string sID_bUserChoseLogOutOfGoogle			= "bk";

	/// <summary>
	/// Created by initialize with Defines.nCars entries. Every accessor below indexes it without a
	/// null or range check, so none of them work before initialize.
	/// </summary>
	public static CarItem[]		mItemCar;
	public static LevelItem[]	mItemLevel;
	/// <summary>
	/// One consumable pack per entry of Prices.mPackAmounts. A pack's position in this array is the
	/// tier used by incCoinsPurchasesTiers and selects its rounding step in
	/// getCurrencyAmountOnSale.
	/// </summary>
	public static ShopItem[]	mItemCoinPack;
	public static ShopItem		mItemDoubleCoins;
	public static ShopItem		mItemNoAds;
	public static ShopItem		mItemPack;

	/// <summary>
	/// Changed only through addCoins, which keeps it at zero or above, and by loadActual or the
	/// cloud merge.
	/// </summary>
	private static int nCoins;
	/// <summary>
	/// The change addCoins actually applied after clamping, which is not always the amount
	/// requested. It is never saved, so it resets on each initialize.
	/// </summary>
	private static int nLastCoinTransaction;
	private static int nLastValidSelectedIndexLevel;
	private static int nLastValidSelectedIndexCar;
	private static int nLastLevelLoaded;
	/// <summary>
	/// Starts at -1 and is never saved; isLoadedCarLocked indexes mItemCar with it directly.
	/// </summary>
	private static int nLastCarLoadedIndex;

	public static float fVolumeSound;
	public static float fVolumeMusic;
	public static int nTutorialShownPedals;
	public static int nTutorialShownUpgrades;
	public static int nTutorialShownCup;
	public static int nTutorialShownUnlockCar;
	public static int nTutorialShownUnlockLevel;

	public static bool bMinimap;

	public static bool bLikedFacebook;

	/// <summary>
	/// Index of the coin pack currently on sale, and the extra percent that getCurrencyAmountOnSale
	/// adds to pack amounts.
	/// </summary>
	public static int nCurrentCoinPackSaleIndex;
	public static int nCurrentCoinPackSalePercentExtra;

	public static bool bRateDontShowAgain;
	public static int nRateNumberTimesShown;
	public static int nRateCupsWhenLastShown;

	public static int nPackNumberTimesShown;
	public static int nPackRunsWhenLastShown;

	private static int nSessions;

	public static bool bAdsExplainedInProgress;
	public static int nAdsExplainedShown;

	private static int nTotalCoinsSpent;

	/// <summary>
	/// fTotalTime grows by Time.time deltas in udateTotalTime. fTimeLastUpdateTotalTime is not
	/// saved and starts at zero, so the first update after initialize adds all of Time.time elapsed
	/// so far.
	/// </summary>
	private static float fTotalTime;
	private static float fTimeLastUpdateTotalTime;
	private static float fTotalTimeLastTutorialStep;

	private static int nTotalCoinsTransactioned;

	/// <summary>
	/// Sum of tier numbers (pack index plus one) over every coin pack bought.
	/// </summary>
	private static int nCoinsPurchasesTiers;

	public static int nTimesDisplayedGarage;
	public static int nTimesDisplayedLevels;
	public static int nTimesDisplayedCustomize;
	public static int nTimesDisplayedResult;

	public static int nTimesIAPPressedGarage;
	public static int nTimesIAPPressedLevels;
	public static int nTimesIAPPressedCustomize;
	public static int nTimesIAPPressedResult;

	public static int nIAPsMade;

	public static int nCoinPackSaleCounter;

	public static bool bUserChoseLogOutOfGoogle;

	/// <summary>
	/// Builds every shop item and resets all state to first-run values. Prices.mLevelCurrency,
	/// Prices.mLevels, Prices.mCarCurrency and Prices.mCars must each have at least as many entries
	/// as the matching Defines count, or the loops throw.
	/// </summary>
	public static void initialize()
	{
		nCoins = 0;

		{ // LEVELS
			mItemLevel = new LevelItem[Defines.nLevels];

			for (int i = 0; i < Defines.nLevels; i++)
			{
				LevelItem lItem = new LevelItem();
				lItem.setDebugID("mItemLevel[" + i + "]");
				// Levels and cars are non-consumable unlockables priced from Prices at the same
				// index as the item.
				lItem.setType(ShopItem.Type.UnlockableLevel);
				lItem.setCurrencyType(Prices.mLevelCurrency[i]);
				lItem.setPriceNumeric(Prices.mLevels[i]);
				lItem.setConsumable(false);

				mItemLevel[i] = lItem;
			}
		}

		{ // CARS
			mItemCar = new CarItem[Defines.nCars];

			for (int i = 0; i < Defines.nCars; i++)
			{
				CarItem cItem = new CarItem();
				cItem.setDebugID("mItemCar[" + i + "]");
				cItem.setType(ShopItem.Type.UnlockableCar);
				cItem.setCurrencyType(Prices.mCarCurrency[i]);
				cItem.setPriceNumeric(Prices.mCars[i]);
				cItem.setConsumable(false);

				// Cars also get their own initialize call before being stored; levels get none.
				cItem.initialize();

				mItemCar[i] = cItem;
			}
		}

		// The three one-off money purchases get no price here. Their locked state is what
		// isDoubleCoinsOn, canDisplayStaticAds and isPackValid read.
		mItemDoubleCoins = new ShopItem();
		mItemDoubleCoins.setDebugID("mItemDoubleCoins");
		mItemDoubleCoins.setType(ShopItem.Type.DoubleCoins);
		mItemDoubleCoins.setCurrencyType(ShopItem.CurrencyType.Money);
		mItemDoubleCoins.setConsumable(false);

		mItemNoAds = new ShopItem();
		mItemNoAds.setDebugID("mItemNoAds");
		mItemNoAds.setType(ShopItem.Type.NoAds);
		mItemNoAds.setCurrencyType(ShopItem.CurrencyType.Money);
		mItemNoAds.setConsumable(false);

		mItemPack = new ShopItem();
		mItemPack.setDebugID("mItemOfferPack");
		mItemPack.setType(ShopItem.Type.Pack);
		mItemPack.setCurrencyType(ShopItem.CurrencyType.Money);
		mItemPack.setConsumable(false);

		{ // COIN PACKS
			// The pack count follows Prices.mPackAmounts rather than a Defines constant. Packs are
			// the only consumable items, so they can be bought again.
			int nPack = Prices.mPackAmounts.Length;
			mItemCoinPack = new ShopItem[nPack];

			for (int i = 0; i < nPack; i++)
			{
				ShopItem sItem = new ShopItem();
				sItem.setDebugID("mItemCoinPack[" + i + "]");
				sItem.setType(ShopItem.Type.CurrencyPack);
				sItem.setCurrencyType(ShopItem.CurrencyType.Money);
				sItem.setPackCurrencyAmount(Prices.mPackAmounts[i]);
				sItem.setConsumable(true);

				mItemCoinPack[i] = sItem;
			}
		}

		nLastValidSelectedIndexLevel = 0;
		nLastValidSelectedIndexCar = 0;

		nLastLevelLoaded = 0;
		// -1 means no car loaded yet; isLoadedCarLocked must not be called until setLastCarLoaded
		// has stored a real index.
		nLastCarLoadedIndex = -1;

		nTutorialShownPedals = 0;
		nTutorialShownUpgrades = 0;
		nTutorialShownCup = 0;
		nTutorialShownUnlockCar = 0;
		nTutorialShownUnlockLevel = 0;

		nRateNumberTimesShown = 0;
		nRateCupsWhenLastShown = 0;

		nPackNumberTimesShown = 0;
		nPackRunsWhenLastShown = 0;

		nSessions = 0;

		nLastCoinTransaction = 0;

		bAdsExplainedInProgress = false;
		nAdsExplainedShown = 0;

		nTotalCoinsSpent = 0;

		fTotalTime = 0.0f;
		fTotalTimeLastTutorialStep = 0.0f;
		fTimeLastUpdateTotalTime = 0.0f;

		nTotalCoinsTransactioned = 0;

		nCoinsPurchasesTiers = 0;

		nTimesDisplayedGarage = 0;
		nTimesDisplayedLevels = 0;
		nTimesDisplayedCustomize = 0;
		nTimesDisplayedResult = 0;

		nTimesIAPPressedGarage = 0;
		nTimesIAPPressedLevels = 0;
		nTimesIAPPressedCustomize = 0;
		nTimesIAPPressedResult = 0;

		nIAPsMade = 0;

		nCoinPackSaleCounter = -1; // to change sale at first time

		bUserChoseLogOutOfGoogle = false;

		// These must be set before load, because loadActual passes the current volumes as the
		// fallback when the keys are missing.
		fVolumeSound = 1.0f;
		fVolumeMusic = 0.9f;

		// loadActual falls back to true for this key, so the false here only lasts until a load.
		bMinimap = false;

		bLikedFacebook = false;

		bRateDontShowAgain = false;

		// -1 means no pack is chosen, although loadActual falls back to 0 when the key is missing.
		nCurrentCoinPackSaleIndex = -1;
		nCurrentCoinPackSalePercentExtra = 0;
	}

	/// <summary>
	/// Returns null rather than throwing for either index out of range. The upgrade bound is a
	/// fixed 4, the same four slots that getCarUpgrades and getUpgradesMadeByUser sum.
	/// </summary>
	public static CarUpgrade getCarUpgrade(int car_index_, int upgrade_index_)
	{
		if (car_index_ < 0 || car_index_ >= Defines.nCars)
		{
			return null;
		}
		
		if (upgrade_index_ < 0 || upgrade_index_ >= 4)
		{
			return null;
		}
		
		return mItemCar[car_index_].mUpgrades[upgrade_index_];
	}

	/// <summary>
	/// Sums the run counts kept by each level item, across all levels and cars.
	/// </summary>
	public static int getRunsPlayed()
	{
		int nRuns = 0;

		for (int i = 0; i < Defines.nLevels; i++)
		{
			nRuns += mItemLevel[i].getRunsPlayed();
		}

		return nRuns;
	}

	public static int getCoins()
	{
		return nCoins;
	}

	/// <summary>
	/// Applies a coin change, clamps the balance at zero, and optionally animates the counter from
	/// the old to the new balance. For example, with 50 coins and add_ of -80, nCoins becomes 0,
	/// the recorded transaction is -50, total spent grows by 50 and total transactioned grows by
	/// 50.
	/// </summary>
	public static void addCoins(int add_, float animation_duration_)
	{
		int start = nCoins;

		nCoins += add_;

		if (nCoins < 0)
		{
			nCoins = 0;
		}

		// The animation only runs for a positive duration, and it targets the clamped balance, not
		// start + add_.
		if (animation_duration_ > 0.0f)
		{
			UIAnimationCoins.animate(start, nCoins, animation_duration_);
		}

		// Computed from the clamped balance so the totals only count coins that actually moved.
		nLastCoinTransaction = nCoins - start;

		if (nLastCoinTransaction < 0)
		{
			nTotalCoinsSpent += -nLastCoinTransaction;
		}

		// Counts movement in both directions, so this total never shrinks. loadActualBestValues
		// relies on that to decide which save has the longer coin history.
		nTotalCoinsTransactioned += Mathf.Abs(nLastCoinTransaction);

		KitDebugInfo.d("Profile.addCoins: add_=" + add_ + ", nCoins=" + nCoins + ", total spent=" + nTotalCoinsSpent +
			", total transaction=" + nTotalCoinsTransactioned);
	}

	public static int getLastCoinTransaction()
	{
		return nLastCoinTransaction;
	}

	/// <summary>
	/// No bounds check; both indexes must be valid for mItemLevel and the level's own per-car data.
	/// </summary>
	public static bool hasCup(int level_index_, int car_index_)
	{
		return mItemLevel[level_index_].hasCup(car_index_);
	}

	/// <summary>
	/// Adds all four upgrade slots of every car, reading them by raw index 0 to 3.
	/// </summary>
	public static int getCarUpgrades()
	{
		int nUpgrades = 0;
		for (int i = 0; i < Defines.nCars; i++)
		{
			nUpgrades +=
				mItemCar[i].mUpgrades[0].getUpgrade() +
				mItemCar[i].mUpgrades[1].getUpgrade() +
				mItemCar[i].mUpgrades[2].getUpgrade() +
				mItemCar[i].mUpgrades[3].getUpgrade();
		}

		return nUpgrades;
	}

	/// <summary>
	/// Counts level and car pairs that hold a cup, so the result is at most Defines.nLevels times
	/// Defines.nCars.
	/// </summary>
	public static int getCupsWon()
	{
		int nCupsWon = 0;
		for (int i = 0; i < Defines.nLevels; i++)
		{
			for (int j = 0; j < Defines.nCars; j++)
			{
				if (hasCup(i, j))
				{
					nCupsWon++;
				}
			}
		}

		return nCupsWon;
	}

	public static int getUnlockedCars()
	{
		int n = 0;

		for (int i = 0; i < Defines.nCars; i++)
		{
			if (!mItemCar[i].isLocked())
			{
				n++;
			}
		}

		return n;
	}

	public static int getUnlockedLevels()
	{
		int n = 0;
		
		for (int i = 0; i < Defines.nLevels; i++)
		{
			if (!mItemLevel[i].isLocked())
			{
				n++;
			}
		}
		
		return n;
	}

	/// <summary>
	/// Scans from the last level down and returns the first unlocked index, or -1 when every level
	/// is locked.
	/// </summary>
	public static int getHighestUnlockedLevel()
	{
		for (int i = Defines.nLevels-1; i >= 0; i--)
		{
			if (!mItemLevel[i].isLocked())
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Returns a fixed 100, independent of Defines.nLevels and Defines.nCars.
	/// </summary>
	public static int getCupsTotal()
	{
		return 100;
	}

	/// <summary>
	/// These setters store the index without any range check.
	/// </summary>
	public static void setLastValidSelectedCar(int index_)
	{
		nLastValidSelectedIndexCar = index_;
	}

	public static void setLastValidSelectedLevel(int level_)
	{
		nLastValidSelectedIndexLevel = level_;
	}

	public static int getLastValidSelectedCar()
	{
		return nLastValidSelectedIndexCar;
	}

	public static int getLastValidSelectedLevel()
	{
		return nLastValidSelectedIndexLevel;
	}

	public static void setLastLevelLoaded(int level_)
	{
		nLastLevelLoaded = level_;
	}

	public static int getLastLevelLoaded()
	{
		return nLastLevelLoaded;
	}

	public static void setLastCarLoaded(int index_)
	{
		nLastCarLoadedIndex = index_;
	}

	public static int getLastCarLoaded()
	{
		return nLastCarLoadedIndex;
	}

	/// <summary>
	/// Returns the index of the first entry that compares equal with == to item_. It returns -1 for
	/// a null list or when the item is not found, and callers treat -1 as not a coin pack.
	/// </summary>
	public static int getIndexByShopitem(ShopItem[] list_, ShopItem item_)
	{
		if (list_ == null)
		{
			return -1;
		}

		int nLength = list_.Length;
		for (int i = 0; i < nLength; i++)
		{
			if (list_[i] == item_)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// The version is kept in PlayerPrefs under its own key, outside the StorageBase session. save
	/// writes it only after saveEnd, so it is only written once saveEnd has returned.
	/// </summary>
	static void setDiskStorageVersion(int version_)
	{
		PlayerPrefs.SetInt("dsv", version_);
	}

	/// <summary>
	/// -1 when no save has ever stored a version.
	/// </summary>
	public static int getDiskStorageVersion()
	{
		return PlayerPrefs.GetInt("dsv", -1);
	}

	/// <summary>
	/// Both indexes go straight into the arrays without checks.
	/// </summary>
	public static void setCarCustomColorRatio(int car_index_, int color_index_, float ratio_)
	{
		mItemCar[car_index_].fCustomColorRatio[color_index_] = ratio_;
	}
	
	public static float getCarCustomColorSliderRatio(int car_index_, int color_index_)
	{
		return mItemCar[car_index_].fCustomColorRatio[color_index_];
	}

	/// <summary>
	/// Depends on setLastCarLoaded having replaced the initial -1.
	/// </summary>
	public static bool isLoadedCarLocked()
	{
		return mItemCar[getLastCarLoaded()].isLocked();
	}

	/// <summary>
	/// Reads the same four slots as getCarUpgrades, but for one car and addressed through the
	/// CarUpgrade.Type values.
	/// </summary>
	public static int getUpgradesMadeByUser(int car_index_)
	{
		int u = 0;

		u += mItemCar[car_index_].mUpgrades[(int)CarUpgrade.Type.Handling].getUpgrade();
		u += mItemCar[car_index_].mUpgrades[(int)CarUpgrade.Type.Acceleration].getUpgrade();
		u += mItemCar[car_index_].mUpgrades[(int)CarUpgrade.Type.Top_Speed].getUpgrade();
		u += mItemCar[car_index_].mUpgrades[(int)CarUpgrade.Type.Stability].getUpgrade();

		return u;
	}

	/// <summary>
	/// An item stays locked until bought, so double coins are on once the item is unlocked.
	/// </summary>
	public static bool isDoubleCoinsOn()
	{
		return !mItemDoubleCoins.isLocked();
	}

	/// <summary>
	/// Ads may show only while the no-ads purchase is still locked.
	/// </summary>
	public static bool canDisplayStaticAds()
	{
		return mItemNoAds.isLocked();
	}

	/// <summary>
	/// Clamped at zero. If 5 cups are required, 2 won gives 3 remaining, and 7 won gives 0.
	/// </summary>
	public static int getCupsRemainingToUnlock(bool car_or_level_, int index_, int cups_won_)
	{
		int required = getCupsRequiredToUnlock(car_or_level_, index_);

		int remaining = required - cups_won_;

		if (remaining < 0)
		{
			remaining = 0;
		}

		return remaining;
	}

	/// <summary>
	/// true selects a car and false a level. The required counts come from DefinesRemote, not from
	/// Prices.
	/// </summary>
	public static int getCupsRequiredToUnlock(bool car_or_level_, int index_)
	{
		if (car_or_level_ == true)
		{
			return DefinesRemote.getRequiredCupsCar(index_);
		}
		else
		{
			return DefinesRemote.getRequiredCupsLevel(index_);
		}
	}

	/// <summary>
	/// Same true-is-car convention, reading the Prices arrays without a range check.
	/// </summary>
	public static int getUnlockPrice(bool car_or_level_, int index_)
	{
		if (car_or_level_ == true)
		{
			return Prices.mCars[index_];
		}
		else
		{
			return Prices.mLevels[index_];
		}
	}

	public static bool isLocked(bool car_or_level_, int index_)
	{
		if (car_or_level_ == true)
		{
			return mItemCar[index_].isLocked();
		}
		else
		{
			return mItemLevel[index_].isLocked();
		}
	}

	/// <summary>
	/// The offer pack is valid only while none of double coins, no ads or the pack itself has been
	/// bought.
	/// </summary>
	public static bool isPackValid()
	{
		if (!mItemDoubleCoins.isLocked())
		{
			return false;
		}
		
		if (!mItemNoAds.isLocked())
		{
			return false;
		}

		if (!mItemPack.isLocked())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Returns 0 for items not in mItemCoinPack. Otherwise it scales the pack amount by the sale
	/// percent and rounds with the pack's step from Prices.mPackAmountsSaleRound. For example, 1000
	/// coins at 25 percent extra gives 1000 × 125 / 100 = 1250 before rounding.
	/// </summary>
	public static int getCurrencyAmountOnSale(ShopItem item_)
	{
		int pack_index = Profile.getIndexByShopitem(Profile.mItemCoinPack, item_);
		if (pack_index == -1)
		{
			return 0;
		}
		
		int pack_amount = item_.getCurrencyAmount();
		
		// The float math is truncated back to int before rounding.
		int pack_amount_on_sale = (int)((float)pack_amount * (float)(100 + Profile.nCurrentCoinPackSalePercentExtra) / 100.0f);
		pack_amount_on_sale = KitUtil.roundModulo(pack_amount_on_sale, Prices.mPackAmountsSaleRound[pack_index]);

		return pack_amount_on_sale;
	}

	public static void incSessions()
	{
		nSessions++;
	}

	public static int getSessions()
	{
		return nSessions;
	}

	public static void incAdsExplainedShown()
	{
		nAdsExplainedShown++;
	}

	public static int getAdsExplainedShown()
	{
		return nAdsExplainedShown;
	}

	/// <summary>
	/// Adds one to the stored run count when the cup is held, so 3 stored runs with a cup report 4
	/// attempts.
	/// </summary>
	public static int getAttemptsGetCup(int level_index_, int car_index_)
	{
		int nAttemptsTheOtherTime = mItemLevel[level_index_].getRunsPerCarUntilGotCup(car_index_);
		
		if (hasCup(level_index_, car_index_))
		{
			nAttemptsTheOtherTime += 1;
		}
		
		return nAttemptsTheOtherTime;
	}

	public static int getTotalCoinsSpent()
	{
		return nTotalCoinsSpent;
	}

	/// <summary>
	/// Adds the Time.time elapsed since the previous call and moves the mark forward. save and
	/// tutorialStepCompleted call it first, so they see a current total.
	/// </summary>
	static void udateTotalTime()
	{
		fTotalTime += Time.time - fTimeLastUpdateTotalTime;
		fTimeLastUpdateTotalTime = Time.time;
	}

	public static float getTotalTime()
	{
		return fTotalTime;
	}

	/// <summary>
	/// Reports the time spent since the last completed step, then moves that mark to now. With a
	/// total of 120 and a previous mark of 90, the event gets 30.
	/// </summary>
	public static void tutorialStepCompleted(PluginFuse.TutorialStep step_, bool save_)
	{
		udateTotalTime();

		PluginFuse.event_Tutorial(step_, fTotalTime - fTotalTimeLastTutorialStep);

		fTotalTimeLastTutorialStep = fTotalTime;

		// Saving is optional; without it the new mark lives only in memory until the next save.
		if (save_)
		{
			save();
		}
	}

	/// <summary>
	/// Pack index 0 adds 1 and index 2 adds 3. Items not found among the coin packs change nothing.
	/// </summary>
	public static void incCoinsPurchasesTiers(ShopItem item_)
	{
		int nPack = Profile.getIndexByShopitem(Profile.mItemCoinPack, item_);

		if (nPack != -1)
		{
			nCoinsPurchasesTiers += nPack + 1;
		}
	}

	public static int getCoinsPurchasesTiers()
	{
		return nCoinsPurchasesTiers;
	}

	/// <summary>
	/// Writes all state in one StorageBase session. Total time is brought up to date first so the
	/// stored value is current, and Timers and AchievementsManager write into the same session
	/// before saveEnd.
	/// </summary>
	public static void save()
	{
		KitDebugInfo.d("Profile.save");

		udateTotalTime();

		StorageBase.saveBegin();

		for (int i = 0; i < Defines.nCars; i++)
		{
			// Each item writes its own values under its prefix, such as "m0", "m1" and so on.
			mItemCar[i].save("m" + i);
		}

		for (int i = 0; i < Defines.nLevels; i++)
		{
			mItemLevel[i].save("n" + i);
		}

		mItemDoubleCoins.save("o");
		mItemNoAds.save(sID_mItemNoAds);
		mItemPack.save(sID_mItemOfferPack);

		StorageBase.saveInt("r", nCoins);

		StorageBase.saveInt(sID_nTotalCoinsSpent, nTotalCoinsSpent);

		StorageBase.saveInt(sID_nTotalCoinsTransactioned, nTotalCoinsTransactioned);

		StorageBase.saveInt("s", nLastValidSelectedIndexLevel);
		StorageBase.saveInt("t", nLastValidSelectedIndexCar);
		StorageBase.saveInt("u", nLastLevelLoaded);

		StorageBase.saveFloat("v", fVolumeSound);
		StorageBase.saveFloat("w", fVolumeMusic);

		StorageBase.saveBool(sID_bMinimap, bMinimap);

		StorageBase.saveInt("y", nTutorialShownPedals);
		StorageBase.saveInt("z", nTutorialShownUpgrades);
		StorageBase.saveInt(sID_bTutorialShownCup, nTutorialShownCup);
		StorageBase.saveInt(sID_bTutorialShownUnlockCar, nTutorialShownUnlockCar);
		StorageBase.saveInt(sID_bTutorialShownUnlockLevel, nTutorialShownUnlockLevel);

		StorageBase.saveBool(sID_bLikedFacebook, bLikedFacebook);

		StorageBase.saveInt(sID_nCurrentSalePackIndex, nCurrentCoinPackSaleIndex);
		StorageBase.saveInt(sID_nCurrentSalePercentExtra, nCurrentCoinPackSalePercentExtra);

		StorageBase.saveBool(sID_bRateDontShowAgain, bRateDontShowAgain);
		StorageBase.saveInt(sID_nRateNumberTimesShown, nRateNumberTimesShown);
		StorageBase.saveInt(sID_nRateCupsWhenLastShown, nRateCupsWhenLastShown);

		StorageBase.saveInt(sID_nPackNumberTimesShown, nPackNumberTimesShown);
		StorageBase.saveInt(sID_nPackRunsWhenLastShown, nPackRunsWhenLastShown);

		StorageBase.saveInt(sID_nSessions, nSessions);

		StorageBase.saveBool(sID_bAdsExplainedInProgress, bAdsExplainedInProgress);
		StorageBase.saveInt(sID_nAdsExplainedShown, nAdsExplainedShown);

		StorageBase.saveFloat(sID_fTotalTime, fTotalTime);
		StorageBase.saveFloat(sID_fTotalTimeLastTutorialStep, fTotalTimeLastTutorialStep);

		StorageBase.saveInt(sID_nCoinsPurchasesTiers, nCoinsPurchasesTiers);

		StorageBase.saveInt(sID_nTimesDisplayedGarage, nTimesDisplayedGarage);
		StorageBase.saveInt(sID_nTimesDisplayedLevels, nTimesDisplayedLevels);
		StorageBase.saveInt(sID_nTimesDisplayedCustomize, nTimesDisplayedCustomize);
		StorageBase.saveInt(sID_nTimesDisplayedResult, nTimesDisplayedResult);

		StorageBase.saveInt(sID_nTimesIAPPressedGarage, nTimesIAPPressedGarage);
		StorageBase.saveInt(sID_nTimesIAPPressedLevels, nTimesIAPPressedLevels);
		StorageBase.saveInt(sID_nTimesIAPPressedCustomize, nTimesIAPPressedCustomize);
		StorageBase.saveInt(sID_nTimesIAPPressedResult, nTimesIAPPressedResult);

		StorageBase.saveInt(sID_nIAPsMade, nIAPsMade);

		StorageBase.saveInt(sID_nCoinPackSaleCounter, nCoinPackSaleCounter);

		StorageBase.saveBool(sID_bUserChoseLogOutOfGoogle, bUserChoseLogOutOfGoogle);
		
		Timers.save();

		AchievementsManager.save();

		StorageBase.saveEnd();

		// Written after saveEnd, so a storage version is present only once the StorageBase write
		// has finished.
		setDiskStorageVersion(Defines.nCurrentStorageVersion);
	}

	/// <summary>
	/// Reads local storage, replacing in-memory values rather than merging them.
	/// </summary>
	public static void load()
	{
		KitDebugInfo.d("Profile.load");

		StorageBase.loadBegin();

		loadActual();

		StorageBase.loadEnd();
	}

	/// <summary>
	/// Same as the parameterless load, but reads from the given save string.
	/// </summary>
	public static void load(string save_data_)
	{
		KitDebugInfo.d("Profile.load: from save_data");

		StorageBase.loadBegin(save_data_);

		loadActual();

		StorageBase.loadEnd();
	}

	/// <summary>
	/// Merges the given save into memory without overwriting it, and reports whether any value
	/// changed.
	/// </summary>
	public static bool loadBestValues(string save_data_)
	{
		KitDebugInfo.d("Profile.loadBestValues");

		StorageBase.loadBegin(save_data_);

		bool bChanged = loadActualBestValues();

		StorageBase.loadEnd();

		return bChanged;
	}

	/// <summary>
	/// Must mirror save key for key. A missing key falls back to the shown default, except that the
	/// volumes fall back to their current values.
	/// </summary>
	static void loadActual()
	{
		for (int i = 0; i < Defines.nCars; i++)
		{
			mItemCar[i].load("m" + i);
		}

		for (int i = 0; i < Defines.nLevels; i++)
		{
			mItemLevel[i].load("n" + i);
		}

		mItemDoubleCoins.load("o");
		mItemNoAds.load(sID_mItemNoAds);
		mItemPack.load(sID_mItemOfferPack);

		nCoins = StorageBase.loadInt("r", 0);

		nTotalCoinsSpent = StorageBase.loadInt(sID_nTotalCoinsSpent, 0);

		nTotalCoinsTransactioned = StorageBase.loadInt(sID_nTotalCoinsTransactioned, 0);

		nLastValidSelectedIndexLevel = StorageBase.loadInt("s", 0);
		nLastValidSelectedIndexCar = StorageBase.loadInt("t", 0);
		nLastLevelLoaded = StorageBase.loadInt("u", 0);

		fVolumeSound = StorageBase.loadFloat("v", fVolumeSound);
		fVolumeMusic = StorageBase.loadFloat("w", fVolumeMusic);

		// A missing minimap key turns the minimap on, unlike the false set by initialize.
		bMinimap = StorageBase.loadBool(sID_bMinimap, true);

		nTutorialShownPedals = StorageBase.loadInt("y", 0);
		nTutorialShownUpgrades = StorageBase.loadInt("z", 0);
		nTutorialShownCup = StorageBase.loadInt(sID_bTutorialShownCup, 0);
		nTutorialShownUnlockCar = StorageBase.loadInt(sID_bTutorialShownUnlockCar, 0);
		nTutorialShownUnlockLevel = StorageBase.loadInt(sID_bTutorialShownUnlockLevel, 0);

		bLikedFacebook = StorageBase.loadBool(sID_bLikedFacebook, false);

		// A missing key gives 0 here, not the -1 that initialize uses.
		nCurrentCoinPackSaleIndex = StorageBase.loadInt(sID_nCurrentSalePackIndex, 0);
		nCurrentCoinPackSalePercentExtra = StorageBase.loadInt(sID_nCurrentSalePercentExtra, 0);

		bRateDontShowAgain = StorageBase.loadBool(sID_bRateDontShowAgain, false);
		nRateNumberTimesShown = StorageBase.loadInt(sID_nRateNumberTimesShown, 0);
		nRateCupsWhenLastShown = StorageBase.loadInt(sID_nRateCupsWhenLastShown, 0);

		nPackNumberTimesShown = StorageBase.loadInt(sID_nPackNumberTimesShown, 0);
		nPackRunsWhenLastShown = StorageBase.loadInt(sID_nPackRunsWhenLastShown, 0);

		nSessions = StorageBase.loadInt(sID_nSessions, 0);

		bAdsExplainedInProgress = StorageBase.loadBool(sID_bAdsExplainedInProgress, false);
		nAdsExplainedShown = StorageBase.loadInt(sID_nAdsExplainedShown, 0);

		fTotalTime = StorageBase.loadFloat(sID_fTotalTime, 0.0f);
		fTotalTimeLastTutorialStep = StorageBase.loadFloat(sID_fTotalTimeLastTutorialStep, 0.0f);

		nCoinsPurchasesTiers = StorageBase.loadInt(sID_nCoinsPurchasesTiers, 0);

		nTimesDisplayedGarage = StorageBase.loadInt(sID_nTimesDisplayedGarage, 0);
		nTimesDisplayedLevels = StorageBase.loadInt(sID_nTimesDisplayedLevels, 0);
		nTimesDisplayedCustomize = StorageBase.loadInt(sID_nTimesDisplayedCustomize, 0);
		nTimesDisplayedResult = StorageBase.loadInt(sID_nTimesDisplayedResult, 0);
		
		nTimesIAPPressedGarage = StorageBase.loadInt(sID_nTimesIAPPressedGarage, 0);
		nTimesIAPPressedLevels = StorageBase.loadInt(sID_nTimesIAPPressedLevels, 0);
		nTimesIAPPressedCustomize = StorageBase.loadInt(sID_nTimesIAPPressedCustomize, 0);
		nTimesIAPPressedResult = StorageBase.loadInt(sID_nTimesIAPPressedResult, 0);

		nIAPsMade = StorageBase.loadInt(sID_nIAPsMade, 0);

		// A missing key gives -1, the same value initialize uses.
		nCoinPackSaleCounter = StorageBase.loadInt(sID_nCoinPackSaleCounter, -1);

		bUserChoseLogOutOfGoogle = StorageBase.loadBool(sID_bUserChoseLogOutOfGoogle, false);
		
		Timers.load();
		
		AchievementsManager.load();
	}

	/// <summary>
	/// Each item decides its own merge through loadBestValues. Scalars follow the rules below, and
	/// bChanged collects whether anything moved.
	/// </summary>
	static bool loadActualBestValues()
	{
		bool bChanged = false;

		for (int i = 0; i < Defines.nCars; i++)
		{
			// The call's result is stored first so every item is merged. Writing bChanged ||
			// call() would skip the remaining calls once bChanged was true.
			bool bC = mItemCar[i].loadBestValues("m" + i);
			bChanged = bChanged || bC;
		}

		for (int i = 0; i < Defines.nLevels; i++)
		{
			bool bL = mItemLevel[i].loadBestValues("n" + i);
			bChanged = bChanged || bL;
		}

		bool b;

		b = mItemDoubleCoins.loadBestValues("o");
		bChanged = bChanged || b;

		b = mItemNoAds.loadBestValues(sID_mItemNoAds);
		bChanged = bChanged || b;

		b = mItemPack.loadBestValues(sID_mItemOfferPack);
		bChanged = bChanged || b;

		// The four coin values are replaced together from the cloud only when its transaction
		// total is larger, keeping balance, spent and tiers consistent with each other. For
		// example, local 500 and cloud 800 takes the cloud coins, while equal totals keep the
		// local ones.
		int nTotalCoinsTransactionedOnCloud = StorageBase.loadInt(sID_nTotalCoinsTransactioned, 0);
		if (nTotalCoinsTransactioned < nTotalCoinsTransactionedOnCloud)
		{
			nCoins = StorageBase.loadInt("r", 0);
			nTotalCoinsSpent = StorageBase.loadInt(sID_nTotalCoinsSpent, 0);
			nTotalCoinsTransactioned = nTotalCoinsTransactionedOnCloud;
			nCoinsPurchasesTiers = StorageBase.loadInt(sID_nCoinsPurchasesTiers, 0);

			bChanged = true;

			KitDebugInfo.d("loadBestValues: COINS CHANGED FROM CLOUD");
		}
		else
		{
			KitDebugInfo.d("loadBestValues: COINS KEPT TO LOCAL");
		}

		int n;

		// Counters keep the larger of the local and cloud values.
		n = StorageBase.loadInt("y", 0);
		if (nTutorialShownPedals < n)
		{
			nTutorialShownPedals = n;
			bChanged = true;
		}

		n = StorageBase.loadInt("z", 0);
		if (nTutorialShownUpgrades < n)
		{
			nTutorialShownUpgrades = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_bTutorialShownCup, 0);
		if (nTutorialShownCup < n)
		{
			nTutorialShownCup = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_bTutorialShownUnlockCar, 0);
		if (nTutorialShownUnlockCar < n)
		{
			nTutorialShownUnlockCar = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_bTutorialShownUnlockLevel, 0);
		if (nTutorialShownUnlockLevel < n)
		{
			nTutorialShownUnlockLevel = n;
			bChanged = true;
		}

		bool bTemp;
		
		// These flags only go from false to true; a true local value is never cleared by the
		// cloud.
		bTemp = bLikedFacebook;
		if (bLikedFacebook == false)
		{
			bLikedFacebook = StorageBase.loadBool(sID_bLikedFacebook, false);
		}
		if (bTemp != bLikedFacebook)
		{
			bChanged = true;
		}

		bTemp = bRateDontShowAgain;
		if (bRateDontShowAgain == false)
		{
			bRateDontShowAgain = StorageBase.loadBool(sID_bRateDontShowAgain, false);
		}
		if (bTemp != bRateDontShowAgain)
		{
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nRateNumberTimesShown, 0);
		if (nRateNumberTimesShown < n)
		{
			nRateNumberTimesShown = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nRateCupsWhenLastShown, 0);
		if (nRateCupsWhenLastShown < n)
		{
			nRateCupsWhenLastShown = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nPackNumberTimesShown, 0);
		if (nPackNumberTimesShown < n)
		{
			nPackNumberTimesShown = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nPackRunsWhenLastShown, 0);
		if (nPackRunsWhenLastShown < n)
		{
			nPackRunsWhenLastShown = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nSessions, 0);
		if (nSessions < n)
		{
			nSessions = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nAdsExplainedShown, 0);
		if (nAdsExplainedShown < n)
		{
			nAdsExplainedShown = n;
			bChanged = true;
		}

		float f;

		// Play times also keep the larger value.
		f = StorageBase.loadFloat(sID_fTotalTime, 0.0f);
		if (fTotalTime < f)
		{
			fTotalTime = f;
			bChanged = true;
		}

		f = StorageBase.loadFloat(sID_fTotalTimeLastTutorialStep, 0.0f);
		if (fTotalTimeLastTutorialStep < f)
		{
			fTotalTimeLastTutorialStep = f;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesDisplayedGarage, 0);
		if (nTimesDisplayedGarage < n)
		{
			nTimesDisplayedGarage = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesDisplayedLevels, 0);
		if (nTimesDisplayedLevels < n)
		{
			nTimesDisplayedLevels = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesDisplayedCustomize, 0);
		if (nTimesDisplayedCustomize < n)
		{
			nTimesDisplayedCustomize = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesDisplayedResult, 0);
		if (nTimesDisplayedResult < n)
		{
			nTimesDisplayedResult = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesIAPPressedGarage, 0);
		if (nTimesIAPPressedGarage < n)
		{
			nTimesIAPPressedGarage = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesIAPPressedLevels, 0);
		if (nTimesIAPPressedLevels < n)
		{
			nTimesIAPPressedLevels = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesIAPPressedCustomize, 0);
		if (nTimesIAPPressedCustomize < n)
		{
			nTimesIAPPressedCustomize = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nTimesIAPPressedResult, 0);
		if (nTimesIAPPressedResult < n)
		{
			nTimesIAPPressedResult = n;
			bChanged = true;
		}

		n = StorageBase.loadInt(sID_nIAPsMade, 0);
		if (nIAPsMade < n)
		{
			nIAPsMade = n;
			bChanged = true;
		}

		// A missing key gives -1, so a cloud save without this key never overrides a local value
		// of -1 or more.
		n = StorageBase.loadInt(sID_nCoinPackSaleCounter, -1);
		if (nCoinPackSaleCounter < n)
		{
			nCoinPackSaleCounter = n;
			bChanged = true;
		}

		bTemp = bUserChoseLogOutOfGoogle;
		if (bUserChoseLogOutOfGoogle == false)
		{
			bUserChoseLogOutOfGoogle = StorageBase.loadBool(sID_bUserChoseLogOutOfGoogle, false);
		}
		if (bTemp != bUserChoseLogOutOfGoogle)
		{
			bChanged = true;
		}
		
		// Achievements are merged last, and their result is stored first so the merge always runs.
		bool bA = AchievementsManager.loadBestValues();
		bChanged = bChanged || bA;

		return bChanged;
	}

	/// <summary>
	/// Reads the cached cloud save and returns early when it is empty or identical to the local
	/// save string. Otherwise it merges best values, clears the cache whether or not anything
	/// changed, and saves and notifies the UI only on a change.
	/// </summary>
	public static void getBestValuesBetweenLocalAndCloudSaves()
	{
		KitDebugInfo.d("getBestValuesBetweenLocalAndCloudSaves BEGIN");

		string save_data = PluginCloudSave.getCachedCloudSave();

		if (string.IsNullOrEmpty(save_data))
		{
			KitDebugInfo.d("getBestValuesBetweenLocalAndCloudSaves END: no cloud save");
			return;
		}

		if (StorageBase.getLocalSave() == save_data)
		{
			KitDebugInfo.d("getBestValuesBetweenLocalAndCloudSaves END: local and cloud saves are identical");
			return;
		}

		KitDebugInfo.d("getBestValuesBetweenLocalAndCloudSaves: found save_cloud_cached sum=[" +
			StorageBase.makeSum(save_data) + "]");

		bool bChanged = loadBestValues(save_data);

		// Cleared whether or not the merge changed anything.
		PluginCloudSave.clearCachedCloudSave();

		if (bChanged)
		{
			// Writes the merged state back so local storage holds it too.
			save();

			UIManager.handleCloudMessage();
		}

		KitDebugInfo.d("getBestValuesBetweenLocalAndCloudSaves END: changed=" + bChanged);
	}

	public static int getIAPsMade()
	{
		return nIAPsMade;
	}

	public static void incIAPsMade()
	{
		nIAPsMade++;
	}

	/// <summary>
	/// These counters only change in memory and reach storage on the next save.
	/// </summary>
	public static void incDisplayedGarage()
	{
		nTimesDisplayedGarage++;
	}

	public static void incDisplayedLevels()
	{
		nTimesDisplayedLevels++;
	}

	public static void incDisplayedResult()
	{
		nTimesDisplayedResult++;
	}

	public static void incDisplayedCustomize()
	{
		nTimesDisplayedCustomize++;
	}

	public static void incPressedGarage()
	{
		nTimesIAPPressedGarage++;
	}

	public static void incPressedLevels()
	{
		nTimesIAPPressedLevels++;
	}

	public static void incPressedCustomize()
	{
		nTimesIAPPressedCustomize++;
	}

	public static void incPressedResult()
	{
		nTimesIAPPressedResult++;
	}
}

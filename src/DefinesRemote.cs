/*
 * Holds the game's tunable settings as static fields and fills them in two passes.
 * initializeFromDefaults sets built-in values first. initializeFromFuse then overwrites any field
 * whose key appears in the remote configuration dictionary, reparses the cup distance rows, sets
 * bInitializedFromFuse and notifies GameManager. assureInitializedFromFuse runs that overwrite at
 * most once per successful load. The getters turn stored minutes into seconds and cup distances
 * into thousands, and they map one-based car and level indices onto the unlock arrays.
 */
using System.Collections.Generic;
 
// ------------------------------------------------------
public class DefinesRemote
{
	// ------------------------------------------------------
	// KEYS
	// ------------------------------------------------------
	public const string sKeyAdsExplainedCupsBeforeFirstScreen = "adsExplainedCupsBeforeFirstScreen";
	public const string sKeyAdsExplainedMinutesBetweenScreen = "adsExplainedMinutesBetweenScreen";
	public const string sKeyAdsExplainedMinutesWithoutAds = "adsExplainedMinutesWithoutAds";
	public const string sKeyAdsExplainedSecsBetweenAds = "adsExplainedSecsBetweenAds";
	public const string sKeyAdsExplainedSecsBeforeAdsExplained = "adsExplainedSecsBeforeAdsExplained";
	public const string sKeyPopTheOfferDeathsBeforeFirstBubble = "popTheOfferDeathsBeforeFirstBubble";
	public const string sKeyPopTheOfferDeathsBeforeFutureBubbles = "popTheOfferDeathsBeforeFutureBubbles";
	public const string sKeyPopTheOfferMaster = "popTheOfferMaster";
	public const string sKeyPopTheOfferDisabledByAd = "popTheOfferDisabledByAd";
	public const string sKeyPopTheOfferDisabledByIAP = "popTheOfferDisabledByIAP";
	public const string sKeyPackCupsBeforeFirstShow = "packCupsBeforeFirstShow";
	public const string sKeyPackRunsBetweenShowings = "packRunsBetweenShowings";
	public const string sKeyPackDurationMinutesOn = "packDurationMinutesOn";
	public const string sKeyPackDurationMinutesOff = "packDurationMinutesOff";
	public const string sKeySaleCounter = "saleCounter";
	public const string sKeySalePackIndex = "salePackIndex";
	public const string sKeySalePercentExtra = "salePercentExtra";
	public const string sKeySaleDurationMinutes = "saleDurationMinutes";
	public const string sKeyRateCupsBeforeFirstShow = "rateCupsBeforeFirstShow";
	public const string sKeyRateCupsBetweenShowings = "rateCupsBetweenShowings";
	public const string sKeyCoinBoostBase = "coinBoostBase";
	public const string sKeyCoinBoostPercent = "coinBoostPercent";
	public const string sKeyCoinRewardInterstitialPercent = "coinRewardInterstitialPercent";
	public const string sKeyCheckpointCoinsBase = "checkpointCoinsBase";
	public const string sKeyCheckpointCoinsPerCheckpoint = "checkpointCoinsPerCheckpoint";
	public const string sKeyCheckpointMultiplierMax = "checkpointMultiplierMax";
	public const string sKeyCarImpactHealthMax = "carImpactHealthMax";
	public const string sKeyCarAmplifyGrip = "carAmplifyGrip";
	/// <summary>
	/// Nine keys, for car 02 through car 10. Key i is read into nCupsRequiredUnlockCar[i], so the
	/// first car has no remote key.
	/// </summary>
	public static string[] sKeyCupsRequiredUnlockCar = new string[]
	{ "cupsRequiredUnlockCar02", "cupsRequiredUnlockCar03", "cupsRequiredUnlockCar04", "cupsRequiredUnlockCar05", "cupsRequiredUnlockCar06", "cupsRequiredUnlockCar07", "cupsRequiredUnlockCar08", "cupsRequiredUnlockCar09", "cupsRequiredUnlockCar10" };
	/// <summary>
	/// Nine keys, for level 02 through level 10, read index for index into
	/// nCupsRequiredUnlockLevel.
	/// </summary>
	public static string[] sKeyCupsRequiredUnlockLevel = new string[]
	{ "cupsRequiredUnlockLevel02", "cupsRequiredUnlockLevel03", "cupsRequiredUnlockLevel04", "cupsRequiredUnlockLevel05", "cupsRequiredUnlockLevel06", "cupsRequiredUnlockLevel07", "cupsRequiredUnlockLevel08", "cupsRequiredUnlockLevel09", "cupsRequiredUnlockLevel10" };
	/// <summary>
	/// Ten keys, one per level starting at level 01. Each value is a comma-separated row that
	/// replaces the matching entry of sCupDistances and is parsed into one row of nCupDistances.
	/// </summary>
	public static string[] sKeyCupDistances = new string[]
	{ "cupDistancesLevel01", "cupDistancesLevel02", "cupDistancesLevel03", "cupDistancesLevel04", "cupDistancesLevel05", "cupDistancesLevel06", "cupDistancesLevel07", "cupDistancesLevel08", "cupDistancesLevel09", "cupDistancesLevel10" };
	public static string sKeyCarPrices = "carPrices";
	public static string sKeyLevelPrices = "levelPrices";

	// ------------------------------------------------------
	// ADS EXPLAINED
	// ------------------------------------------------------
	// how many cups before the first ads explained
	public static int nAdsExplainedCupsBeforeFirstScreen;
	/// <summary>
	/// These four are private and read only through the getters below, which turn minutes into
	/// seconds where needed.
	/// </summary>
	private static int nAdsExplainedMinutesBetweenScreen;
	private static int nAdsExplainedMinutesWithoutAds;
	private static int nAdsExplainedSecsBetweenAds;
	private static int nAdsExplainedSecsBeforeAdsExplained;

	// ------------------------------------------------------
	// POPTHEOFFER
	// ------------------------------------------------------
	// how many deaths before the bubble pops up for the first time
	public static int nPopTheOfferDeathsBeforeFirstBubble;

	// how many deaths since the last bubble
	public static int nPopTheOfferDeathsBeforeFutureBubbles;

	// master kill switch - if this is zero the bubble will never show
	public static int nPopTheOfferMaster;

	// if the user opens the ad with the bubble button this many times, the bubble never shows again
	public static int nPopTheOfferDisabledByAd;

	// if the user opens the shop with the bubble button this many times, the bubble never shows again
	public static int nPopTheOfferDisabledByIAP;

	// ------------------------------------------------------
	// PACK OF THE DAY
	// ------------------------------------------------------
	public static int nPackCupsBeforeFirstShow;
	public static int nPackRunsBetweenShowings;
	/// <summary>
	/// Stored in minutes and exposed in seconds through getDuration_PackDurationOn and
	/// getDuration_PackDurationOff.
	/// </summary>
	private static int nPackDurationMinutesOn;
	private static int nPackDurationMinutesOff;

	// ------------------------------------------------------
	// SALE
	// ------------------------------------------------------
	// how many cups before the sale pops up
	public static int nSaleCounter;

	// the pack of the day that the sale targets
	public static int nSalePackIndex;

	// percentage of more coins that will be earned if you buy the sale
	public static int nSalePercentExtra;

	// sale last this many minutes after the last cup
	// e.g. one more cup resets the sale counter
	private static int nSaleDurationMinutes;

	// ------------------------------------------------------
	// RATE
	// ------------------------------------------------------
	public static int nRateCupsBeforeFirstShow;
	public static int nRateCupsBetweenShowings;

	// ------------------------------------------------------
	// COINBOOST
	// ------------------------------------------------------
	// this is the colored X2 prize granted in map
	public static int nCoinBoostBase;

	// this is the additional percent when 'Go to shop for extra coins' screen pops up
	public static int nCoinBoostPercent;

	public static int nCoinRewardInterstitialPercent;

	// ------------------------------------------------------
	// CHECKPOINTS
	// ------------------------------------------------------
	// how many coins for the first checkpoint, in all car/level cases
	public static int nCheckpointCoinsBase;

	// how much more coins for each checkpoint (previous checkpoint)
	// e.g. if this is 5, then:
	// NEW_COUNTER = (CHECKPOINT_NUM - 1) * nCheckpointCoinsPerCheckpoint
	public static int nCheckpointCoinsPerCheckpoint;

	// limit the multiplier checkpoint
	public static int nCheckpointMultiplierMax;

	// ------------------------------------------------------
	// CARS
	// ------------------------------------------------------
	private static int[] nCupsRequiredUnlockCar = null;
	private static int[] nCupsRequiredUnlockLevel = null;
	/// <summary>
	/// Raw comma-separated rows, one per level. A remote value replaces a whole row, and the rows
	/// are only turned into numbers by retrieveNumericCupDistancesFromStrings. Its null state also
	/// tells assureInitializedFromDefaults whether the defaults have been applied yet.
	/// </summary>
	private static string[] sCupDistances = null;
	/// <summary>
	/// Indexed [level, car]. getDistanceRequiredForCup multiplies each entry by 1000, so a stored 3
	/// means a distance of 3000.
	/// </summary>
	public static float[,] nCupDistances = null;

	// ------------------------------------------------------
	// CARS - WRECK
	// ------------------------------------------------------
	public static float fCarImpactHealthMax;

	// ------------------------------------------------------
	// CARS - STAT
	// ------------------------------------------------------
	public static float fCarAmplifyGrip;

	// ------------------------------------------------------
	// validate an array of cup distances
	// ------------------------------------------------------
	private static bool areValidCupValues(float[] values_)
	{
		// A row is accepted only if it exists, has exactly LEVEL_TYPES entries and every entry is
		// strictly positive. A zero or negative distance fails.
		if(values_ == null)						return false;
		if(values_.Length != GameConsts.LEVEL_TYPES)	return false;

		for(int i = 0; i < values_.Length; ++i)
		{
			if(values_[i] <= 0)
			{
				return false;
			}
		}

		return true;
	}

	// ------------------------------------------------------
	// initialize setting of type int (if exist)
	// ------------------------------------------------------
	private static void initialize(Dictionary<string, string> dict_, string key_, ref int value_) 
	{
		// A missing key leaves value_ untouched, so whatever the defaults set survives a partial
		// remote configuration.
		if(dict_.ContainsKey(key_))
		{
			KitUtil.getValueFromString(dict_[key_], ref value_);
		}
	}

	// ------------------------------------------------------
	// initialize setting of type float (if exist)
	// ------------------------------------------------------
	private static void initialize(Dictionary<string, string> dict_, string key_, ref float value_) 
	{
		if(dict_.ContainsKey(key_))
		{
			KitUtil.getValueFromString(dict_[key_], ref value_);
		}
	}

	// ------------------------------------------------------
	// initialize setting of type string (if exist)
	// ------------------------------------------------------
	private static void initialize(Dictionary<string, string> dict_, string key_, ref string value_) 
	{
		if(dict_.ContainsKey(key_))
		{
			// The raw string is copied without any parsing or checking. Cup distance rows are
			// converted to numbers later, in a separate step.
			value_ = dict_[key_];
		}
	}

	// ------------------------------------------------------
	// set remote cup distances after string conversion
	// ------------------------------------------------------
	private static void retrieveNumericCupDistancesFromStrings(float[,] num_, string[] str_)
	{
		float[] values;
		// Walks the levels row by row. values is reset to null each time so that one row's parse
		// result cannot leak into the next.
		for(int i = 0; i < GameConsts.LEVEL_TYPES; ++i)
		{
			values = null;

			// When parsing row i succeeds, its first CAR_TYPES numbers are copied into num_[i,
			// 0..CAR_TYPES-1]. When it fails, that row of num_ keeps its previous numbers.
			if(KitUtil.getFloatValuesFromString(ref values, str_[i], ','))
			{
				for(int j = 0; j < GameConsts.CAR_TYPES; ++j)
				{
					num_[i, j] = values[j];
				}
			}
		}
	}

	// ------------------------------------------------------
	// debug
	// ------------------------------------------------------
	private static void debug_showFinalConfiguration()
	{
		// Prints nothing unless console debugging is on. It reads the unlock arrays and
		// nCupDistances directly, so those must already have been allocated by the defaults.
		if(!KitDebugInfo.bConsole)		return;

		KitDebugInfo.d("DefinesRemote.debug_showFinalConfiguration: START");

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:    nAdsExplainedCupsBeforeFirstScreen: " + nAdsExplainedCupsBeforeFirstScreen);
		KitDebugInfo.d("DefinesRemote:    nAdsExplainedMinutesBetweenScreen: " + nAdsExplainedMinutesBetweenScreen);
		KitDebugInfo.d("DefinesRemote:    nAdsExplainedMinutesWithoutAds: " + nAdsExplainedMinutesWithoutAds);
		KitDebugInfo.d("DefinesRemote:    nAdsExplainedSecsBetweenAds: " + nAdsExplainedSecsBetweenAds);
		KitDebugInfo.d("DefinesRemote:    nAdsExplainedSecsBeforeAdsExplained: " + nAdsExplainedSecsBeforeAdsExplained);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:    nPopTheOfferDeathsBeforeFirstBubble: " + nPopTheOfferDeathsBeforeFirstBubble);
		KitDebugInfo.d("DefinesRemote:    nPopTheOfferDeathsBeforeFutureBubbles: " + nPopTheOfferDeathsBeforeFutureBubbles);
		KitDebugInfo.d("DefinesRemote:    nPopTheOfferMaster: " + nPopTheOfferMaster);
		KitDebugInfo.d("DefinesRemote:    nPopTheOfferDisabledByAd: " + nPopTheOfferDisabledByAd);
		KitDebugInfo.d("DefinesRemote:    nPopTheOfferDisabledByIAP: " + nPopTheOfferDisabledByIAP);

		// --------------------------------------------------
		string sSomething = "   nCupsRequiredUnlockCar = {";
		// Writes CAR_TYPES-1 entries separated by ", ", with no separator after the last one. For
		// example, the default car array prints as {1, 2, 6, ..., 60}.
		for(int i = 0; i < (GameConsts.CAR_TYPES-1); ++i)
		{
			sSomething += nCupsRequiredUnlockCar[i] + (i < (GameConsts.CAR_TYPES-2) ? ", " : string.Empty);
		}
		sSomething += "}";
		KitDebugInfo.d("DefinesRemote: " + sSomething);

		// --------------------------------------------------
		sSomething = "   nCupsRequiredUnlockLevel = {";
		for(int i = 0; i < (GameConsts.CAR_TYPES-1); ++i)
		{
			sSomething += nCupsRequiredUnlockLevel[i] + (i < (GameConsts.CAR_TYPES-2) ? ", " : string.Empty);
		}
		sSomething += "}";
		KitDebugInfo.d("DefinesRemote: " + sSomething);

		// --------------------------------------------------
		for(int j = 0; j < GameConsts.LEVEL_TYPES; ++j)
		{
			// One line per level, listing that level's distance for each car.
			sSomething = "   nCupDistances[" + j + "] = {";
			for(int i = 0; i < GameConsts.CAR_TYPES; ++i)
			{
				sSomething += nCupDistances[j, i] + (i < (GameConsts.CAR_TYPES-1) ? ", " : string.Empty);
			}
			sSomething += "}";
			KitDebugInfo.d("DefinesRemote: " + sSomething);
		}

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   nPackCupsBeforeFirstShow: " + nPackCupsBeforeFirstShow);
		KitDebugInfo.d("DefinesRemote:   nPackRunsBetweenShowings: " + nPackRunsBetweenShowings);
		KitDebugInfo.d("DefinesRemote:   nPackDurationMinutesOn: " + nPackDurationMinutesOn);
		KitDebugInfo.d("DefinesRemote:   nPackDurationMinutesOff: " + nPackDurationMinutesOff);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   nSaleCounter: " + nSaleCounter);
		KitDebugInfo.d("DefinesRemote:   nSalePackIndex: " + nSalePackIndex);
		KitDebugInfo.d("DefinesRemote:   nSalePercentExtra: " + nSalePercentExtra);
		KitDebugInfo.d("DefinesRemote:   nSaleDurationMinutes: " + nSaleDurationMinutes);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   nRateCupsBeforeFirstShow: " + nRateCupsBeforeFirstShow);
		KitDebugInfo.d("DefinesRemote:   nRateCupsBetweenShowings: " + nRateCupsBetweenShowings);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   nCoinBoostBase: " + nCoinBoostBase);
		KitDebugInfo.d("DefinesRemote:   nCoinBoostPercent: " + nCoinBoostPercent);
		KitDebugInfo.d("DefinesRemote:   nCoinRewardInterstitialPercent: " + nCoinRewardInterstitialPercent);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   nCheckpointCoinsBase: " + nCheckpointCoinsBase);
		KitDebugInfo.d("DefinesRemote:   nCheckpointCoinsPerCheckpoint: " + nCheckpointCoinsPerCheckpoint);
		KitDebugInfo.d("DefinesRemote:   nCheckpointMultiplierMax: " + nCheckpointMultiplierMax);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote:   fCarImpactHealthMax: " + fCarImpactHealthMax);
		KitDebugInfo.d("DefinesRemote:   fCarAmplifyGrip: " + fCarAmplifyGrip);

		// --------------------------------------------------
		KitDebugInfo.d("DefinesRemote.debug_showFinalConfiguration: END");
	}

	// ------------------------------------------------------
	// initialize from current constants
	// ------------------------------------------------------
	private static void initializeFromDefaults()
	{
		// Sets every field, including the arrays that initializeFromFuse writes into by reference,
		// so it must run before any remote override.
		KitDebugInfo.d("DefinesRemote.initializeFromDefaults");

		// --------------------------------------------------
		nAdsExplainedCupsBeforeFirstScreen = 2;
		nAdsExplainedMinutesBetweenScreen = 5;
		nAdsExplainedMinutesWithoutAds = 10;
		nAdsExplainedSecsBeforeAdsExplained = 30;
		nAdsExplainedSecsBetweenAds = 20;

		// --------------------------------------------------
		nCheckpointCoinsBase = 0;
		nCheckpointCoinsPerCheckpoint = 5;
		nCheckpointMultiplierMax = 10;

		// --------------------------------------------------
		nCoinBoostBase = 50;
		nCoinBoostPercent = 20;
		nCoinRewardInterstitialPercent = 66;

		// --------------------------------------------------
		nCupDistances = new float[GameConsts.LEVEL_TYPES, GameConsts.CAR_TYPES];

		// One row per level and one number per car. For example, row 0 column 0 is "03", which
		// getDistanceRequiredForCup turns into 3000.
		sCupDistances = new string[]
			{
				"03, 06, 08, 08, 14, 10, 13, 14, 17, 23",
				"04, 08, 10, 08, 13, 10, 10, 17, 17, 26",
				"05, 09, 11, 09, 17, 12, 12, 18, 16, 27",
				"06, 10, 13, 08, 16, 11, 12, 18, 15, 24",
				"09, 13, 16, 10, 19, 12, 14, 23, 20, 29",
				"08, 14, 15, 11, 17, 13, 15, 19, 18, 24",
				"12, 15, 17, 12, 20, 16, 18, 22, 21, 28",
				"10, 16, 15, 12, 18, 13, 14, 18, 16, 23",
				"10, 17, 17, 13, 21, 13, 17, 25, 21, 34",
				"11, 17, 19, 15, 23, 15, 18, 22, 22, 31"
			};

		// Parses the default rows into nCupDistances right away, so the table is usable even if no
		// remote configuration ever arrives.
		retrieveNumericCupDistancesFromStrings(nCupDistances, sCupDistances);

		// --------------------------------------------------
		nCupsRequiredUnlockCar = new int[GameConsts.CAR_TYPES-1]
			{
				1, 2, 6, 12, 20, 30, 40, 50, 60
			};
		nCupsRequiredUnlockLevel = new int[GameConsts.CAR_TYPES-1]
			{
				1, 2, 6, 12, 20, 30, 40, 50, 60
			};

		// --------------------------------------------------
		nPackCupsBeforeFirstShow = 3;
		nPackDurationMinutesOff = 5;
		nPackDurationMinutesOn = 40;
		nPackRunsBetweenShowings = 4;

		// --------------------------------------------------
		nPopTheOfferDeathsBeforeFirstBubble = 2;
		nPopTheOfferDeathsBeforeFutureBubbles = 2;
		nPopTheOfferDisabledByAd = 1;
		nPopTheOfferDisabledByIAP = 1;
		nPopTheOfferMaster = 1;

		// --------------------------------------------------
		nRateCupsBeforeFirstShow = 4;
		nRateCupsBetweenShowings = 2;

		// --------------------------------------------------
		nSaleCounter = -1;
		nSaleDurationMinutes = 0;
		nSalePackIndex = -1;
		nSalePercentExtra = 0;

		// --------------------------------------------------
		fCarImpactHealthMax = 15.8f;

		// --------------------------------------------------
		fCarAmplifyGrip = 0.97f;
	}

	// ------------------------------------------------------
	// initialize from Fuse
	// ------------------------------------------------------
	private static void initializeFromFuse(Dictionary<string, string> dict_)
	{
		// --------------------------------------------------
		// dict_ NULL?
		if(dict_ == null)
		{
			// Both the null and the empty case return before anything is set, so the defaults stay
			// as they are and bInitializedFromFuse stays false. A later assureInitializedFromFuse
			// call will then try again.
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: NULL");
			return;
		}

		// --------------------------------------------------
		// dict_ empty?
		if(dict_.Count == 0)
		{
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: 0 entries");
			return;
		}

		// --------------------------------------------------
		if(KitDebugInfo.bConsole)
		{
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: " + dict_.Count + " entries BEGIN");
			KitUtil.debug_printDictionary(dict_);
			KitDebugInfo.d("DefinesRemote.initializeFromFuse: END");
		}

		// --------------------------------------------------
		assureInitializedFromDefaults();

		// --------------------------------------------------
		initialize(dict_, sKeyAdsExplainedCupsBeforeFirstScreen, ref nAdsExplainedCupsBeforeFirstScreen);
		initialize(dict_, sKeyAdsExplainedMinutesBetweenScreen, ref nAdsExplainedMinutesBetweenScreen);
		initialize(dict_, sKeyAdsExplainedMinutesWithoutAds, ref nAdsExplainedMinutesWithoutAds);
		initialize(dict_, sKeyAdsExplainedSecsBetweenAds, ref nAdsExplainedSecsBetweenAds);
		initialize(dict_, sKeyAdsExplainedSecsBeforeAdsExplained, ref nAdsExplainedSecsBeforeAdsExplained);

		// ------------------------------------------------------
		initialize(dict_, sKeyPopTheOfferDeathsBeforeFirstBubble, ref nPopTheOfferDeathsBeforeFirstBubble);
		initialize(dict_, sKeyPopTheOfferDeathsBeforeFutureBubbles, ref nPopTheOfferDeathsBeforeFutureBubbles);
		initialize(dict_, sKeyPopTheOfferMaster, ref nPopTheOfferMaster);
		initialize(dict_, sKeyPopTheOfferDisabledByAd, ref nPopTheOfferDisabledByAd);
		initialize(dict_, sKeyPopTheOfferDisabledByIAP, ref nPopTheOfferDisabledByIAP);

		// ------------------------------------------------------
		for(int i = 0; i < (GameConsts.CAR_TYPES-1); ++i)
		{
			// Array elements are passed by reference here, so the arrays must already exist. The
			// assureInitializedFromDefaults call above guarantees this.
			initialize(dict_, sKeyCupsRequiredUnlockCar[i], ref nCupsRequiredUnlockCar[i]);
		}
		for(int i = 0; i < (GameConsts.CAR_TYPES-1); ++i)
		{
			initialize(dict_, sKeyCupsRequiredUnlockLevel[i], ref nCupsRequiredUnlockLevel[i]);
		}

		// ------------------------------------------------------
		for(int i = 0; i < GameConsts.LEVEL_TYPES; ++i)
		{
			// Replaces only the raw row string. It becomes numeric in the
			// retrieveNumericCupDistancesFromStrings call at the end of this method.
			initialize(dict_, sKeyCupDistances[i], ref sCupDistances[i]);
		}

		// ------------------------------------------------------
		initialize(dict_, sKeyPackCupsBeforeFirstShow, ref nPackCupsBeforeFirstShow);
		initialize(dict_, sKeyPackRunsBetweenShowings, ref nPackRunsBetweenShowings);
		initialize(dict_, sKeyPackDurationMinutesOn, ref nPackDurationMinutesOn);
		initialize(dict_, sKeyPackDurationMinutesOff, ref nPackDurationMinutesOff);

		// ------------------------------------------------------
		initialize(dict_, sKeySaleCounter, ref nSaleCounter);
		initialize(dict_, sKeySalePackIndex, ref nSalePackIndex);
		initialize(dict_, sKeySalePercentExtra, ref nSalePercentExtra);
		initialize(dict_, sKeySaleDurationMinutes, ref nSaleDurationMinutes);

		// ------------------------------------------------------
		initialize(dict_, sKeyRateCupsBeforeFirstShow, ref nRateCupsBeforeFirstShow);
		initialize(dict_, sKeyRateCupsBetweenShowings, ref nRateCupsBetweenShowings);

		// ------------------------------------------------------
		initialize(dict_, sKeyCoinBoostBase, ref nCoinBoostBase);
		initialize(dict_, sKeyCoinBoostPercent, ref nCoinBoostPercent);
		initialize(dict_, sKeyCoinRewardInterstitialPercent, ref nCoinRewardInterstitialPercent);

		// ------------------------------------------------------
		initialize(dict_, sKeyCheckpointCoinsBase, ref nCheckpointCoinsBase);
		initialize(dict_, sKeyCheckpointCoinsPerCheckpoint, ref nCheckpointCoinsPerCheckpoint);
		initialize(dict_, sKeyCheckpointMultiplierMax, ref nCheckpointMultiplierMax);

		// ------------------------------------------------------
		initialize(dict_, sKeyCarImpactHealthMax, ref fCarImpactHealthMax);

		// ------------------------------------------------------
		initialize(dict_, sKeyCarAmplifyGrip, ref fCarAmplifyGrip);

		// ------------------------------------------------------
		// convert strings to numbers
		// ------------------------------------------------------
		retrieveNumericCupDistancesFromStrings(nCupDistances, sCupDistances);

		// ------------------------------------------------------
		bInitializedFromFuse = true;
		// The flag is set before GameManager is notified, so a call to assureInitializedFromFuse
		// made from inside that notification returns at once.
		GameManager.onGameConfigurationSetFromFuse();
	}

	// ------------------------------------------------------
	private static bool bInitializedFromFuse = false;
	/// <summary>
	/// Fetches the remote configuration and applies it only while no earlier load has succeeded.
	/// debug_ is used only in the log lines.
	/// </summary>
	public static void assureInitializedFromFuse(string debug_)
	{
		if(bInitializedFromFuse)
		{
			KitDebugInfo.d("DefinesRemote.assureInitializedFromFuse(debug=" + debug_ + "): already initialized");
			return;
		}

		KitDebugInfo.d("DefinesRemote.assureInitializedFromFuse(debug=" + debug_ + "): initializing...");
		Dictionary<string, string> dict = PluginFuse.getConfiguration();

		// No configuration available yet, so the method leaves everything as it is and a later
		// call can retry.
		if(dict == null)			return;

		initializeFromFuse(dict);
	}

	/// <summary>
	/// Applies the defaults only the first time it is called. After that, sCupDistances is no
	/// longer null, so later calls keep any remote overrides instead of resetting them.
	/// </summary>
	public static void assureInitializedFromDefaults()
	{
		KitDebugInfo.d("DefinesRemote.assureInitializedFromDefaults");

		if(sCupDistances == null)		// in case no fuse configuration arrived, recreate default
		{
			initializeFromDefaults();
		}
	}

	// ------------------------------------------------------
	// --ARRAYS
	// ------------------------------------------------------
	public static int getRequiredCupsCar(int index_)
	{
		// The debug switch turns off all car unlock requirements.
		if(DebugInfo.bNoCupLocking)				return 0;
		// An index of -1 needs no cups.
		if(index_ == -1)						return 0;

		// Converts the one-based car index to an array slot. For example, index 3 reads
		// nCupsRequiredUnlockCar[2], which is 6 by default.
		index_--;
		return nCupsRequiredUnlockCar[index_];
	}
	public static int getRequiredCupsLevel(int index_)
	{
		if(DebugInfo.bNoCupLocking)				return 0;
		if(index_ == -1)						return 0;

		index_--;
		return nCupsRequiredUnlockLevel[index_];
	}

	// ------------------------------------------------------
	public static float getDistanceRequiredForCup(int level_index_, int car_index_)
	{
		// The debug switch replaces every cup distance with a flat 100.
		if(DebugInfo.bShortCups)		return 100;

		// Stored values are scaled by 1000. For example, level 1 with car 0 by default gives 4 *
		// 1000 = 4000.
		return (1000 * nCupDistances[level_index_, car_index_]);
	}

	// ------------------------------------------------------
	// ADS EXPLAINED
	// ------------------------------------------------------
	public static float getDuration_AdsExplainedBetweenScreen()
	{
		// Minutes to seconds. The default of 5 gives 300.
		return (60 * nAdsExplainedMinutesBetweenScreen);
	}
	public static float getDuration_AdsExplainedWithoutAds()
	{
		return (60 * nAdsExplainedMinutesWithoutAds);
	}
	public static int getAdsExplainedWithoutAds()
	{
		// Returns the raw minute count, unlike getDuration_AdsExplainedWithoutAds, which returns
		// seconds.
		return (nAdsExplainedMinutesWithoutAds);
	}
	public static float getDuration_sKeyAdsExplainedBetweenAds()
	{
		// Already stored in seconds, so it is returned without scaling.
		return (nAdsExplainedSecsBetweenAds);
	}
	public static float getDuration_sKeyAdsExplainedBeforeAdsExplained()
	{
		return (nAdsExplainedSecsBeforeAdsExplained);
	}

	// ------------------------------------------------------
	// PACK OF THE DAY
	// ------------------------------------------------------
	public static float getDuration_PackDurationOn()
	{
		// Minutes to seconds. The default of 40 gives 2400.
		return (60 * nPackDurationMinutesOn);
	}
	public static float getDuration_PackDurationOff()
	{
		return (60 * nPackDurationMinutesOff);
	}

	// ------------------------------------------------------
	// SALE
	// ------------------------------------------------------
	public static float getDuration_SaleDuration()
	{
		// Minutes to seconds. The default of 0 gives a zero-length sale.
		return (60 * nSaleDurationMinutes);
	}
}

/*
 * Holds the game's price and reward tables and the formulas that turn them into coin amounts.
 * Static arrays give pack sizes, car and level unlock prices, per-car upgrade costs and recolor
 * prices. The reward methods compute cup, challenge and watch rewards from tunable multipliers,
 * remote settings and the current run's earnings, passing each result through KitUtil.roundModulo
 * with 5.
 */
using UnityEngine;

public class Prices
{
	//
	// coin packs
	//

	public static int[] mPackAmountsSaleRound = { 500, 500, 1000, 5000, 5000, 5000 };

	public static int[] mPackAmounts = { 5000, 15000, 50000, 120000, 250000, 500000 };

	/// <summary>
	/// Sized from the Defines counts; each entry holds the enum's default value until it is
	/// assigned.
	/// </summary>
	public static ShopItem.CurrencyType[] mCarCurrency = new ShopItem.CurrencyType[Defines.nCars];
	public static ShopItem.CurrencyType[] mLevelCurrency = new ShopItem.CurrencyType[Defines.nLevels];

	/// <summary>
	/// One row per car and one column per upgrade step, seven steps each.
	/// </summary>
	public static int[,] mCarUpgrades = new int[,]
	{
		{   30,		50,		90,		130,	220,	450,	800 },		// Blocker
		{   75,		100,	150,	200,	400,	700,	1200 },		// Viktor Chaos
		{   150,	225,	350,	600,	950,	1500,	2500 },		// Slammer
		{   300,	450,	700,	1100,	1700,	2700,	4300 },		// Savanna
		{   750,	1000,	1400,	1900,	2600,	3600,	5000 },		// X-Ci
		{   950,	1200,	1600,	2200,	3000,	4000,	5400 },		// Hack-o-Lantern
		{   1200,	1500,	2000,	2600,	3300,	4300,	5600 },		// Z-52
		{   1400,	1700,	2200,	2800,	3600,	4500,	5800 },		// Outlaw
		{   1600,	1900,	2400,	3000,	3800,	4700,	5900 },		// Rustler
		{   1900,	2300,	2800,	3400,	4100,	5000,	6100 },		// Invader
	};

	/// <summary>
	/// Both tables start at 0 and hold identical values.
	/// </summary>
	public static int[] mCars = { 0, 450, 1900, 4800, 11500, 23500, 41500, 65500, 93500, 124500 };
	public static int[] mLevels = { 0, 450, 1900, 4800, 11500, 23500, 41500, 65500, 93500, 124500 };

	public static int[] mCarCustomizeChangeColor = { 100, 250, 500, 900, 1400, 1900, 2300, 2500, 2900, 3300 };

	//
	// custom rewards
	//

	public static float fRewardCupEarnedMultiplier = 2.0f;
	public static float fRewardChallengeBase = -100.0f;
	public static float fRewardChallengeMultiplierLevel = 100.0f;
	public static float fRewardChallengeMultiplierIndex = 2.0f;

	public static void debug_displayChallengeRewards()
	{
		int total = 0;
		string s = "Prices.debug_displayChallengeRewards:\n";
		for ( int i = 0; i < Defines.nLevels; i++ ) 
		{
			// Levels are printed one-based with two digits.
			s += "\nLevel " + ( i + 1 ).ToString( "00" ) + ": ";
			for ( int j = 0; j < AchievementsManager.nChallengesPerLevel; j++ )
			{
				int r = getRewardChallengeCompleted( i, j );
				total += r;
				s += KitUtil.getNumberFormatted( r );
				s += " ";
			}
		}
		s += "\n\nTotal=" + KitUtil.getNumberFormatted( total );
		KitDebugInfo.d( "" + s );
	}

	public static int getCupReward( int earned_ )
	{
		// The cast truncates any fraction, so earned_ 37 gives 74 before roundModulo.
		int reward = (int) ( earned_ * fRewardCupEarnedMultiplier );
		reward = KitUtil.roundModulo( reward, 5 );
		return reward;
	}

	public static int getRewardChallengeCompleted( int level_index_, int challenge_index_ )
	{
		// For example, level_index_ 0 and challenge_index_ 0 give -100 + 1*100*1*2 = 100, and
		// level_index_ 2 with challenge_index_ 1 gives -100 + 3*100*2*2 = 1100, before
		// roundModulo.
		int reward = (int) ( fRewardChallengeBase + ( level_index_ + 1 ) * fRewardChallengeMultiplierLevel * ( challenge_index_ + 1 ) * fRewardChallengeMultiplierIndex );
		reward = KitUtil.roundModulo( reward, 5 );
		return reward;
	}

	//
	// watch rewards
	//

	public static int getWatchRewardAmount_OnDemand()
	{
		int earned = Score.getEarnedInRun();
		// The percent is stored as a whole number, so 50 becomes 0.5; with nCoinBoostBase 100 and
		// 400 earned this gives 100 + 0.5*400 = 300.
		float fBoostPercent = DefinesRemote.nCoinBoostPercent * 0.01f;
		float fWatchEarned = DefinesRemote.nCoinBoostBase + fBoostPercent * earned;

		return KitUtil.roundModulo( fWatchEarned, 5 );
	}

	public static int getWatchRewardAmount_Interstitial() 
	{
		int earned = Score.getEarnedInRun();
		float fBoostPercent = DefinesRemote.nCoinBoostPercent * 0.01f;
		float fWatchEarned = DefinesRemote.nCoinBoostBase + fBoostPercent * earned;

		// The on-demand amount is scaled again here, so an interstitial percent of 50 turns 300
		// into 150.
		float fInterstitialPercent = DefinesRemote.nCoinRewardInterstitialPercent * 0.01f;
		fWatchEarned *= fInterstitialPercent;

		return KitUtil.roundModulo( fWatchEarned, 5 );
	}
}

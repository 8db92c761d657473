/*
 * Builds the game's static achievement tables and feeds game events into them. initialize must run
 * first. It creates every VRAchievement into per-group arrays: car unlocks, level unlocks,
 * upgrades, cup tiers, misc, and a level-by-slot challenge grid. It then copies the same objects
 * into two flat lists, mAll and mAllNoChallenges, which hold references to the group entries.
 * Saving, loading and language refresh walk mAll and hand each entry its position. The on-event
 * methods find entries by meta info or by fixed misc slot and pass progress through updateTotal or
 * updateDelta.
 */
using UnityEngine;


/// <summary>
/// Every member is static, so one set of tables serves the whole program. Until initialize has run,
/// the arrays are null and any lookup that iterates them throws.
/// </summary>
public class AchievementsManager
{
	/// <summary>
	/// This is the column count of mChallenges. Each level block in initialize writes exactly four
	/// entries, and getChallenge and getChallengePerLevelIndex use this value as the slot bound.
	/// </summary>
	public const int nChallengesPerLevel = 4;
	/// <summary>
	/// Holds every achievement in storage order: cars, levels, upgrades, cups, misc, then
	/// challenges level by level. save, load and loadBestValues pass each entry's index in this
	/// array, so inserting or reordering entries changes the index each one receives.
	/// </summary>
	public static VRAchievement[] mAll;
	/// <summary>
	/// Holds the same objects as mAll without the challenges, in a different order: misc slot 0
	/// first, then the four groups, then misc slots 3, 2, 4 and 1.
	/// </summary>
	public static VRAchievement[] mAllNoChallenges;
	public static VRAchievement[] mUnlockCar;
	public static VRAchievement[] mUnlockLevel;
	public static VRAchievement[] mUpgrade;
	public static VRAchievement[] mCups;
	public static VRAchievement[] mMisc;
	/// <summary>
	/// Indexed as [level, slot], with VRLevelInfo.nLevels rows and nChallengesPerLevel columns.
	/// </summary>
	public static VRAchievement[,] mChallenges;
	public static string debug_printInfo = string.Empty;

	/// <summary>
	/// Linear search that returns the first entry whose meta info equals meta_info_, or null. Cups
	/// and misc entries all use meta 0, so this lookup only tells entries apart inside the car,
	/// level and upgrade groups.
	/// </summary>
	public static VRAchievement getAchievement(VRAchievement[] achievements_, int meta_info_) {
		foreach (VRAchievement a in achievements_) { if (a.getMetaInfo() == meta_info_) { return a; } }
		return null;
	}
	/// <summary>
	/// Matches on ID using C# string equality, which compares values rather than references, and
	/// returns null when nothing matches.
	/// </summary>
	public static VRAchievement getAchievement(VRAchievement[] achievements_, string id_) {
		foreach (VRAchievement a in achievements_) { if (a.getID() == id_) { return a; } }
		return null;
	}

	/// <summary>
	/// Sizes and fills every array, then links the flat lists. Calling it again replaces every
	/// array with new VRAchievement objects, so references to old entries held elsewhere are no
	/// longer part of the tables.
	/// </summary>
	public static void initialize() {
		//
		// allocate
		//
		const int nAchievementUnlockCar = 9;	// not the free one
		// These sizes only line up when VRLevelInfo.nLevels is 10. Exactly nine level unlocks are
		// written and the challenge blocks fill levels 0 to 9, so any other count leaves null
		// slots or indexes out of range.
		const int nAchievementUnlockLevel = VRLevelInfo.nLevels - 1;	// not the first one
		const int nAchievementUpgrade = 10;	// for each car (10)
		const int nAchievementCups = 12;	// 2, 5, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100
		const int nAchievementMisc = 5;		// # misc achievements
		const int nAchievementChallenges = nChallengesPerLevel * VRLevelInfo.nLevels;	// for each level (10)

		// With ten levels, 9 + 9 + 10 + 12 + 5 + 40 = 85 entries go in mAll, and 85 - 40 = 45 in
		// mAllNoChallenges.
		int nTotalAchievements = nAchievementUnlockCar+nAchievementUnlockLevel+nAchievementUpgrade+nAchievementCups+nAchievementMisc+nAchievementChallenges;
		int nTotalAchievementsNoChallenges = nTotalAchievements-nAchievementChallenges;
	
		mAll = new VRAchievement[nTotalAchievements];
		mAllNoChallenges = new VRAchievement[nTotalAchievementsNoChallenges];
		mUnlockCar = new VRAchievement[nAchievementUnlockCar];
		mUnlockLevel = new VRAchievement[nAchievementUnlockLevel];
		mUpgrade = new VRAchievement[nAchievementUpgrade];
		mCups = new VRAchievement[nAchievementCups];
		mMisc = new VRAchievement[nAchievementMisc];
		mChallenges = new VRAchievement[VRLevelInfo.nLevels, nChallengesPerLevel];
		// count is the write cursor for the current group. It is reset to 0 before each group
		// because every group array starts at index 0.
		int count = 0;


		// -----------------------------------------------------

		// unlock cars
		count=0;
		// The third argument is the meta info that the int overload of getAchievement matches. It
		// runs 1 to 9 here, so onCarUnlocked(n) finds entry n and car index 0 has no entry.
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_1"/*NOTRANS*/, 1f, 1, VRAchievement.Type.UnlockCar, false);		// Maui
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_2"/*NOTRANS*/, 1f, 2, VRAchievement.Type.UnlockCar, false);		// Body5
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_3"/*NOTRANS*/, 1f, 3, VRAchievement.Type.UnlockCar, false);		// Blazer
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_4"/*NOTRANS*/, 1f, 4, VRAchievement.Type.UnlockCar, false);		// Blackjac
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_5"/*NOTRANS*/, 1f, 5, VRAchievement.Type.UnlockCar, false);		// '69
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_6"/*NOTRANS*/, 1f, 6, VRAchievement.Type.UnlockCar, false);		// Aura
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_7"/*NOTRANS*/, 1f, 7, VRAchievement.Type.UnlockCar, false);		// Indy
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_8"/*NOTRANS*/, 1f, 8, VRAchievement.Type.UnlockCar, false);		// Kaora
		mUnlockCar[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_CAR_9"/*NOTRANS*/, 1f, 9, VRAchievement.Type.UnlockCar, false);		// Blaster
		count=0;

		// unlock levels
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_1"/*NOTRANS*/, 1f, 1, VRAchievement.Type.UnlockLevel, false);		// Buccaneers Den
		// Level unlocks also use meta info 1 to 9, so onLevelUnlocked(0) matches nothing and
		// returns without an update.
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_2"/*NOTRANS*/, 1f, 2, VRAchievement.Type.UnlockLevel, false);		// Bermuda Triangle
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_3"/*NOTRANS*/, 1f, 3, VRAchievement.Type.UnlockLevel, false);		// Witches Tower
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_4"/*NOTRANS*/, 1f, 4, VRAchievement.Type.UnlockLevel, false);		// Suzu Island
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_5"/*NOTRANS*/, 1f, 5, VRAchievement.Type.UnlockLevel, false);		// Poseidons Palace
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_6"/*NOTRANS*/, 1f, 6, VRAchievement.Type.UnlockLevel, false);		// The Lonesome Isle
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_7"/*NOTRANS*/, 1f, 7, VRAchievement.Type.UnlockLevel, false);		// The Forsaken Dock
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_8"/*NOTRANS*/, 1f, 8, VRAchievement.Type.UnlockLevel, false);		// Sawtooth Shoals
		mUnlockLevel[count++] = new VRAchievement("ACHIEVEMENT_ID_UNLOCK_LEVEL_9"/*NOTRANS*/, 1f, 9, VRAchievement.Type.UnlockLevel, false);		// The Universe
		count=0;

		// upgrades
		const int upgrade_target = 28;
		// All ten entries share upgrade_target as their second argument. Meta info here runs 0 to
		// 9, so onCarUpgrade covers car indices 0 through 9, one more than the unlock groups.
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_0"/*NOTRANS*/, upgrade_target, 0, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_1"/*NOTRANS*/, upgrade_target, 1, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_2"/*NOTRANS*/, upgrade_target, 2, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_3"/*NOTRANS*/, upgrade_target, 3, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_4"/*NOTRANS*/, upgrade_target, 4, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_5"/*NOTRANS*/, upgrade_target, 5, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_6"/*NOTRANS*/, upgrade_target, 6, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_7"/*NOTRANS*/, upgrade_target, 7, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_8"/*NOTRANS*/, upgrade_target, 8, VRAchievement.Type.Upgrade, false);
		mUpgrade[count++] = new VRAchievement("ACHIEVEMENT_ID_UPGRADE_9"/*NOTRANS*/, upgrade_target, 9, VRAchievement.Type.Upgrade, false);
		count=0;

		// cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_2"/*NOTRANS*/, 2f, 0, VRAchievement.Type.Cups, false);		// 2 Cups
		// Cup tiers differ only in their second argument. All of them share meta info 0, so they
		// are reached by iterating mCups in onCupWon, not through getAchievement.
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_5"/*NOTRANS*/, 5f, 0, VRAchievement.Type.Cups, false);		// 5 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_10"/*NOTRANS*/, 10f, 0, VRAchievement.Type.Cups, false);	// 10 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_20"/*NOTRANS*/, 20f, 0, VRAchievement.Type.Cups, false);	// 20 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_30"/*NOTRANS*/, 30f, 0, VRAchievement.Type.Cups, false);	// 30 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_40"/*NOTRANS*/, 40f, 0, VRAchievement.Type.Cups, false);	// 40 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_50"/*NOTRANS*/, 50f, 0, VRAchievement.Type.Cups, false);	// 50 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_60"/*NOTRANS*/, 60f, 0, VRAchievement.Type.Cups, false);	// 60 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_70"/*NOTRANS*/, 70f, 0, VRAchievement.Type.Cups, false);	// 70 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_80"/*NOTRANS*/, 80f, 0, VRAchievement.Type.Cups, false);		// 80 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_90"/*NOTRANS*/, 90f, 0, VRAchievement.Type.Cups, false);	// 90 Cups
		mCups[count++] = new VRAchievement("ACHIEVEMENT_ID_CUPS_100"/*NOTRANS*/, 100f, 0, VRAchievement.Type.Cups, false);	// 100 Cups
		count=0;

		// misc
		mMisc[count++] = new VRAchievement("ACHIEVEMENT_ID_MISC_CHANGE_COLOR"/*NOTRANS*/, 1f, 0, VRAchievement.Type.Misc_ChangeColor, false);		// GarageChangeColor
		// Misc slots are fixed by position: 0 color change, 1 credits, 2 red, 3 white, 4 black.
		// onChangeCarColor, onVisitCredits and the mAllNoChallenges links index these slots
		// directly, so moving an entry here changes which event updates it.
		mMisc[count++] = new VRAchievement("ACHIEVEMENT_ID_MISC_CREDITS"/*NOTRANS*/, 1f, 0, VRAchievement.Type.Misc_Credits, false);		// Credits
		mMisc[count++] = new VRAchievement("ACHIEVEMENT_ID_MISC_RED_CAR"/*NOTRANS*/, 1f, 0, VRAchievement.Type.Misc_RedCar, false);		// GarageChangeColorRed
		mMisc[count++] = new VRAchievement("ACHIEVEMENT_ID_MISC_WHITE_CAR"/*NOTRANS*/, 1f, 0, VRAchievement.Type.Misc_WhiteCar, false);		// GarageChangeColorWhite
		mMisc[count++] = new VRAchievement("ACHIEVEMENT_ID_MISC_BLACK_CAR"/*NOTRANS*/, 1f, 0, VRAchievement.Type.Misc_BlackCar, false);		// GarageChangeColorBlack
		count=0;

		// challenges
		const float nDriftStandard = 10f;
		// These four values are shared by every level: slot 0 gets 10, slot 1 gets 20, slot 2 gets
		// 40 and slot 3 gets 60. Only slot 0 passes false as the last argument.
		const float nJumpStandard = 20f;
		const float nDriftAdvanced = 40f;
		const float nJumpAdvanced = 60f;


		////////////////////////////////////////////////// level 0
		count=0;
		// level is advanced with ++level before each later block, so the row comes from block
		// order, not from the ID text. The blocks must therefore stay in order 0 to 9. Even levels
		// list the types Drift, Jump, Drift, Jump, and odd levels list Jump, Drift, Jump, Drift.
		int level = 0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_0_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Drift, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_0_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_0_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_0_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Jump, true);
		count=0;

		// level 1 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_1_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Jump, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_1_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_1_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_1_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Drift, true);
		count=0;

		// level 2 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_2_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Drift, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_2_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_2_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_2_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Jump, true);
		count=0;

		// level 3 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_3_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Jump, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_3_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_3_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_3_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Drift, true);
		count=0;

		// level 4 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_4_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Drift, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_4_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_4_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_4_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Jump, true);
		count=0;

		// level 5 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_5_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Jump, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_5_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_5_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_5_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Drift, true);
		count=0;

		// level 6 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_6_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Drift, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_6_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_6_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_6_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Jump, true);
		count=0;

		// level 7 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_7_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Jump, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_7_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_7_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_7_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Drift, true);
		count=0;

		// level 8 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_8_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Drift, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_8_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_8_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_8_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Jump, true);
		count=0;

		// level 9 ----------------------
		++level;
		count=0;
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_9_0"/*NOTRANS*/, nDriftStandard, level, VRAchievement.Type.Jump, false);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_9_1"/*NOTRANS*/, nJumpStandard, level, VRAchievement.Type.Drift, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_9_2"/*NOTRANS*/, nDriftAdvanced, level, VRAchievement.Type.Jump, true);
		mChallenges[level, count++] = new VRAchievement("ACHIEVEMENT_ID_CHALLENGE_9_3"/*NOTRANS*/, nJumpAdvanced, level, VRAchievement.Type.Drift, true);
		count=0;

		// -------------------------

		// mAll
		count=0;

		// Group order here defines the storage indices. The loops copy references rather than
		// creating objects, so progress applied through a group array is visible through mAll as
		// well.
		for (int i=0; i<mUnlockCar.Length; i++) { mAll[count++] = mUnlockCar[i]; }
		for (int i=0; i<mUnlockLevel.Length; i++) { mAll[count++] = mUnlockLevel[i]; }
		for (int i=0; i<mUpgrade.Length; i++) { mAll[count++] = mUpgrade[i]; }
		for (int i=0; i<mCups.Length; i++) { mAll[count++] = mCups[i]; }
		for (int i=0; i<mMisc.Length; i++) { mAll[count++] = mMisc[i]; }

		// Challenges follow row by row. With ten levels, level l slot c lands at index 45 + l*4 +
		// c; for example, level 2 slot 3 lands at 56.
		for (int l=0; l<VRLevelInfo.nLevels; ++l) {
			for (int c=0; c<AchievementsManager.nChallengesPerLevel; ++c) {
				mAll[count++] = mChallenges[l, c];
			}
		}

		count=0;

		// The cursor restarts for the second list, which begins with misc slot 0. The total number
		// of writes below must equal the array length, or the last write indexes past the end.
		mAllNoChallenges[count++] = mMisc[0];		// Garage Colour

		for (int i=0; i<mUnlockCar.Length; i++) { mAllNoChallenges[count++] = mUnlockCar[i]; }
		for (int i=0; i<mUnlockLevel.Length; i++) { mAllNoChallenges[count++] = mUnlockLevel[i]; }
		for (int i=0; i<mUpgrade.Length; i++) { mAllNoChallenges[count++] = mUpgrade[i]; }
		for (int i=0; i<mCups.Length; i++) { mAllNoChallenges[count++] = mCups[i]; }

		// The remaining misc slots go last in the order 3, 2, 4, 1 rather than in their creation
		// order.
		mAllNoChallenges[count++] = mMisc[3];		// white car
		mAllNoChallenges[count++] = mMisc[2];		// red car
		mAllNoChallenges[count++] = mMisc[4];		// black car
		mAllNoChallenges[count++] = mMisc[1];		// credits

		// This call comes only after mAll is fully filled, because onLanguageUpdate calls a method
		// on every entry and would hit a null slot earlier.
		onLanguageUpdate();
	}

	public static void onLanguageUpdate() {
		foreach (VRAchievement a in mAll) { a.onLanguageUpdate(); }
	}
	public static void save() {
		// Each entry receives its mAll position, so save and load must see the same array order
		// and size.
		for (int i=0; i<mAll.Length; i++) { mAll[i].save(i); }
	}
	public static void load() {
		for (int i=0; i<mAll.Length; i++) { mAll[i].load(i); }
	}
	/// <summary>
	/// Returns true if any entry reports a change. The call is made before the OR, so every entry
	/// still loads after an earlier one has returned true.
	/// </summary>
	public static bool loadBestValues() {
		bool has_changed = false;
		for (int i=0; i<mAll.Length; i++) {
			bool changed_ = mAll[i].loadBestValues(i);
			has_changed = has_changed || changed_;
		}
		return has_changed;
	}

	/// <summary>
	/// Works on any flat list, such as mAll or one group array. An empty list gives 0.
	/// </summary>
	public static int getNumAchievementsCompleted(VRAchievement[] list_) {
		int completed = 0;
		for (int c=0, end=list_.Length; c<end; c++) {
			if (list_[c].isCompleted()) { completed++; }
		}
		return completed;
	}

	/// <summary>
	/// Scans the grid level by level with == and returns only the slot number (0 to 3), not the
	/// level. It returns -1 when a_ is not in the grid, for example an upgrade entry.
	/// </summary>
	public static int getChallengePerLevelIndex(VRAchievement a_) {
		for (int l=0; l<VRLevelInfo.nLevels; ++l) {
			for (int i=0; i<AchievementsManager.nChallengesPerLevel; ++i) {
				if (mChallenges[l, i] == a_) { return i; }
			}
		}
		return -1;
	}
	/// <summary>
	/// Out-of-range input gives null instead of an exception; for example, getChallenge(0, 4)
	/// returns null.
	/// </summary>
	public static VRAchievement getChallenge(int level_, int index_) {
		if (level_ < 0 || level_ >= VRLevelInfo.nLevels) { return null; }
		if (index_ < 0 || index_ >= nChallengesPerLevel) { return null; }
		return mChallenges[level_, index_];
	}

// -------------------------------------


	public static void onCupWon() {

		// The value from Profile.getCupsWon is passed to every cup tier through updateTotal. All
		// twelve tiers see the same number, and only their own second constructor argument tells
		// them apart.
		int cups_to_be_evaluated = Profile.getCupsWon();

		for (int i=0, end=mCups.Length; i<end; i++) {
			mCups[i].updateTotal(cups_to_be_evaluated);
		}
	}

	public static void onLevelUnlocked(int level_index_) {
		// The null check covers level indices with no entry, such as 0 or anything above 9.
		VRAchievement a = AchievementsManager.getAchievement(mUnlockLevel, level_index_);
		if (a != null) { a.updateTotal(1f); }
	}

	public static void onCarUnlocked(int car_index_) {
		VRAchievement a = AchievementsManager.getAchievement(mUnlockCar, car_index_);
		if (a != null) { a.updateTotal(1f); }
	}

	public static void onCarUpgrade(int car_index_) {
		// Uses updateDelta with 1 on each call, while the unlock handlers pass 1 through
		// updateTotal.
		VRAchievement a = AchievementsManager.getAchievement(mUpgrade, car_index_);
		if (a != null) { a.updateDelta(1f); }
	}

	public static void onChangeCarColor(int car_index_, float ratio1_, float ratio2_) {

		// any color change
		VRAchievement a = mMisc[0];
		// Slot 0 is updated on every call, whatever car or colors are given.
		if (a != null) { a.updateTotal(1f); }

		// red car
		a = mMisc[2];
		if (a != null) {
			// Red checks only the first ratio and requires car index 6. White and black below
			// check both ratios and require car indices 4 and 9.
			if (CarItem.isColorRatioRed(ratio1_) && car_index_ == 6) { a.updateTotal(1f); }
		}

		// white car
		a = mMisc[3];
		if (a != null) {
			if (CarItem.isColorRatioWhite(ratio1_) && CarItem.isColorRatioWhite(ratio2_) && car_index_ == 4) { a.updateTotal(1f); }
		}

		// black car
		a = mMisc[4];
		if (a != null) {
			if (CarItem.isColorRatioBlack(ratio1_) && CarItem.isColorRatioBlack(ratio2_) && car_index_ == 9) { a.updateTotal(1f); }
		}

	}

	public static void onVisitCredits() {
		// Misc slot 1 is the credits entry created in initialize.
		VRAchievement a = mMisc[1];
		if (a != null) { a.updateTotal(1f); }
	}

} // AchievementsManager

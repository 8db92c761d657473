// Achievements and per-level challenges, and the tutorials.
using System.Collections.Generic;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// Scans the metadata that the Prime31 game-services class returns and counts an achievement as
	/// unlocked when its entry has a positive lastUpdatedTimestamp; an id with no entry gives
	/// false.
	/// </summary>
	static bool unlockedInGameServices(string id_)
	{
		foreach (Prime31.GPGAchievementMetadata m in Prime31.PlayGameServices.getAllAchievementMetadata())
		{
			if (m.achievementId == id_ && m.lastUpdatedTimestamp > 0) { return true; }
		}
		return false;
	}

	[Fact]
	public void ScreenShowsProgressAndACompletedChallengePopsUpAdvancesAndUnlocks()
	{
		Game.startAtMain();
		// Signing in goes through the achievements screen: its game-services button, then yes on
		// the confirm dialog, after which the counter reads none of the 45 achievements.
		Game.run("click moduleAchievements.onClick", "wait 1", "click moduleAchievementsOpen.onClickGameServices", "wait 1", "click moduleConfirm.onClickYes", "wait 1");
		Assert.True(PluginGameServices.isAuthenticated());
		Assert.Equal("0/45", UIManager.pThis.moduleAchievementsOpen.progress.text);
		// Opening the credits from the settings screen unlocks the credits achievement, and the
		// next visit to the achievements screen counts it as 1/45.
		Game.run("click moduleBack.onClick", "wait 1", "click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickCredits", "wait 1");
		Assert.True(unlockedInGameServices("ACHIEVEMENT_ID_MISC_CREDITS"));
		Game.run("key Escape", "wait 1", "key Escape", "wait 1", "click moduleAchievements.onClick", "wait 1");
		Assert.Equal("1/45", UIManager.pThis.moduleAchievementsOpen.progress.text);
		Game.run("click moduleBack.onClick", "wait 1");

		// Challenges come with a second car; the first of level 0 is drifting.
		Profile.mItemCar[1].unlock();
		MenuTests.race();
		VRAchievement drift = ChallengeManager.getActiveChallenge();
		Assert.Same(AchievementsManager.getChallenge(0, 0), drift);
		// What Score.update adds while the car drifts.
		drift.updateDelta(drift.getAmountRequired());
		// One waited second is enough for the challenge to count as completed and for its popup to
		// open.
		Game.run("wait 1");
		Assert.True(drift.isCompleted());
		Assert.True(UIManager.pThis.modulePopupAchievement.gameObject.activeSelf);
		Assert.False(unlockedInGameServices(drift.getID()));		// queued until the garage
		// Quitting the race and pressing play lands in the garage, as the location line of the
		// next run output shows. The queued unlock is seen only after that, and level 0's active
		// challenge index moves from 0 to 1.
		Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 6", "click modulePlay.onClick", "wait 3");
		Assert.StartsWith("location=Garage", Game.run("wait 1"));
		Assert.True(unlockedInGameServices(drift.getID()));
		Assert.Equal(1, Profile.mItemLevel[0].getIndexChallengeActive());
		// Two play clicks start the next race with the second challenge of level 0 active.
		Game.run("click modulePlay.onClick", "wait 2", "click modulePlay.onClick", "wait 3");
		Assert.Same(AchievementsManager.getChallenge(0, 1), ChallengeManager.getActiveChallenge());

		// The challenge's result closed before its other containers grew back; a result without rewards shows them.
		Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 6");
		Assert.Equal(UnityEngine.Vector3.one, UIManager.pThis.moduleResult.rewardOtherContainer1.localScale);
	}

	[Fact]
	public void ChallengesNeedTwoCarsAndBlockedOnesDoNotAdvance()
	{
		Game.startAtMain();
		MenuTests.race();
		// With one unlocked car no challenge is active, and updateDelta on a challenge that is not
		// active adds nothing to it.
		Assert.Null(ChallengeManager.getActiveChallenge());
		VRAchievement next = AchievementsManager.getChallenge(0, 1);
		next.updateDelta(50f);
		Assert.Equal(0f, next.getAmountCompleted());
		VRAchievement cups = AchievementsManager.mCups[0];
		// updateTotal keeps the largest total given. 1 then 0.5 leaves 1, and 9 completes the cup
		// entry while its amount stops at 2.
		cups.updateTotal(1f);
		cups.updateTotal(0.5f);
		Assert.Equal(1f, cups.getAmountCompleted());
		cups.updateTotal(9f);
		Assert.True(cups.isCompleted());
		Assert.Equal(2f, cups.getAmountCompleted());
		Assert.False(UIManager.pThis.modulePopupAchievement.gameObject.activeSelf);		// only challenges pop up
	}

	[Fact]
	public void TutorialsPedalsUpgradesCupUnlockCarUnlockLevelAndTips()
	{
		DebugInfo.bShortCups = false;
		Game.start();
		// A fresh start goes straight into a race in which the tutorial module shows; eight more
		// seconds record the pedals tutorial as shown once.
		Assert.Contains("moduleTutorials", Game.run("wait 6"));
		Game.run("wait 8");
		Assert.Equal(1, Profile.nTutorialShownPedals);
		Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 3");
		// Back in the garage after quitting, the upgrades tutorial is due. Stepping it left and
		// then right closes it and records it as shown once.
		Assert.True(UIManager.pThis.moduleTutorials.shouldShowUpgrades());
		Assert.Contains("moduleTutorials", Game.run("wait 1"));
		Game.run("click moduleTutorials.onUpgradeLeft", "wait 1", "click moduleTutorials.onUpgradeRight", "wait 2");
		Assert.Equal(1, Profile.nTutorialShownUpgrades);
		Assert.DoesNotContain("moduleTutorials", Game.run("wait 1"));
		Assert.True(UIManager.pThis.moduleUpgrades.buttons.gameObject.activeSelf);		// more upgrades can be bought

		// The second race shows the cup hint; a cup then brings the unlock-car hint in the garage.
		DebugInfo.bShortCups = true;
		Assert.True(UIManager.pThis.moduleTutorials.shouldShowCups());
		// The second race, with the gas held for fifteen seconds and bShortCups on, is expected to
		// win a cup and to show the cup hint once.
		Game.run("click modulePlay.onClick", "wait 2", "click modulePlay.onClick", "wait 3", "click moduleHUD.onPressGas", "wait 15");
		Assert.Equal(1, Profile.nTutorialShownCup);
		Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 6", "click modulePlay.onClick", "wait 3");
		Assert.True(Score.hasWonCupThisRun());
		Assert.Equal(2, Profile.getRunsPlayed());
		Assert.Contains("moduleTutorials", Game.run("wait 1"));
		// Force-closing the unlock hint records it as shown once and leaves two cars unlocked.
		Game.run("click moduleTutorials.onClickForceCloseUnlock", "wait 2");
		Assert.Equal(1, Profile.nTutorialShownUnlockCar);
		Assert.Equal(2, Profile.getUnlockedCars());
		Assert.True(UIManager.pThis.moduleUpgrades.buttons.gameObject.activeSelf);
		Assert.False(UIManager.pThis.moduleTutorials.shouldShowUnlockLevel());		// needs two cups
		Assert.True(UIManager.pThis.moduleTutorials.shouldShowTipCup(true));		// the cup of this car and level is won
	}
}

// The under-age boot, Facebook and game services on the result screen, the
// offers bubble, and the tracking and analytics calls.
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SocialTests
{
	/// <summary>
	/// Input for reaching the result from the garage: two play presses, five seconds of gas, then
	/// pause and quit.
	/// </summary>
	static readonly string[] sRaceToResult = { "click modulePlay.onClick", "wait 3", "click modulePlay.onClick", "wait 3", "click moduleHUD.onPressGas", "wait 5",
		"click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 5" };

	/// The first launch up to the garage, the upgrades hint closed, then a race quit after a few
	/// seconds of gas: the result screen.
	public static string toResult(bool under_age_ = false)
	{
		Game.start(null, under_age_);
		Game.quitFirstRace();
		Game.run("click moduleTutorials.onClickForceCloseUpgrades", "wait 2");
		// It returns the state text of the last step, which callers check with a "location="
		// prefix.
		return Game.run(sRaceToResult);
	}

	static bool logged(string start_)
	{
		return ServiceStandIn.mLog.Exists(l_ => l_.StartsWith(start_));
	}

	[Fact]
	public void UnderAgeBootLeavesFacebookAndGameServicesOff()
	{
		string s = Game.startAtMain(true);
		// The state text lists the modules on screen, so the absence of the like and achievements
		// modules shows they are hidden for under-age players.
		Assert.StartsWith("location=Main", s);
		Assert.DoesNotContain("moduleLike", s);
		Assert.DoesNotContain("moduleAchievements", s);
		Assert.False(PluginFB.isInitialized() || PluginGameServices.isInitialized());
		Assert.False(logged("[Facebook]") || logged("[GameServices]"));
		// Analytics and ads still start their sessions under age.
		Assert.True(logged("[Analytics] StartSession") && logged("[Ads] StartSession"));
	}

	[Fact]
	public void UnderAgeResultHasNoLeaderboardAndItsButtonsReachNoFacebook()
	{
		Assert.StartsWith("location=Result", toResult(true));
		UIResult r = UIManager.pThis.moduleResult;
		Assert.False(r.backgroundContainer.gameObject.activeSelf || r.leaderboardButtonInvite.gameObject.activeSelf);
		Game.run("click moduleResult.onClickShare", "click moduleResult.onClickInvite", "click moduleResult.onClickLogin", "wait 1",
			"click moduleLoginDetailsFB.onClickLogin", "wait 2");
		Assert.False(logged("[Facebook]") || logged("[GameServices]"));
	}

	[Fact]
	public void FacebookLogInFromTheResultShowsTheFriendsThenInviteShareAndLogOut()
	{
		toResult();
		UIResult r = UIManager.pThis.moduleResult;
		Game.run("click moduleResult.onClickFriends", "wait 1");
		// Without a login, the friends tab shows the login panel instead of entries.
		Assert.True(r.leaderboardLogin.gameObject.activeSelf);
		Assert.Contains("moduleLoginDetailsFB", Game.run("click moduleResult.onClickLogin", "wait 1"));
		// The dialog's login button closes the dialog once the login completes.
		Assert.DoesNotContain("moduleLoginDetailsFB", Game.run("click moduleLoginDetailsFB.onClickLogin", "wait 2"));
		Assert.True(PluginFB.isLoggedInAndHasPermissionsThisGameSession());
		// Completing the login posts a score, logged here with the value 0.
		Assert.True(logged("[Facebook] PostScore: 0"));
		Assert.True(r.leaderboardEntriesFriends.gameObject.activeSelf && !r.leaderboardLogin.gameObject.activeSelf);
		Assert.Equal("Player", r.mLeaderboardEntriesFriends[0].username.text);
		Assert.True(r.infoInvitePanel.gameObject.activeSelf);
		Game.run("click moduleResult.onClickInvite", "click moduleResult.onClickShare");
		Assert.True(logged("[Facebook] AppInvite: ") && logged("[Facebook] ShareLink: "));

		// The SDK keeps the login: a relaunch counts it for the session and reads the friends again.
		Game.start(Game.sPrefs);
		// The wait lets the relaunch finish starting before the result module is read again.
		Game.run("wait 6");
		r = UIManager.pThis.moduleResult;
		Assert.True(PluginFB.isLoggedInAndHasPermissionsThisGameSession());
		Assert.Equal("Player", r.mLeaderboardEntriesFriends[0].username.text);

		// The player logs out of Facebook outside the game: the friends tab asks for a login again.
		FB.IsLoggedIn = false;
		Game.run("click moduleResult.onClickFriends", "wait 1");
		Assert.False(PluginFB.isLoggedInAndHasPermissionsThisGameSession());
		Assert.True(r.leaderboardLogin.gameObject.activeSelf && !r.leaderboardEntriesFriends.gameObject.activeSelf);
		// The first friends entry's name is disabled once the tab falls back to the login panel.
		Assert.False(r.mLeaderboardEntriesFriends[0].username.enabled);
	}

	[Fact]
	public void GameServicesSignInAfterTheUpgradesHintPostsTheBestToTheGlobalLeaderboard()
	{
		toResult();
		Assert.True(PluginGameServices.isAuthenticated());
		int best = Profile.mItemLevel[0].getBest();
		Assert.True(best > 0);
		// The submission carries the leaderboard id, the level's best distance and a flag for a
		// new best.
		Assert.True(logged("[GameServices] submitScore: YOUR_LEADERBOARD_ID_0 " + best + ", best=True"));
		UIResult r = UIManager.pThis.moduleResult;
		Assert.True(r.leaderboardEntriesGlobal.gameObject.activeSelf);
		Assert.Equal("Player", r.mLeaderboardEntriesGlobal[0].username.text);
		Assert.Equal(1, PluginGameServices.mScoresInfo[0].rank_me);
		Assert.Equal("Player", UIManager.pThis.moduleLevels.mLeaderboardEntries[0].username.text);

		// The service keeps the score: a relaunch signs in and the level card shows the rank.
		Game.start(Game.sPrefs);
		// After the relaunch, two play presses reach the level selection.
		Assert.StartsWith("location=Levels", Game.run("wait 6", "click modulePlay.onClick", "wait 1", "click modulePlay.onClick", "wait 1"));
		Assert.Equal("#1", UIManager.pThis.moduleLevels.getUILevel(0).worldRank.text);
	}

	[Fact]
	public void AnAchievementCompletedSignedOutIsUnlockedWhenThePlayerSignsIn()
	{
		Assert.StartsWith("location=Main", Game.startAtMain());
		Assert.False(PluginGameServices.isAuthenticated());
		// Visiting the credits and backing out twice completes the misc achievement while signed
		// out, and no unlock is sent yet.
		Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickCredits", "wait 1",
			"click moduleBack.onClick", "wait 1", "click moduleBack.onClick", "wait 1");
		Assert.True(AchievementsManager.mMisc[1].isCompleted());
		Assert.False(logged("[GameServices] unlockAchievement"));
		Game.run("click moduleAchievements.onClick", "wait 1");
		// Signing in from the achievements screen sends the pending unlock as new and shows the
		// sign-in confirmation.
		string s = Game.run("click moduleAchievementsOpen.onClickGameServices", "wait 2");
		Assert.True(PluginGameServices.isAuthenticated());
		Assert.True(logged("[GameServices] unlockAchievement: ACHIEVEMENT_ID_MISC_CREDITS, new=True"));
		Assert.Contains("moduleConfirm", s);
		Assert.Equal(Strings.sGoogleLogin, UIManager.pThis.moduleConfirm.textMessageAlone.text);

		// The service keeps it: after a relaunch and a sign-in its dashboard lists it unlocked.
		Game.start(Game.sPrefs);
		// The first button press signs in again after the relaunch; the second opens the
		// dashboard, whose log line counts the unlocked achievements.
		Game.run("wait 6", "click moduleAchievements.onClick", "wait 1", "click moduleAchievementsOpen.onClickGameServices", "wait 2",
			"click moduleAchievementsOpen.onClickGameServices", "wait 1");
		Assert.True(logged("[GameServices] showAchievements: 1 unlocked"));
	}

	[Fact]
	public void OffersBubbleShowsOnTheSecondResultAndHidesOnContinue()
	{
		toResult();
		// There is no bubble after the first result.
		Assert.False(Offers.bUIActive);
		Game.run("click moduleResult.onClickForceEnd", "wait 3");
		Assert.StartsWith("location=Result", Game.run(sRaceToResult));
		Assert.True(Offers.bUIActive);
		Game.run("click moduleResult.onClickForceEnd", "wait 3");
		Assert.False(Offers.bUIActive);
	}

	[Fact]
	public void TrackingAndAnalyticsHearTheSessionTheRunAndTheResult()
	{
		toResult();
		Game.run("click moduleResult.onClickInvite", "click moduleResult.onClickForceEnd", "wait 3");
		Assert.True(logged("[Tracking] MeasureSession"));
		Assert.True(logged("[Analytics] Run Ended level=1 runs=2"));
		// Only the invite was pressed before closing, so clickInvite is the only click flag that
		// is true.
		Assert.True(logged("[Analytics] Result Closed adAvailable=True clickAd=False clickDoubleCoins=False clickInvite=True"));
	}
}

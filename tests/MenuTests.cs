// The main screen and the menus reached from it, the offers before the
// garage or a race, graphics by device and the debug screens.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// The addresses opened while the commands run.
	public static string urls(params string[] commands_)
	{
		// Swaps Console.Out for a buffer while the commands run, since each opened address shows
		// up there as an OpenURL line; the finally restores it even when Game.run's exception
		// check fails.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { Game.run(commands_); }
		finally { Console.SetOut(was); }
		return w.ToString();
	}

	/// From the main screen into a race: the garage's upgrades tutorial closed, the first level played.
	public static string race()
	{
		// Play opens the garage, its upgrades tutorial is closed, play opens the levels, and play
		// on the level starts the race.
		return Game.run("click modulePlay.onClick", "wait 2", "click moduleTutorials.onClickForceCloseUpgrades", "wait 2",
			"click modulePlay.onClick", "wait 2", "click modulePlay.onClick", "wait 3");
	}

	/// <summary>
	/// Read each time, as Game.start clears the static it reads.
	/// </summary>
	static UIManager ui { get { return UIManager.pThis; } }

	[Fact]
	public void MainScreenOpensEachScreenAndEscapeAsksBeforeQuitting()
	{
		Assert.StartsWith("location=Main", Game.startAtMain());
		Assert.StartsWith("location=Settings", Game.run("click moduleSettings.onClick", "wait 1"));
		// Escape backs out of a screen opened from the main screen.
		Assert.StartsWith("location=Main", Game.run("key Escape", "wait 1"));
		Assert.StartsWith("location=Achievements", Game.run("click moduleAchievements.onClick", "wait 1"));
		Assert.StartsWith("location=Main", Game.run("click moduleBack.onClick", "wait 1"));
		// On the main screen, Escape asks before quitting, a second Escape dismisses the question,
		// and only Yes sets the host's quit flag.
		Assert.Contains("moduleConfirm", Game.run("key Escape", "wait 1"));
		Assert.DoesNotContain("moduleConfirm", Game.run("key Escape", "wait 1"));
		Assert.False(EngineHost.bQuit);
		Game.run("key Escape", "wait 1", "click moduleConfirm.onClickYes");
		Assert.True(EngineHost.bQuit);
		// A new launch after quitting still reaches the garage.
		Game.startAtMain();
		Assert.StartsWith("location=Garage", Game.run("click modulePlay.onClick", "wait 1"));
	}

	[Fact]
	public void SettingsKeepVolumesAndMinimapAndSignOutStaysUntilSignIn()
	{
		Game.startAtMain();
		// Signs in through the achievements screen's game services button, then opens settings
		// while signed in.
		Game.run("click moduleAchievements.onClick", "wait 1", "click moduleAchievementsOpen.onClickGameServices", "wait 1", "click moduleConfirm.onClickYes", "wait 1",
			"click moduleBack.onClick", "wait 1", "click moduleSettings.onClick", "wait 1");
		Assert.True(PluginGameServices.isAuthenticated());
		bool minimap = Profile.bMinimap;
		// Slider steps are tenths: sound at 3 reads 30% and gives 0.3, and music at 5 gives 0.5.
		Game.run("slide moduleSettingsOpen.sliderSound 3", "slide moduleSettingsOpen.sliderMusic 5");
		Assert.Equal("Sound 30%", ui.moduleSettingsOpen.volumeSound.text);
		// The engine's audio is told: the menu music at once, the next sound (the button) as it starts.
		Assert.Equal(0.5f, SoundManager.pMusic.volume, 3);
		Assert.True(SoundManager.pMusic.isPlaying && SoundManager.pMusic.clip.name == "menu");
		Game.run("click moduleSettingsOpen.onClickMinimap");
		Assert.Equal(0.3f, SoundManager.pSound.volume, 3);
		Assert.Equal("button1", SoundManager.pSound.clip.name);
		Game.run("click moduleSettingsOpen.onClickLogout", "wait 1", "click moduleConfirm.onClickYes", "wait 1");
		Assert.False(PluginGameServices.isAuthenticated());
		Assert.False(ui.moduleSettingsOpen.buttonLogout.gameObject.activeSelf);

		// The relaunch shows that the volumes, the flipped minimap and the sign-out were all
		// saved.
		Game.start(Game.sPrefs);
		Game.run("wait 6");
		Assert.Equal(0.3f, Profile.fVolumeSound, 3);
		Assert.Equal(0.5f, Profile.fVolumeMusic, 3);
		Assert.NotEqual(minimap, Profile.bMinimap);
		Game.run("click modulePlay.onClick", "wait 2");
		// Signed out by choice, the garage visit does not sign in again.
		Assert.False(PluginGameServices.isAuthenticated());
		Game.run("click moduleBack.onClick", "wait 2", "click moduleAchievements.onClick", "wait 1", "click moduleAchievementsOpen.onClickGameServices", "wait 1");
		Assert.True(PluginGameServices.isAuthenticated());
		// Signing in by hand clears the saved sign-out choice.
		Assert.False(Profile.bUserChoseLogOutOfGoogle);
	}

	[Fact]
	public void SignOutWhileSignedOutOnlySaysSo()
	{
		Game.startAtMain();
		Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickLogout", "wait 1");
		// Never signed in, sign-out only shows its success message, with no No button, and records
		// no choice.
		Assert.Equal(Strings.sLogoutSuccess, ui.moduleConfirm.textMessageAlone.text);
		Assert.False(ui.moduleConfirm.buttonNo.gameObject.activeSelf);
		Assert.False(Profile.bUserChoseLogOutOfGoogle);
	}

	[Fact]
	public void LegalLinksOpenOnlyAfterYes()
	{
		Game.startAtMain();
		Assert.StartsWith("location=Legal", Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickLegal", "wait 1"));
		// No on the confirm opens nothing: the captured output is empty.
		Assert.Equal("", urls("click moduleLegalOpen.onClickTerms", "wait 1", "click moduleConfirm.onClickNo", "wait 1"));
		Assert.Contains("OpenURL: " + PluginPopTheOffer.getURL_TOS(), urls("click moduleLegalOpen.onClickTerms", "wait 1", "click moduleConfirm.onClickYes", "wait 1"));
		Assert.Contains("OpenURL: " + PluginPopTheOffer.getURL_PrivacyPolicy(), urls("click moduleLegalOpen.onClickPrivacy", "wait 1", "click moduleConfirm.onClickYes", "wait 1"));
		Assert.Contains("OpenURL: " + PluginPopTheOffer.getURL_EULA(), urls("click moduleLegalOpen.onClickUser", "wait 1", "click moduleConfirm.onClickYes", "wait 1"));
		Assert.StartsWith("location=Settings", Game.run("key Escape", "wait 1"));
	}

	[Fact]
	public void CreditsDetailsOpenAndTheVisitCompletesItsAchievement()
	{
		Game.startAtMain();
		// The achievement at mMisc[1], which opening the credits screen completes.
		VRAchievement credits = AchievementsManager.mMisc[1];
		Assert.False(credits.isCompleted());
		Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickCredits", "wait 1");
		Assert.True(credits.isCompleted());
		// Only that an http address opened is checked, not the whole address.
		Assert.Contains("OpenURL: http", urls("click moduleCreditsOpen.onClickDetails", "wait 1", "click moduleConfirm.onClickYes", "wait 1"));
		Assert.StartsWith("location=Settings", Game.run("key Escape", "wait 1"));
	}

	[Fact]
	public void MoreOpensTheOtherGameAndLikeTheStudioPage()
	{
		Game.startAtMain();
		Assert.StartsWith("location=More", Game.run("click moduleMore.onClick", "wait 1"));
		Assert.Contains("OpenURL: " + Defines.sURLAbyssAttackStore, urls("click moduleMoreOpen.onClick"));
		Assert.StartsWith("location=Main", Game.run("key Escape", "wait 1"));
		Assert.Contains("OpenURL: https://www.facebook.com/", urls("click moduleLike.onClick"));
		Assert.True(Profile.bLikedFacebook);
	}

	/// A race from the main screen that wins the level's cup (short cup distances) and is quit to the result.
	static void cupRun()
	{
		// Set after Game.start, which resets every static, and before the race; with short cup
		// distances, twelve seconds of gas win the level's cup before the quit.
		DebugInfo.bShortCups = true;
		race();
		Game.run("click moduleHUD.onPressGas", "wait 12", "click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 6");
		Assert.True(Score.hasWonCupThisRun());
	}

	[Fact]
	public void RatePromptAfterCupsYesOpensTheStoreAndIsNotAskedAgain()
	{
		Game.startAtMain();
		// Overrides go after startAtMain, whose Game.start would reset them; one cup is enough for
		// the first prompt.
		DefinesRemote.nRateCupsBeforeFirstShow = 1;
		cupRun();
		// The prompt comes on the way from the result to the garage.
		Assert.StartsWith("location=Rate", Game.run("click modulePlay.onClick", "wait 2"));
		Assert.Contains("OpenURL: https://play.google.com/", urls("click moduleRate.onClickYes", "wait 2"));
		Assert.StartsWith("location=Garage", Game.run("wait 1"));
		Assert.True(Profile.bRateDontShowAgain);
		Assert.False(ui.moduleRate.decideIfShow());
	}

	[Fact]
	public void RateNoAsksAgainAfterTheCupGapAndDontShowAgainNever()
	{
		Game.startAtMain();
		DefinesRemote.nRateCupsBeforeFirstShow = 1;
		DefinesRemote.nRateCupsBetweenShowings = 1;
		cupRun();
		Game.run("click modulePlay.onClick", "wait 2");
		Assert.StartsWith("location=Garage", Game.run("click moduleRate.onClickNo", "wait 2"));
		Assert.False(Profile.bRateDontShowAgain);
		Assert.Equal(1, Profile.nRateNumberTimesShown);
		Assert.False(ui.moduleRate.decideIfShow());		// no cup won since it was shown
		// Setting the last-shown count one below the cups won stands for one more cup, which meets
		// the gap of one set above.
		Profile.nRateCupsWhenLastShown = Profile.getCupsWon() - 1;
		Assert.True(ui.moduleRate.decideIfShow());
		ui.moduleRate.show(true);
		// The again button sets don't-show-again.
		Game.run("wait 1", "click moduleRate.onClickAgain");
		Assert.True(Profile.bRateDontShowAgain);
		// With the flag set, even a count of -5, far below the cups won, shows nothing.
		Profile.nRateCupsWhenLastShown = -5;
		Assert.False(ui.moduleRate.decideIfShow());
	}

	[Fact]
	public void OfferPackBeforeTheGarageAndAdsExplainedBeforeTheRace()
	{
		Game.startAtMain();
		// Pushes the rate prompt out of reach so the pack offer comes first.
		DefinesRemote.nRateCupsBeforeFirstShow = 99;
		DefinesRemote.nPackCupsBeforeFirstShow = 1;
		DefinesRemote.nAdsExplainedCupsBeforeFirstScreen = 1;
		cupRun();
		Assert.StartsWith("location=OfferPackIndependent", Game.run("click modulePlay.onClick", "wait 2"));
		Assert.Equal(1, Profile.nPackNumberTimesShown);
		// Billing answers unpaid, so the pack stays locked after Buy.
		Game.run("click modulePack.onClickBuy", "wait 2");
		Assert.True(Profile.mItemPack.isLocked());
		Assert.StartsWith("location=Garage", Game.run("click modulePlay.onClick", "wait 2"));
		Assert.False(ui.modulePack.decideIfShow());		// not again before nPackRunsBetweenShowings runs

		// The garage's unlock-car tutorial first (a cup, two runs): its unlock buys the second car.
		Game.run("click moduleTutorials.onClickForceCloseUnlock", "wait 1", "click moduleConfirm.onClickYes", "wait 2");
		// The tutorial's unlock took the second car: two are unlocked.
		Assert.Equal(2, Profile.getUnlockedCars());
		// Play twice, from garage to levels to level, and the ads explanation comes before the
		// race.
		Assert.StartsWith("location=OfferAds", Game.run("click modulePlay.onClick", "wait 2", "click modulePlay.onClick", "wait 2"));
		Assert.Equal(1, Profile.getAdsExplainedShown());
		Assert.StartsWith("location=InGame", Game.run("click moduleAds.onClickClose", "wait 2"));
		Assert.False(Profile.bAdsExplainedInProgress);
		Assert.False(ui.moduleAds.decideIfShowAdsExplained());		// not again within its minutes
	}

	[Fact]
	public void GraphicsByDeviceAndTheFPSDisplay()
	{
		Game.startAtMain();
		// An 8-core phone: the high preset; its 16:9 landscape screen is lowered to 1024 wide.
		Assert.Equal(4, GraphicsSettings.nWorldPieces);
		Assert.Equal(600f, GameCamera.pThis.pCamera.farClipPlane);
		// The 1024-wide 16:9 screen is 1024 × 9 / 16 = 576 high.
		Assert.Equal(576, Screen.height);
		Assert.Equal(1.05f, UIDefines.fScaleGameTitle1);
		Assert.False(ui.debug_FPSText.gameObject.activeSelf);
		// Set after the launch and before the race, so the pause shows the debug module.
		DebugInfo.bDebugWindow = true;
		race();
		// The FPS toggle on the debug module shows the counter after resuming.
		Game.run("click moduleHUD.onClickPause", "wait 1", "click moduleDebug.onClickFPS", "click modulePause.onClickResume", "wait 2");
		Assert.True(ui.debug_FPSText.gameObject.activeSelf);
		Assert.StartsWith("FPS now: ", ui.debug_FPSText.text);
		Assert.Equal(Device.Performance.High, GraphicsSettings.mPropsChance);

		// A dual-core phone: the mid preset.
		Game.start(Game.sPrefs);
		// Game.start writes 8 cores, so the override must follow it; the boot reads it during the
		// wait below, as the mid preset shows.
		Environment.SetEnvironmentVariable("DEVICE_CORES", "2");
		Game.run("wait 6");
		Assert.Equal(3, GraphicsSettings.nWorldPieces);
		Assert.Equal(220f, GameCamera.pThis.pCamera.farClipPlane);
		// Its props chance starts at its own level, so a slow race steps it down to Low, not to Mid.
		Assert.Equal(Device.Performance.Mid, GraphicsSettings.mPropsChance);
	}

	[Fact]
	public void DebugWindowOnThePauseScreenAndThePurchaseLog()
	{
		Game.startAtMain();
		DebugInfo.bDebugWindow = true;
		race();
		Assert.Contains("moduleDebug", Game.run("click moduleHUD.onClickPause", "wait 1"));
		Game.run("click moduleDebug.onClickConsumption", "click moduleDebug.onClickCupLocking");
		Assert.Equal(0f, DebugInfo.fForceFuelConsumption);
		// The consumption toggle forces fuel use to 0, and cup locking is turned off.
		Assert.True(DebugInfo.bNoCupLocking);
		Assert.Contains("moduleDebugIAP", Game.run("click moduleDebug.onClickIAPLog", "wait 1"));
		Game.run("click moduleDebugIAP.onClickClear");
		// Clear empties the purchase log.
		Assert.Equal("", KitDebugInfo.sIAPLog);
		Assert.DoesNotContain("moduleDebugIAP", Game.run("click moduleDebugIAP.onClickClose", "wait 1"));
		Assert.DoesNotContain("moduleDebug", Game.run("click modulePause.onClickResume", "wait 1"));
		Game.run("click moduleHUD.onClickPause", "wait 1", "click moduleDebug.onClickReset");
		// The debug reset asks the host to quit.
		Assert.True(EngineHost.bQuit);
	}
}

// The race on the HUD's pedals, pause and resume, death and the result screen, and the
// result's watch-for-coins and double coins.
using Prime31;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Read each time, as Game.start resets that static.
	/// </summary>
	static UIManager ui { get { return UIManager.pThis; } }

	/// The second race of a first launch (the first one quit, the upgrades hint closed). remote_ holds the
	/// remote configuration's keys and values.
	public static string race(params string[] remote_)
	{
		Game.start();
		// Keys and values come in pairs, so remote_ needs an even length; they are written after
		// Game.start cleared the statics and before the first race.
		for (int i = 0; i < remote_.Length; i += 2) { FuseSDK.mConfiguration[remote_[i]] = remote_[i + 1]; }
		Game.quitFirstRace();
		// Closes the garage's upgrades hint so next() starts in the garage.
		Game.run("click moduleTutorials.onClickForceCloseUpgrades", "wait 2");
		return next();
	}

	/// From the garage: play, then play the level.
	public static string next()
	{
		return Game.run("click modulePlay.onClick", "wait 3", "click modulePlay.onClick", "wait 3");
	}

	/// Gas for seconds_, then quit from the pause screen: the result.
	public static string quitAfter(string seconds_)
	{
		return Game.run("click moduleHUD.onPressGas", "wait " + seconds_, "click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 8");
	}

	[Fact]
	public void PedalsDriveTheCarAlongTheRoadWithDistanceSpeedFuelDamageAndCoinsShown()
	{
		Game.startAtMain();
		// The minimap is flipped from its setting here, which turns the Minimap object on in the
		// race.
		Game.run("click moduleSettings.onClick", "wait 1", "click moduleSettingsOpen.onClickMinimap", "click moduleBack.onClick", "wait 1",
			"click modulePlay.onClick", "wait 2", "click moduleTutorials.onClickForceCloseUpgrades", "wait 2");
		Assert.StartsWith("location=InGame", next());
		Car car = CarManager.pCarLoaded;
		UIHUD hud = ui.moduleHUD;
		Game.run("click moduleHUD.onPressGas", "wait 10");
		Assert.True(Score.getDistance() > 100);
		Assert.True(Minimap.pThis.gameObject.activeSelf);
		// Each HUD readout is visible; its name labels a failure.
		foreach (Component c in new Component[] { hud.textDistance, hud.textSpeed, hud.textCoins, hud.fuelBar, hud.damageBar })
		{
			Assert.True(c.gameObject.activeInHierarchy, c.name);
		}
		// Props grow beside the road on the pieces built.
		int props = 0;
		// Each enabled pooled prop keeps a road index in nUserData; it must lie farther from that
		// middle point than the nearer road side, that is, off the road.
		foreach (WorldPiece piece in World.mPieces)
		{
			foreach (ObjectPool pool in piece.mPoolsLayers)
			{
				for (int i = 0; i < pool.mList.nItems; i++)
				{
					PooledObject p = pool.mList.mList[i].pData;
					if (!p.bEnabled) { continue; }
					Vector3 middle = World.mMiddleDiscrete.get(p.nUserData);
					Assert.True(Vector3.Distance(p.mObject.transform.position, middle) > Mathf.Min(Vector3.Distance(World.mSideDiscrete[0].get(p.nUserData), middle),
						Vector3.Distance(World.mSideDiscrete[1].get(p.nUserData), middle)));
					props++;
				}
			}
		}
		Assert.True(props > 10);
		// The car stays within 5 units of the road middle at its closest point.
		Assert.True(Vector3.Distance(car.transform.position, World.mMiddleDiscrete.get(car.getClosestSegPointBodyIndex())) < 5f);
		Assert.Equal(Util.getDistanceFormatted(Score.getDistance()), hud.textDistance.text);
		// The HUD speed is the car speed times fFakeSpeedFactor, cut to an int, not rounded.
		Assert.Equal(((int)(car.getCurrentSpeed() * Defines.fFakeSpeedFactor)).ToString(), hud.textSpeed.text);
		Assert.True(car.getFuel() < car.getFuelMax() && hud.fuelBar.sizeDelta.x > 0f);

		// The brake stops the car, then drives it backwards.
		Game.run("click moduleHUD.onReleaseGas", "click moduleHUD.onPressBrake", "wait 3");
		int d = Score.getDistance();
		float back = car.getDistance();
		// Braking past a stop gives a negative speed.
		Assert.True(car.getCurrentSpeed() < -1f);
		Game.run("wait 1");
		// Going back, the car's own distance falls by more than 2 while the score distance does
		// not drop.
		Assert.Equal(d, Score.getDistance());
		Assert.True(car.getDistance() < back - 2f);
	}

	[Fact]
	public void CrestsThrowTheCarIntoTheAirItLandsAndTheJumpsCompleteLevel1sJumpChallenge()
	{
		Game.startAtMain();
		// Car 1 and level 1 are unlocked directly; choosing level 1 in the levels list and backing
		// out leaves it selected.
		Profile.mItemCar[1].unlock();
		Profile.mItemLevel[1].unlock();
		Game.run("click modulePlay.onClick", "wait 2", "click moduleTutorials.onClickForceCloseUpgrades", "wait 2",
			"click modulePlay.onClick", "wait 2", "click moduleNavigation.onClickRight", "wait 1", "click moduleBack.onClick", "wait 2");
		VRAchievement jump = AchievementsManager.getChallenge(1, 0);
		bool flew = false, landed = false;
		// Up to five runs, stopping early once the challenge is done.
		for (int run = 0; run < 5 && !jump.isCompleted(); run++)
		{
			next();
			Assert.Same(jump, ChallengeManager.getActiveChallenge());
			Car car = CarManager.pCarLoaded;
			Game.run("click moduleHUD.onPressGas");
			// Steps 0.2 s at a time, up to 1000 steps, until death or completion.
			for (int i = 0; i < 1000 && Score.getDeathMode() == Score.DeathMode.None && !jump.isCompleted(); i++)
			{
				Game.run("wait 0.2");
				float above = car.transform.position.y - World.mMiddleDiscrete.get(car.getClosestSegPointBodyIndex()).y;
				// landed is worked out before flew updates, so one sample never counts as both; it
				// needs an earlier flight more than 1 unit up and the car back down within 0.5 of
				// the road.
				landed |= flew && !car.isAirborne() && Mathf.Abs(above) < 0.5f;
				flew |= car.isAirborne() && above > 1f;
			}
			// A run still going is quit from pause; either way, the result is then force-ended.
			if (Score.getDeathMode() == Score.DeathMode.None)
			{
				Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit");
			}
			Game.run("wait 8", "click moduleResult.onClickForceEnd", "wait 3");
		}
		Assert.True(flew && landed);
		Assert.True(jump.isCompleted());
	}

	[Fact]
	public void PauseHoldsTheRaceUntilResumedByButtonOrKeysAndQuitEndsIt()
	{
		race();
		// While the pedals hint hides the pause button, Escape does nothing.
		Assert.StartsWith("location=InGame", Game.run("click moduleHUD.onPressGas", "key Escape"));
		Game.run("wait 10");
		// Ten seconds in, the hint is gone and pause works.
		Assert.StartsWith("location=Pause", Game.run("click moduleHUD.onClickPause"));
		int d = Score.getDistance();
		Game.run("wait 2");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(d, Score.getDistance());
		Assert.False(UIHUD.bGasPressed);
		// The race music plays on, quieter.
		Assert.Equal("race", SoundManager.pMusic.clip.name);
		Assert.Equal(Profile.fVolumeMusic * 0.5f, SoundManager.pMusic.volume, 3);
		Assert.StartsWith("location=InGame", Game.run("click modulePlay.onClick", "wait 1"));
		Assert.Equal(Profile.fVolumeMusic, SoundManager.pMusic.volume, 3);
		Assert.True(Score.getDistance() > d);
		// Escape toggles pause either way; Menu pauses and Home resumes.
		Assert.StartsWith("location=Pause", Game.run("key Escape", "wait 1"));
		Assert.StartsWith("location=InGame", Game.run("key Escape", "wait 1"));
		Assert.StartsWith("location=Pause", Game.run("key Menu", "wait 1"));
		Assert.StartsWith("location=InGame", Game.run("key Home", "wait 1"));

		// Leaving the app and coming back pauses the race; the tracking counts the return as a session.
		int sessions = ServiceStandIn.mLog.FindAll(l_ => l_.Contains("MeasureSession")).Count;
		Assert.StartsWith("location=Pause", Game.run("leave", "wait 1"));
		Assert.Equal(sessions + 1, ServiceStandIn.mLog.FindAll(l_ => l_.Contains("MeasureSession")).Count);
		Game.run("click modulePlay.onClick", "wait 1");

		// Quit, like every button, is ignored while the pause screen still animates in.
		Game.run("click moduleHUD.onClickPause", "click modulePause.onClickQuit");
		// There is no death mode yet; a second later, the same quit ends the race as Quit.
		Assert.Equal(Score.DeathMode.None, Score.getDeathMode());
		Assert.StartsWith("location=Result", Game.run("wait 1", "click modulePause.onClickQuit", "wait 1"));
		Assert.Equal(Score.DeathMode.Quit, Score.getDeathMode());
	}

	[Fact]
	public void OutOfFuelEndsTheRunThroughTheAdToTheResultAndContinueGoesToTheGarage()
	{
		// Zero cups and zero seconds before the ads explanation put it before this race; the
		// level's cup distances are also given.
		Assert.StartsWith("location=OfferAds", race("adsExplainedCupsBeforeFirstScreen", "0", "adsExplainedSecsBeforeAdsExplained", "0",
			"cupDistancesLevel01", "1, 06, 08, 08, 14, 10, 13, 14, 17, 23"));
		Game.run("click moduleAds.onClickClose", "wait 3", "click moduleHUD.onPressGas");
		Car car = CarManager.pCarLoaded;
		bool empty_moving = false;
		while (Score.getDeathMode() == Score.DeathMode.None)
		{
			// Steps 0.02 s at a time; empty_moving records any moment with fuel at 0 while the
			// speed is still above the death threshold.
			empty_moving |= car.getFuel() == 0f && car.getCurrentSpeed() > Defines.fOutOfFuelSpeedBelowDeath;
			Game.run("wait 0.02");
		}
		// Empty, the car rolls on; the run ends once it has nearly stopped.
		Assert.True(empty_moving);
		Assert.Equal(Score.DeathMode.OutOfFuel, Score.getDeathMode());
		Assert.True(Score.hasWonCupThisRun());
		// Read before the result adds its rewards.
		int coins = Profile.getCoins(), earned = Score.getEarnedInRun();
		Assert.True(earned > 0);

		// The death delay keeps the race with its fuel bar, then the interstitial comes before the result.
		Assert.StartsWith("location=InGame", Game.run("wait 3.4"));
		Assert.True(ui.moduleHUD.fuel.gameObject.activeSelf && !ui.moduleHUD.pause.gameObject.activeSelf);
		Assert.StartsWith("location=Result", Game.run("wait 0.4"));
		Assert.Contains("[Ads] ShowAdForZoneID: Interstitial", ServiceStandIn.mLog);
		int ad = Prices.getWatchRewardAmount_Interstitial();
		Game.run("wait 10");
		UIResult r = ui.moduleResult;
		Assert.Equal(Util.getDistanceFormatted(Score.getDistance()), r.reached.text);
		Assert.Equal(Strings.sNewBest, r.best.text);
		Assert.Equal(Score.getDistance(), Profile.mItemLevel[0].getBest());
		// The result's earned line includes the interstitial's reward.
		Assert.Equal(KitUtil.getNumberFormattedPlus(earned + ad), r.earned.text);
		Assert.True(Profile.hasCup(0, 0));
		Assert.Equal(Strings.getRewardMessageCupWon(true), AfterRunRewardInfo.sMessage[0]);
		// Coins end as the earlier coins + earned + ad + the cup reward, which Prices derives from
		// earned.
		Assert.Equal(coins + earned + ad + Prices.getCupReward(earned), Profile.getCoins());

		Assert.StartsWith("location=Garage", Game.run("click modulePlay.onClick", "wait 2"));
	}

	[Fact]
	public void TheResultWatchAddsTheAdsCoinsAndDoubleCoinsBoughtDoublesTheNextRunsCheckpoints()
	{
		race("checkpointCoinsBase", "1");
		Assert.StartsWith("location=Result", quitAfter("25"));
		UIResult r = ui.moduleResult;
		// Snapshots taken before watching, to measure the ad's coins.
		int earned = Score.getEarnedInRun(), coins = Profile.getCoins(), ad = Prices.getWatchRewardAmount_OnDemand();
		Assert.True(earned > 0);
		Assert.Equal("+" + earned, r.earned.text);
		Assert.Equal("+" + ad, r.watchAmount.text);
		Assert.Contains("modulePopupAdReward", Game.run("click moduleResult.onClickWatch", "wait 3"));
		Assert.Equal("+" + ad, ui.modulePopupAdReward.amount.text);
		// The watched ad's coins are added to the profile at once and to the earned line.
		Assert.Equal(coins + ad, Profile.getCoins());
		Assert.Equal("+" + (earned + ad), r.earned.text);

		// Billing answers unpaid; a paid answer (faked) turns double coins on in the result at once.
		Assert.Contains("moduleConfirm", Game.run("click moduleResult.onClickDoubleCoins", "wait 1"));
		Assert.Equal(Strings.sIAPFailure, ui.moduleConfirm.textMessageAlone.text);
		// The failed purchase leaves the button shown and double coins off.
		Assert.True(r.buttonDoubleCoins.gameObject.activeSelf && !Profile.isDoubleCoinsOn());
		// Raising the billing plugin's success event directly stands for a paid purchase.
		GoogleIABManager.purchaseSucceededEvent(new GooglePurchase { productId = Profile.mItemDoubleCoins.getIAPID(), developerPayload = "nonconsume" });
		Assert.False(r.buttonDoubleCoins.gameObject.activeSelf);
		Assert.Contains(Strings.sOn, r.doubleCoinsActive.text);
		Game.run("click moduleConfirm.onClickYes", "wait 2", "click moduleResult.onClickForceEnd", "wait 3");
		next();
		Game.run("click moduleHUD.onPressGas", "wait 25");
		// The next run, with the same 25 s of gas, earns exactly twice the first run's coins.
		Assert.Equal(2 * earned, Score.getEarnedInRun());
	}
}

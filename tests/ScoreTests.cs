// The rules under the race: checkpoint coins and fuel, damage and the explosion, best and cup.
using System.Collections.Generic;
using Xunit;

public class ScoreTests
{
	static UIManager ui { get { return UIManager.pThis; } }

	[Fact]
	public void CheckpointsGiveRisingCoinsUpToTheRemoteCapAndRefuel()
	{
		RaceTests.race("checkpointCoinsBase", "1", "checkpointMultiplierMax", "2");
		Game.run("click moduleHUD.onPressGas");
		Car car = CarManager.pCarLoaded;
		List<int> gains = new List<int>();
		int last = 0;
		float fuel = car.getFuel();
		// The loop stops after four gains or when the run ends in a death. A death ends it early,
		// so the array check fails instead of looping forever.
		while (gains.Count < 4 && Score.getDeathMode() == Score.DeathMode.None)
		{
			Game.run("wait 0.5");
			if (Score.getEarnedInRun() != last)
			{
				gains.Add(Score.getEarnedInRun() - last);
				last = Score.getEarnedInRun();
				Assert.True(car.getFuel() > fuel);
			}
			fuel = car.getFuel();
		}
		// The fourth gain repeats the third, so growth has stopped at the cap.
		Assert.Equal(new int[] { 1, 6, 11, 11 }, gains);
		// The car is stopped and given time to settle before the HUD coin text is compared with
		// the formatted run total.
		Game.run("click moduleHUD.onReleaseGas", "click moduleHUD.onPressBrake", "wait 2");
		Assert.Equal(KitUtil.getNumberFormatted(Score.getEarnedInRun()), ui.moduleHUD.textCoins.text);
	}

	[Fact]
	public void AHitBeyondTheHealthExplodesTheCarAndTheResultFollowsItsDelay()
	{
		RaceTests.race("carImpactHealthMax", "100");
		Game.run("click moduleHUD.onPressGas");
		Car car = CarManager.pCarLoaded;
		// This waits for the first hit. The damage bar's x scale must equal the health fraction to
		// three decimals; for example, 60 of 100 health gives 0.6.
		while (car.getHealth() == car.getHealthMax()) { Game.run("wait 0.1"); }
		Assert.Equal(car.getHealth() / car.getHealthMax(), ui.moduleHUD.damageBar.localScale.x, 3);
		while (Score.getDeathMode() == Score.DeathMode.None) { Game.run("wait 0.1"); }
		Assert.Equal(Score.DeathMode.Explosion, Score.getDeathMode());
		Assert.True(car.getHealth() <= 0f);
		// The explosion must also release the gas.
		Assert.False(UIHUD.bGasPressed);
		// Timing is counted from the first 0.1 s poll that saw the death. The game is still in
		// play at 2.6 s, and the result screen is up by 3.0 s.
		Assert.StartsWith("location=InGame", Game.run("wait 2.6"));
		// During that delay the damage gauge stays shown and the fuel gauge is hidden.
		Assert.True(ui.moduleHUD.damage.gameObject.activeSelf && !ui.moduleHUD.fuel.gameObject.activeSelf);
		Assert.StartsWith("location=Result", Game.run("wait 0.4"));
		Assert.Equal(Score.getDistance(), Profile.mItemLevel[0].getBest());
	}

	[Fact]
	public void TheBestIsKeptPerLevelItsMarkerShowsWhenPassedAndTheCupComesAtItsDistance()
	{
		RaceTests.race("cupDistancesLevel01", "0.25, 06, 08, 08, 14, 10, 13, 14, 17, 23");
		UIResult r = ui.moduleResult;
		LevelItem level = Profile.mItemLevel[0];
		RaceTests.quitAfter("6");
		int best = Score.getDistance();
		Assert.True(best > 0 && best < 250);
		Assert.False(Score.hasWonCupThisRun());
		Assert.Equal(Strings.sNewBest, r.best.text);
		Assert.Equal(best, level.getBest());

		// A shorter run keeps the best and posts no score.
		int posted = ServiceStandIn.mLog.FindAll(l_ => l_.StartsWith("[GameServices] submitScore")).Count;
		Game.run("click moduleResult.onClickForceEnd", "wait 3");
		RaceTests.next();
		RaceTests.quitAfter("2");
		Assert.Equal(Strings.sBest + " " + Util.getDistanceFormatted(best), r.best.text);
		Assert.Equal(best, level.getBest());
		Assert.Equal(posted, ServiceStandIn.mLog.FindAll(l_ => l_.StartsWith("[GameServices] submitScore")).Count);

		// A farther one passes the marker and the cup distance.
		Game.run("click moduleResult.onClickForceEnd", "wait 3");
		RaceTests.next();
		bool marker = false;
		Game.run("click moduleHUD.onPressGas");
		// The marker is polled at each of 26 half-second steps (13 s) and OR-accumulated. This way
		// a marker that shows only for a while is still caught.
		for (int i = 0; i < 26; i++) { marker |= ui.moduleHUD.newBest.gameObject.activeSelf; Game.run("wait 0.5"); }
		Assert.True(marker);
		Assert.True(Score.hasWonCupThisRun());
		Assert.Equal(Strings.sNewCup, ui.moduleHUD.textCup.text);
		Game.run("click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 8");
		// The result text shows how far the new distance beats the old best.
		Assert.Equal(Strings.sNewBest + " +" + Util.getDistanceFormatted(Score.getDistance() - best), r.best.text);
		Assert.Equal(1, Profile.getCupsWon());
		Assert.True(Profile.hasCup(0, 0));
	}
}

/*
 * Checks the two ways the game boots: a first launch goes straight into a race with the pedal
 * hints and gas text showing, and a later launch on a played profile lands on the main screen.
 */
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstLaunchGoesIntoTheFirstRaceWithThePedalsTutorial()
	{
		Game.start();
		string s = Game.run("wait 6");
		Assert.StartsWith("location=InGame", s);
		UITutorials hints = UIManager.pThis.moduleTutorials;
		Assert.True(hints.bShowingPedals && UIManager.pThis.moduleHUD.textGas.gameObject.activeInHierarchy);
		Assert.True(hints.pedalLeftText.gameObject.activeInHierarchy && hints.pedalRightText.gameObject.activeInHierarchy);
		Assert.Equal(Strings.sTutorialGas, hints.pedalRightText.text);
		Assert.True(PluginPopTheOffer.bAgeVerificationCriteriaMet);
	}

	[Fact]
	public void LaterLaunchLandsOnTheMainScreen()
	{
		Assert.StartsWith("location=Main", Game.startAtMain());
		Assert.True(PluginFB.isInitialized());
	}
}

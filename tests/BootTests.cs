using Xunit;

public class BootTests
{
	[Fact]
	public void FirstLaunchGoesIntoTheFirstRaceWithThePedalsTutorial()
	{
		Game.start();
		string s = Game.run("wait 6");
		Assert.StartsWith("location=InGame", s);
		Assert.True(UIManager.pThis.moduleTutorials.bShowingPedals && UIManager.pThis.moduleHUD.pedals.gameObject.activeSelf);
		Assert.True(PluginPopTheOffer.bAgeVerificationCriteriaMet);
	}

	[Fact]
	public void LaterLaunchLandsOnTheMainScreen()
	{
		Assert.StartsWith("location=Main", Game.startAtMain());
		Assert.True(PluginFB.isInitialized());
	}
}

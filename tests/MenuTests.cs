using Xunit;
using Xunit.Abstractions;

public class MenuTests
{
	ITestOutputHelper o;
	public MenuTests(ITestOutputHelper o_) { o = o_; }

	[Fact]
	public void Dbg()
	{
		Game.start();
		o.WriteLine(Game.run("wait 14", "click moduleHUD.onClickPause"));
		o.WriteLine(Game.run("click modulePause.onClickQuit"));
		o.WriteLine(Game.run("wait 3") + " ped=" + Profile.nTutorialShownPedals);
		Game.start(Game.sPrefs);
		o.WriteLine(Game.run("wait 6") + " ped=" + Profile.nTutorialShownPedals);
		o.WriteLine(Game.mLog.ToString());
	}
}

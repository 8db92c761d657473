using Xunit;
using Xunit.Abstractions;

public class RaceTests
{
	ITestOutputHelper o;
	public RaceTests(ITestOutputHelper o_) { o = o_; }

	void p(string s_)
	{
		UIResult r = UIManager.pThis.moduleResult;
		o.WriteLine(UnityEngine.Time.time + " " + s_ + " | dist=" + Score.getDistance() + " earned=" + Score.getEarnedInRun() + " death=" + Score.getDeathMode() + " reached=" + r.reached.text + " earnedtxt=" + r.earned.text + " best=" + r.best.text + " 2x=" + r.doubleCoinsActive.text + " watch=" + r.buttonWatch.gameObject.activeSelf + " amt=" + r.watchAmount.text + " popup=" + UIManager.pThis.modulePopupAdReward.amount.text);
	}

	[Fact]
	public void Scratch()
	{
		Game.start();
		FuseSDK.mConfiguration["carImpactHealthMax"] = "100";
		Game.run("wait 14", "click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 8");
		p(Game.run("click moduleTutorials.onClickForceCloseUpgrades", "wait 2"));
		p(Game.run("click modulePlay.onClick", "wait 3"));
		p(Game.run("click modulePlay.onClick", "wait 3"));
		p(Game.run("click moduleHUD.onPressGas"));
		for (int i = 0; i < 40; i++)
		{
			string s = Game.run("wait 1");
			Car c = CarManager.pCarLoaded;
			o.WriteLine(UnityEngine.Time.time + " " + s + " dist=" + Score.getDistance() + " spd=" + c.getCurrentSpeed() + " hp=" + c.getHealth() + " death=" + Score.getDeathMode() + " dmg=" + UIManager.pThis.moduleHUD.damage.gameObject.activeSelf + " fuel=" + UIManager.pThis.moduleHUD.fuel.gameObject.activeSelf+ " dmgbar=" + UIManager.pThis.moduleHUD.damageBar.localScale.x);
			if (i == 3) { Game.run("click moduleHUD.onReleaseGas", "click moduleHUD.onPressBrake", "wait 1"); o.WriteLine("brake spd=" + CarManager.pCarLoaded.getCurrentSpeed()); Game.run("click moduleHUD.onReleaseBrake", "click moduleHUD.onPressGas"); }
			if (s.Contains("Result")) break;
		}
	}
}

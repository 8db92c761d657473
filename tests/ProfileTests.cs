// The profile save with its check, the cloud copy merged into a new device, the remote
// configuration and the sale and pack timers.
using System;
using System.IO;
using System.Text;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void CloudSaveMergesTheBestValuesIntoANewDeviceAndTellsThePlayer()
	{
		SocialTests.toResult();
		int best = Profile.mItemLevel[0].getBest();
		string cloud = Path.Combine(Game.sPrefs, "cloud0.txt");
		Assert.True(best > 0 && File.Exists(cloud));

		string device = Directory.CreateTempSubdirectory("prefs").FullName;
		File.Copy(cloud, Path.Combine(device, "cloud0.txt"));
		Game.start(device);
		Game.quitFirstRace();
		Assert.Equal(0, Profile.mItemLevel[0].getBest());
		string s = Game.run("click moduleTutorials.onClickForceCloseUpgrades", "wait 3");
		Assert.Equal(best, Profile.mItemLevel[0].getBest());
		Assert.Contains("moduleConfirm", s);
		Assert.Equal(Strings.getCloudSynchMessage(), UIManager.pThis.moduleConfirm.textMessageAlone.text);

		// The merged profile was saved: the next launch on this device keeps it.
		Game.start(device);
		Game.run("wait 6");
		Assert.Equal(best, Profile.mItemLevel[0].getBest());
	}

	[Fact]
	public void ASaveWhoseCheckFailsIsNotLoaded()
	{
		Game.start();
		Game.quitFirstRace();
		Game.start(Game.sPrefs);
		Assert.StartsWith("location=Main", Game.run("wait 6"));

		// One changed character inside the summed text: the sum no longer matches.
		string file = Path.Combine(Game.sPrefs, "playerprefs.txt");
		string[] lines = File.ReadAllLines(file);
		int i = Array.FindIndex(lines, l_ => l_.StartsWith("unovWvwvWvmwvp3f93f\t"));
		string[] kv = lines[i].Split('\t');
		string inner = Encoding.UTF8.GetString(Convert.FromBase64String(kv[1]));
		lines[i] = kv[0] + "\t" + Convert.ToBase64String(Encoding.UTF8.GetBytes((inner[0] == 'A' ? 'B' : 'A') + inner.Substring(1)));
		File.WriteAllLines(file, lines);
		Game.start(Game.sPrefs);
		Assert.StartsWith("location=InGame", Game.run("wait 6"));

		// Not Base64 at all.
		lines[i] = kv[0] + "\t#";
		File.WriteAllLines(file, lines);
		Game.start(Game.sPrefs);
		Assert.StartsWith("location=InGame", Game.run("wait 6"));
	}

	[Fact]
	public void WithoutRemoteValuesThereIsNoSaleAndThePackTakesTurns()
	{
		Game.start();
		Game.run("wait 6");
		Assert.False(Timers.isCoinPackSaleInProgress());
		Assert.True(Timers.isSuperPackOn());
		Assert.StartsWith("39:", Timers.getTimerStringSuperPack());
		Timers.udpate(DefinesRemote.getDuration_PackDurationOn());
		Assert.False(Timers.isSuperPackOn());
		Assert.Equal(string.Empty, Timers.getTimerStringSuperPack());
		Timers.udpate(DefinesRemote.getDuration_PackDurationOff());
		Assert.True(Timers.isSuperPackOn());
		Assert.Equal("40:00", Timers.getTimerStringSuperPack());
	}
}

// Test helper: starts the game as the example does, from a fresh state of every static of the game and
// its stand-ins, with its own profile folder, and drives it with the example's commands.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static StringWriter mLog;
	public static string sPrefs;

	/// Boots from scene 0; a new profile folder unless prefs_ names one (a later launch).
	public static void start(string prefs_ = null, bool under_age_ = false)
	{
		foreach (Assembly a in new Assembly[] { typeof(GameManager).Assembly, typeof(EngineHost).Assembly })
		{
			foreach (Type t in a.GetTypes())
			{
				if (t.IsGenericTypeDefinition) { continue; }
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsLiteral && !f.IsInitOnly) { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); }
				}
				if (t.TypeInitializer == null) { continue; }
				// Reflection does not run a type initializer twice; a call in IL does.
				DynamicMethod m = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
				ILGenerator il = m.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				((Action)m.CreateDelegate(typeof(Action)))();
			}
		}
		sPrefs = prefs_ ?? Directory.CreateTempSubdirectory("prefs").FullName;
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", sPrefs);
		Environment.SetEnvironmentVariable("AGE_GATE_UNDER_LIMIT", under_age_ ? "1" : null);
		Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
		// The tests' device is an 8-core phone, whatever machine runs them.
		Environment.SetEnvironmentVariable("DEVICE_CORES", "8");
		Environment.SetEnvironmentVariable("DEVICE_MEMORY_MB", null);
		mLog = new StringWriter();
		Console.SetError(mLog);
		Scenes.register();
		EngineHost.loadScene(0);
	}

	/// A later launch: a first launch plays its first race and quits it, then the game starts again on its
	/// profile and lands on the main screen.
	public static string startAtMain(bool under_age_ = false)
	{
		start(null, under_age_);
		quitFirstRace();
		start(sPrefs, under_age_);
		return run("wait 6");
	}

	/// The first race of a first launch, quit from the pause screen: the garage, with the upgrades hint.
	public static string quitFirstRace()
	{
		return run("wait 14", "click moduleHUD.onClickPause", "wait 1", "click modulePause.onClickQuit", "wait 8");
	}

	/// Runs the example's commands, one a line; returns the last status line. Fails on a logged exception.
	public static string run(params string[] commands_)
	{
		foreach (string c in commands_) { Scenes.command(c); }
		Assert.DoesNotContain("Exception", mLog.ToString());
		return Scenes.status();
	}
}

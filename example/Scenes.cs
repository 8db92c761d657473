// The host's part of the start: what the engine would load from the two scenes and the prefabs. Scene 0
// holds the Booter; scene 1 the game's singletons, UIManager with every module, and the prefabs the
// scripts instantiate. Everything else is left to the engine stand-in's blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	static Assembly pGame = typeof(GameManager).Assembly;

	/// Registers scene 0 and scene 1 with the engine stand-in.
	public static void register()
	{
		EngineHost.registerScene(0, buildScene0);
		EngineHost.registerScene(1, buildScene1);
	}

	static void buildScene0()
	{
		new GameObject("Booter").AddComponent<Booter>();
	}

	static void buildScene1()
	{
		foreach (Type t in new Type[] { typeof(Defines), typeof(GameManager), typeof(UIManager), typeof(PluginPopTheOffer), typeof(PluginTune), typeof(GameCamera), typeof(Minimap), typeof(CarManager) })
		{
			fill((MonoBehaviour)new GameObject(t.Name).AddComponent(t), 0);
		}
	}

	/// Fills each serialized field of a game script type that is still null with a new child object holding
	/// that script, as the scene would have it.
	static void fill(MonoBehaviour m_, int depth_)
	{
		if (depth_ > 4) { return; }
		foreach (FieldInfo f in m_.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(m_) != null) { continue; }
			if (f.FieldType.Assembly == pGame && f.FieldType.IsSubclassOf(typeof(MonoBehaviour)))
			{
				GameObject g = new GameObject(f.Name);
				g.transform.SetParent(m_.transform);
				MonoBehaviour m = (MonoBehaviour)g.AddComponent(f.FieldType);
				f.SetValue(m_, m);
				fill(m, depth_ + 1);
			}
		}
	}

	/// Runs one command of the start's input; returns false on quit.
	public static bool command(string line_)
	{
		string[] w = line_.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) { return true; }
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
		case "quit":
			return false;
		case "wait":
			EngineHost.run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "key":
			EngineHost.keyUp((KeyCode)Enum.Parse(typeof(KeyCode), arg));
			EngineHost.frame();
			break;
		case "click":
			click(arg);
			EngineHost.frame();
			break;
		default:
			Console.WriteLine("unknown command: " + w[0] + " (wait SECONDS, click MODULE.METHOD, key NAME, quit)");
			break;
		}
		return !EngineHost.bQuit;
	}

	/// A button press: calls the public method of the named UIManager module.
	static void click(string target_)
	{
		string[] p = target_.Split('.');
		FieldInfo f = typeof(UIManager).GetField(p[0]);
		object module = f == null ? null : f.GetValue(UIManager.pThis);
		MethodInfo mi = module == null || p.Length < 2 ? null : module.GetType().GetMethod(p[1], Type.EmptyTypes);
		if (mi == null) { Console.WriteLine("no such button: " + target_); return; }
		mi.Invoke(module, null);
	}

	/// The UI location, the coins, and the modules shown.
	public static string status()
	{
		if (UIManager.pThis == null) { return "location=Booting coins=0 shown="; }
		List<string> shown = new List<string>();
		foreach (FieldInfo f in typeof(UIManager).GetFields())
		{
			Component c = f.GetValue(UIManager.pThis) as Component;
			if (f.Name.StartsWith("module") && c != null && c.gameObject.activeSelf) { shown.Add(f.Name); }
		}
		return "location=" + UIManager.pThis.getLocation() + " coins=" + Profile.getCoins() + " shown=" + string.Join(",", shown);
	}
}

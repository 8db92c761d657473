// The start: registers the scenes, loads scene 0 as the engine does, and reads one command a line from
// standard input (wait SECONDS, click MODULE.METHOD, slide MODULE.SLIDER VALUE, key NAME, leave, quit), printing
// the status after each.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args_)
	{
		Scenes.register();
		EngineHost.loadScene(0);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			bool go = Scenes.command(line);
			Console.WriteLine(Scenes.status());
			if (!go) { break; }
		}
	}
}

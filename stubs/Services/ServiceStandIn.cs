// Stands in for the asynchronous side of the outside services (billing, game services, ads, Facebook,
// age gate, tracking, analytics): a record of what they were told, and answers that arrive on a later
// frame, as the real services call back after the request returns; and the files in which they keep
// what lives on their side, beside the PlayerPrefs file (folder from PLAYERPREFS_DIR, default ./prefs).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class ServiceStandIn
{
	public static List<string> mLog = new List<string>();

	static List<Action> mQueued = new List<Action>();
	static List<Action> mDue = new List<Action>();
	static readonly Action pPump = pump;

	public static void log(string service_, string msg_)
	{
		string s = "[" + service_ + "] " + msg_;
		mLog.Add(s);
		Debug.Log(s);
	}

	/// The file name_ in the profile folder, its folder created.
	public static string getFile(string name_)
	{
		Directory.CreateDirectory(PlayerPrefs.dir());
		return Path.Combine(PlayerPrefs.dir(), name_);
	}

	/// The lines of the file name_ in the profile folder, split at tabs; none when there is no file.
	public static List<string[]> readLines(string name_)
	{
		string file = getFile(name_);
		List<string[]> list = new List<string[]>();
		if (File.Exists(file))
		{
			foreach (string l in File.ReadAllLines(file))
			{
				list.Add(l.Split('\t'));
			}
		}
		return list;
	}

	/// Runs a_ at the end of the next frame.
	public static void later(Action a_)
	{
		if (!EngineHost.onFrameEnd.Contains(pPump))
		{
			EngineHost.onFrameEnd.Add(pPump);
		}
		mQueued.Add(a_);
	}

	static void pump()
	{
		// What was asked during the frame that just ended waits one more frame; answers asked from
		// inside an answer come later still.
		List<Action> due = mDue;
		mDue = mQueued;
		mQueued = new List<Action>();
		foreach (Action a in due)
		{
			a();
		}
	}
}

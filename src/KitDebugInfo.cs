using UnityEngine;

/// <summary>
/// Every output is gated by a static flag, and all flags start false.
/// </summary>
public class KitDebugInfo
{
	public static string sIAPLog = string.Empty;

	// false on release! even for errors, cause they can be frequent and so they inflate the file.
	public static bool bConsole_ui_log = false;
	public static bool bConsole_Error = false;
	public static bool bConsole = false;
	public static bool bConsole1 = false; //there are some expensive ones. these will have bConsole1 for later removal (probably still false on release but easy to just change to true in one line for debug purporses)

	protected static string getTimeStamp()
	{
		return KitUtil.getTimeFormattedMinSecDec (Time.realtimeSinceStartup, true);
	}

	public static void e(string msg_)
	{
		if (bConsole_Error)
		{
			// Callers still build the message string before the flag check, so string building
			// costs time even with logging off.
			Debug.LogError("[" + getTimeStamp() + "][e] " + msg_ + "\n");
		}
	}

	public static void d(string msg_)
	{
		if (bConsole)
		{
			Debug.Log("[" + getTimeStamp() + "][d] " + msg_ + "\n");
		}
	}

	public static void d_ui_log(string msg_)
	{
		if (bConsole_ui_log)
		{
			// The log is appended to on every call and never cleared here.
			sIAPLog += "[" + getTimeStamp() + "] " + msg_ + "\n";
			// The null checks let this run before UIManager exists.
			if (UIManager.pThis != null && UIManager.pThis.moduleDebugIAP != null)
			{
				UIManager.pThis.moduleDebugIAP.updateUI ();
			}

			Debug.Log("[" + getTimeStamp() + "][d_ui_log] " + msg_ + "\n");
		}
	}

	public static void d1(string msg_)
	{
		if (bConsole1)
		{
			Debug.Log("[" + getTimeStamp() + "][d1] " + msg_ + "\n");
		}
	}
}

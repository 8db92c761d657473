// Stands in for the analytics SDK that PluginFlurry wraps: logs the session and each event with its
// parameters.
using System.Collections.Generic;

public static class FlurryAgent
{
	public static void StartSession(string api_key_)
	{
		ServiceStandIn.log("Analytics", "StartSession");
	}

	public static void LogEvent(string name_, Dictionary<string, string> parameters_)
	{
		string s = name_;
		foreach (KeyValuePair<string, string> p in parameters_)
		{
			s += " " + p.Key + "=" + p.Value;
		}
		ServiceStandIn.log("Analytics", s);
	}
}

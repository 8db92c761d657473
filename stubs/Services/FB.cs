// Stands in for the Facebook SDK: one local user logs in and grants the permissions asked for, and stays
// logged in at later launches, as the SDK keeps its login (a file in the profile folder); the scores
// posted are kept and read back as the friends' scores (the local user is the only friend who plays);
// pictures are blank (missing art); invites and shares are logged.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class FB
{
	public static bool IsInitialized;
	public static bool IsLoggedIn;
	public static string UserId = string.Empty;

	const string sLoginFile = "facebook.txt";
	static List<string> mPermissions = new List<string>();
	// user id -> name, score
	static Dictionary<string, string> mNames = new Dictionary<string, string> { { "100001", "Player" } };
	static Dictionary<string, int> mScores = new Dictionary<string, int>();

	public static void Init(Action on_init_)
	{
		ServiceStandIn.log("Facebook", "Init");
		ServiceStandIn.later(() =>
		{
			// The login of an earlier launch: user id, permissions.
			foreach (string[] l in ServiceStandIn.readLines(sLoginFile))
			{
				IsLoggedIn = true;
				UserId = l[0];
				mPermissions = new List<string>(l[1].Split(','));
			}
			IsInitialized = true;
			on_init_();
		});
	}

	/// Answers on_result_ with null (no error) once the local user is logged in.
	public static void Login(string permissions_, Action<string> on_result_)
	{
		ServiceStandIn.log("Facebook", "Login: " + permissions_);
		ServiceStandIn.later(() =>
		{
			IsLoggedIn = true;
			UserId = "100001";
			mPermissions = new List<string>(permissions_.Split(','));
			File.WriteAllText(ServiceStandIn.getFile(sLoginFile), UserId + "\t" + permissions_);
			on_result_(null);
		});
	}

	public static bool HasPermission(string permission_)
	{
		return IsLoggedIn && mPermissions.Contains(permission_);
	}

	public static void PostScore(int score_)
	{
		ServiceStandIn.log("Facebook", "PostScore: " + score_);
		if (IsLoggedIn)
		{
			mScores[UserId] = score_;
		}
	}

	/// Answers (error, names, scores, ids), best score first.
	public static void GetScores(Action<string, List<string>, List<int>, List<string>> on_result_)
	{
		ServiceStandIn.later(() =>
		{
			if (!IsLoggedIn)
			{
				on_result_("not logged in", null, null, null);
				return;
			}
			List<string> ids = new List<string>(mScores.Keys);
			ids.Sort((a_, b_) => mScores[b_].CompareTo(mScores[a_]));
			on_result_(null, ids.ConvertAll(id_ => mNames[id_]), ids.ConvertAll(id_ => mScores[id_]), ids);
		});
	}

	public static void GetPicture(string user_id_, Action<string, Sprite> on_result_)
	{
		ServiceStandIn.later(() => on_result_(user_id_, Resources.Load<Sprite>("FB/picture_" + user_id_)));
	}

	public static void AppInvite(string app_link_, string image_)
	{
		ServiceStandIn.log("Facebook", "AppInvite: " + app_link_ + " " + image_);
	}

	public static void ShareLink(string link_, string image_)
	{
		ServiceStandIn.log("Facebook", "ShareLink: " + link_ + " " + image_);
	}
}

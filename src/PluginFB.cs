using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Facebook through its SDK (FB): login, the friends' cups for the result screen's friends
/// leaderboard with their pictures, posting the cups won, invite and share. Starts after the age gate
/// when the age is over the limit. The callbacks reach UIManager; the asynch ones come a frame later.
/// </summary>
public class PluginFB
{
	private const string sPermissions = "public_profile,user_friends,publish_actions";

	private static bool bInitialized;
	private static bool bLoggedInThisGameSession;
	private static bool bGetInfoWhenInitialized;
	private static int nCachedNumberOfUsersForApp;
	private static Dictionary<string, Sprite> mPictures = new Dictionary<string, Sprite>();

	private static System.Action pAction_onLoginAsExpected;
	private static System.Action pAction_onLoginNotAsExpected;
	private static System.Action<string, bool> pAction_onLoginFailed;
	private static System.Action<string, List<string>, List<int>, List<string>> pAction_onGetFriendsData;
	private static System.Action<string, Sprite> pAction_onProfilePictureCreated;
	private static System.Action pAction_onLogout;

	public static void initialize()
	{
		KitDebugInfo.d("PluginFB.initialize");

		FB.Init(onInitComplete);
	}

	private static void onInitComplete()
	{
		KitDebugInfo.d("PluginFB.onInitComplete: logged in=" + FB.IsLoggedIn);

		bInitialized = true;

		if (bGetInfoWhenInitialized)
		{
			bGetInfoWhenInitialized = false;
			startGetInfoForLoggedInUser();
		}
	}

	public static bool isInitialized()
	{
		return bInitialized;
	}

	public static void setCallbacks(System.Action on_login_as_expected_, System.Action on_login_not_as_expected_,
									System.Action<string, bool> on_login_failed_,
									System.Action<string, List<string>, List<int>, List<string>> on_get_friends_data_,
									System.Action<string, Sprite> on_profile_picture_created_, System.Action on_logout_)
	{
		pAction_onLoginAsExpected = on_login_as_expected_;
		pAction_onLoginNotAsExpected = on_login_not_as_expected_;
		pAction_onLoginFailed = on_login_failed_;
		pAction_onGetFriendsData = on_get_friends_data_;
		pAction_onProfilePictureCreated = on_profile_picture_created_;
		pAction_onLogout = on_logout_;
	}

	/// A user still logged in from an earlier launch counts for this session once the SDK is up.
	public static void startGetInfoForLoggedInUser()
	{
		if (!bInitialized)
		{
			bGetInfoWhenInitialized = true;
			return;
		}

		if (FB.IsLoggedIn)
		{
			onLoggedIn();
		}
	}

	public static void startLogin()
	{
		KitDebugInfo.d("PluginFB.startLogin");

		if (!bInitialized)
		{
			return;
		}

		FB.Login(sPermissions, onLoginResult);
	}

	private static void onLoginResult(string error_)
	{
		KitDebugInfo.d("PluginFB.onLoginResult: error=" + error_ + ", logged in=" + FB.IsLoggedIn);

		// No error and no login is the user closing the dialog.
		if (!string.IsNullOrEmpty(error_) || !FB.IsLoggedIn)
		{
			if (pAction_onLoginFailed != null)
			{
				pAction_onLoginFailed(error_, string.IsNullOrEmpty(error_));
			}
			return;
		}

		onLoggedIn();
	}

	/// The leaderboard needs both the friends and the permission to post the score.
	private static void onLoggedIn()
	{
		bLoggedInThisGameSession = FB.HasPermission("user_friends") && FB.HasPermission("publish_actions");

		System.Action a = bLoggedInThisGameSession ? pAction_onLoginAsExpected : pAction_onLoginNotAsExpected;
		if (a != null)
		{
			a();
		}
	}

	public static bool isLoggedInAndHasPermissionsThisGameSession()
	{
		return bLoggedInThisGameSession && FB.IsLoggedIn;
	}

	public static string getUserIDMe()
	{
		return FB.IsLoggedIn ? FB.UserId : string.Empty;
	}

	/// The number of app users among the friends, the player included, as last read.
	public static int getCachedNumberOfUsersForApp()
	{
		return nCachedNumberOfUsersForApp;
	}

	public static void postScore(int cups_)
	{
		KitDebugInfo.d("PluginFB.postScore: cups=" + cups_);

		if (!isLoggedInAndHasPermissionsThisGameSession())
		{
			return;
		}

		FB.PostScore(cups_);
	}

	public static void startGetFriendsData()
	{
		KitDebugInfo.d("PluginFB.startGetFriendsData");

		// A login of this session that the SDK no longer holds was ended outside the game.
		if (bLoggedInThisGameSession && !FB.IsLoggedIn)
		{
			bLoggedInThisGameSession = false;
			if (pAction_onLogout != null)
			{
				pAction_onLogout();
			}
			return;
		}

		if (!isLoggedInAndHasPermissionsThisGameSession())
		{
			return;
		}

		FB.GetScores(onGetScores);
	}

	private static void onGetScores(string error_, List<string> names_, List<int> scores_, List<string> ids_)
	{
		KitDebugInfo.d("PluginFB.onGetScores: error=" + error_);

		if (string.IsNullOrEmpty(error_))
		{
			nCachedNumberOfUsersForApp = ids_.Count;
		}

		if (pAction_onGetFriendsData != null)
		{
			pAction_onGetFriendsData(error_, names_, scores_, ids_);
		}

		if (!string.IsNullOrEmpty(error_))
		{
			return;
		}

		// Each picture is asked for once per session, then given again from the cache.
		foreach (string id in ids_)
		{
			if (mPictures.ContainsKey(id))
			{
				onGetPicture(id, mPictures[id]);
			}
			else
			{
				FB.GetPicture(id, onGetPicture);
			}
		}
	}

	private static void onGetPicture(string user_id_, Sprite sprite_)
	{
		mPictures[user_id_] = sprite_;

		if (pAction_onProfilePictureCreated != null && sprite_ != null)
		{
			pAction_onProfilePictureCreated(user_id_, sprite_);
		}
	}

	public static void showInvite()
	{
		KitDebugInfo.d("PluginFB.showInvite");

		if (!bInitialized)
		{
			return;
		}

		FB.AppInvite(Defines.sURLFBInviteAppLink, Defines.sURLFBInviteImage);
	}

	public static void showShare()
	{
		KitDebugInfo.d("PluginFB.showShare");

		if (!bInitialized)
		{
			return;
		}

		FB.ShareLink(Defines.sURLFBInviteAppLink, Defines.sURLFBInviteImage);
	}
}

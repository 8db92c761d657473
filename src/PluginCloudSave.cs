using UnityEngine;

/// <summary>
/// The cloud copy of the profile save, kept by the game services (Prime31.PlayGameServices) under one
/// key. After sign-in the cloud copy is read once; GameManager's FixedUpdate takes it in
/// (readFromCloud), Profile merges the best values of both saves, and only then may local saves
/// overwrite the cloud copy (updateLogic), so a new device never wipes the cloud copy.
/// </summary>
public class PluginCloudSave
{
	private const int nKey = 0;

	private static bool bInitialized;
	private static bool bReading;
	private static bool bReadDone;
	private static string sReceived;
	private static string sCachedCloudSave;
	private static string sPendingSave;

	private static void assureInitialized()
	{
		if (bInitialized)
		{
			return;
		}

		Prime31.GPGManager.loadCloudDataForKeySucceededEvent += onLoadCloudDataSucceeded;
		Prime31.GPGManager.loadCloudDataForKeyFailedEvent += onLoadCloudDataFailed;

		bInitialized = true;
	}

	public static void startReadFromCloud_Android()
	{
		KitDebugInfo.d("PluginCloudSave.startReadFromCloud_Android: reading=" + bReading);

		if (bReading || !Prime31.PlayGameServices.isSignedIn())
		{
			return;
		}

		assureInitialized();

		bReading = true;
		Prime31.PlayGameServices.loadCloudDataForKey(nKey);
	}

	private static void onLoadCloudDataSucceeded(int key_, string data_)
	{
		KitDebugInfo.d("PluginCloudSave.onLoadCloudDataSucceeded: key=" + key_ + ", length=" + data_.Length);

		sReceived = data_;
	}

	private static void onLoadCloudDataFailed(string error_)
	{
		KitDebugInfo.d("PluginCloudSave.onLoadCloudDataFailed: error=" + error_);

		bReading = false;
	}

	/// <summary>
	/// Takes in a cloud copy that has arrived and merges it. True while a read is on its way or was
	/// taken in this tick; then nothing is written to the cloud.
	/// </summary>
	public static bool readFromCloud()
	{
		if (sReceived == null)
		{
			return bReading;
		}

		sCachedCloudSave = sReceived;
		sReceived = null;
		bReading = false;
		bReadDone = true;

		Profile.getBestValuesBetweenLocalAndCloudSaves();

		return true;
	}

	/// Writes the latest local save to the cloud, once the cloud copy has been read this session.
	public static void updateLogic()
	{
		if (sPendingSave == null || !bReadDone || !Prime31.PlayGameServices.isSignedIn())
		{
			return;
		}

		KitDebugInfo.d("PluginCloudSave.updateLogic: writing save to cloud");

		Prime31.PlayGameServices.updateCloudDataForKey(nKey, sPendingSave);
		sPendingSave = null;
	}

	public static void saveToCloud(string save_)
	{
		sPendingSave = save_;
	}

	public static string getCachedCloudSave()
	{
		return sCachedCloudSave;
	}

	public static void clearCachedCloudSave()
	{
		sCachedCloudSave = null;
	}

	public static void debug_clearCloudSave()
	{
		KitDebugInfo.d("PluginCloudSave.debug_clearCloudSave");

		Prime31.PlayGameServices.deleteCloudDataForKey(nKey);
		sCachedCloudSave = null;
		sPendingSave = null;
	}
}

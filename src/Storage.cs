/*
 * Loads level data from binary text assets under Resources and drives profile saving and loading.
 * The public level loaders pass a base name to the private loadLevel twice, first for properties
 * and then for the track. Each pass adds a postfix, reads the asset's bytes through a
 * BinaryReader, and hands that reader to WorldProperties or World. The private loadLevel records
 * the bare name in sLastLoadedLevelName, which getLast and inGarage read. Profile loading picks
 * first-run setup or Profile.load by storage version, then merges local and cloud values.
 */
using UnityEngine;
using System.IO;

public class Storage : StorageBase
{
    private static string sLastLoadedLevelName = string.Empty;

    public static string sPostfixLevelProperties = "_properties";
    public static string sPostfixLevelTrack = "_track";

    /// <summary>
    /// The editor's temporary name is ignored, so after loading it getLast still returns the
    /// previous real level.
    /// </summary>
    public static void setLast(string s_)
    {
        if (s_ == WorldEditor.sTemp) return;
        sLastLoadedLevelName = s_;
    }

    public static string getLast()
    {
        return sLastLoadedLevelName;
    }


    /////////////////////
    // PRIVATE METHODS //
    /////////////////////
    private static string getFileName(string name_, StorageType type_)
    {
        // "garage" with LevelProperties gives "garage_properties". Any other type, LevelTrack
        // included, gives the "_track" postfix.
        if (type_ == StorageType.LevelProperties)
        {
            return name_ + sPostfixLevelProperties;
        }
        else
        {
            return name_ + sPostfixLevelTrack;
        }
    }

    private static bool loadLevel(string name_, StorageType type_)
    {
        // The name is recorded before the postfix is added, so inGarage compares "garage" rather
        // than "garage_track". This happens even if the asset then fails to load.
        setLast(name_);

        name_ = getFileName(name_, type_);
        BinaryReader br;

        //////////////////////
        // Assets/Resources //
        //////////////////////
        TextAsset f = Resources.Load(name_) as TextAsset;
        if (f == null)
        {
            KitDebugInfo.e("null TextAsset: " + "file_name_=" + name_);
            return false;
        }
        Stream mStream = new MemoryStream(f.bytes);
        if (mStream == null)
        {
            KitDebugInfo.e("null MemoryStream: " + "file_name_=" + name_);
            return false;
        }
        br = new BinaryReader(mStream);
        if (br == null)
        {
            KitDebugInfo.e("null BinaryReader: " + "file_name_=" + name_);
            return false;
        }

        // Only IOException is caught here; any other exception from the world loaders reaches the
        // caller.
        try
        {
            if (type_ == StorageType.LevelProperties)
            {
                WorldProperties.loadLevel(br);
            }
            else if (type_ == StorageType.LevelTrack)
            {
                World.loadLevel(br);
            }
            else
            {
                KitDebugInfo.d("Unknown type");
            }
        }
        catch (IOException e)
        {
            KitDebugInfo.e("Cannot read: " + e.Message + ", " + "file_name_=" + name_);
            return false;
        }

        br.Close();

        return true;
    }

    private static void saveLevel(string file_name_, StorageType type_)
    {
    }

    public static void saveProfile()
    {
        Profile.save();

        // Does not seem to save the storage between sessions unless we call this
        PlayerPrefs.Save();

        KitDebugInfo.d("saveProfile()");

    }

    public static void deleteProfile()
    {
        // Removes every PlayerPrefs key, including the packed save that StorageBase keeps there.
        PlayerPrefs.DeleteAll();

        KitDebugInfo.d("deleteProfile()");

    }

    public static void loadProfile()
    {
        KitDebugInfo.d("loadProfile() BEGIN");

        if (DebugInfo.bDeleteProfile)
        {
            deleteProfile();
        }

        
        // Read after the optional wipe, so a wiped profile takes the first-run branch whenever the
        // stored version then differs from the current one.
        int disk_storage_version = Profile.getDiskStorageVersion();

        // Any disk version other than the current one runs first-launch setup instead of Profile.load.
        if (disk_storage_version != Defines.nCurrentStorageVersion)
        {
            GameManager.pThis.onFirstRun();
        }
        else
        {
            Profile.load();
        }

        // Runs on both branches, after either first-run setup or the loaded values.
        Profile.getBestValuesBetweenLocalAndCloudSaves();

        DebugInfo.onProfileLoad();

        KitDebugInfo.d("loadProfile() END: "
            + "disk storage version=" + disk_storage_version
            + ", current storage version=" + Defines.nCurrentStorageVersion
            );
    }

    public static void saveLevel(string filename_)
    {
        string properties_filename = filename_;
        string track_filename = filename_;

        KitDebugInfo.d("Storage.saveLevel: " + properties_filename + ", " + track_filename);

        Storage.saveLevel(properties_filename, StorageType.LevelProperties);
        Storage.saveLevel(track_filename, StorageType.LevelTrack);
    }

    /// <summary>
    /// Both halves use the same base name. Properties load before the track, and the bool results
    /// are not checked.
    /// </summary>
    public static void loadLevel(string filename_)
    {
        string properties_filename = filename_;
        string track_filename = filename_;

        Storage.loadLevel(properties_filename, StorageType.LevelProperties);
        Storage.loadLevel(track_filename, StorageType.LevelTrack);
    }

    public static void saveLevel(int level_index_)
    {
        // The level number is added to the prefix as text, so index 3 becomes the prefix followed
        // by "3".
        saveLevel((Defines.sTrackPrefix + level_index_));
    }

    public static void loadLevel(int level_index_)
    {
        // The index goes into the profile before loading starts, so it is stored even if the
        // assets are missing.
        Profile.setLastLevelLoaded(level_index_);
        loadLevel((Defines.sTrackPrefix + level_index_));
    }

    public static void loadLevelGarage()
    {
        KitDebugInfo.d("Storage.loadLevelGarage");

        // Goes through the private loader directly, and it records "garage" as the last level.
        // inGarage stays true until another non-temporary level is loaded.
        loadLevel("garage", StorageType.LevelProperties);
        loadLevel("garage", StorageType.LevelTrack);
    }

    public static bool inGarage()
    {
        return (sLastLoadedLevelName == "garage");
    }
};

/*
 * Connects to the Steam client once at start and keeps this object across scene loads. active
 * records whether Init succeeded, and every achievement and cloud call does nothing, or returns
 * false or null, when it is off. Callbacks run each frame, and the client shuts down on quit.
 */
using UnityEngine;
using Steamworks;
using Steamworks.Data;

public class Steam : MonoBehaviour
{
    public static bool active;

    void Awake ()
    {
        DontDestroyOnLoad(gameObject);

        try
        {
            SteamClient.Init(480);
            active = true;
        }
        catch (System.Exception)
        {
            Debug.Log("Could not connect to Steam");
        }
    }

    void Update ()
    {
        SteamClient.RunCallbacks();
    }

    void OnApplicationQuit ()
    {
        SteamClient.Shutdown();
    }

    public static void CheckAchievements ()
    {
        // Compares the number of saved puzzle records, one per id, against the 100 and 150
        // thresholds; Trigger is called again on every check that passes.
        if (Saving.data.puzzles.Count >= 100) Achievement ("COMPLETE_100");
        if (Saving.data.puzzles.Count >= 150) Achievement ("COMPLETE_150");
    }

    public static void Achievement (string _id)
    {
        if (!active) return;

        Steamworks.Data.Achievement achievement = new Steamworks.Data.Achievement(_id);
        achievement.Trigger();
    }

    public static bool CloudEnabled ()
    {
        if (!active) return false;
        // Cloud storage needs an active connection and cloud enabled for both the account and the
        // app.
        if (!SteamRemoteStorage.IsCloudEnabledForAccount) return false;
        if (!SteamRemoteStorage.IsCloudEnabledForApp) return false;
        return true;
    }

    public static void CloudSave (string _file, byte[] _data)
    {
        if (!CloudEnabled())
        {
            return;
        }

        SteamRemoteStorage.FileWrite(_file, _data);
    }

    public static bool CloudExists (string _file)
    {
        if (!CloudEnabled()) return false;
        return SteamRemoteStorage.FileExists(_file);
    }

    public static byte[] CloudLoad (string _file)
    {
        if (!CloudExists(_file)) return null;
        return SteamRemoteStorage.FileRead(_file);
    }
}

// Stand-in for the Steam client (Facepunch.Steamworks), which isn't here: the client starts,
// achievements are recorded and printed, and the cloud keeps written files in memory.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamClient
    {
        internal static readonly HashSet<string> achieved = new HashSet<string>();

        public static bool IsValid { get; private set; }

        /// <summary>
        /// Init ignores the app id and connects to nothing, where Facepunch throws when Steam can't
        /// start.
        /// </summary>
        public static void Init(uint appid, bool asyncCallbacks = true) => IsValid = true;
        public static void RunCallbacks() { }
        public static void Shutdown() => IsValid = false;
    }

    public static class SteamUserStats
    {
        public static bool ResetAll(bool includeAchievements)
        {
            if (includeAchievements) SteamClient.achieved.Clear();
            return true;
        }
    }

    public static class SteamRemoteStorage
    {
        static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public static bool IsCloudEnabledForAccount => true;
        public static bool IsCloudEnabledForApp => true;

        public static bool FileWrite(string filename, byte[] data)
        {
            files[filename] = (byte[])data.Clone();
            return true;
        }

        public static bool FileExists(string filename) => files.ContainsKey(filename);
        public static byte[] FileRead(string filename) => files.TryGetValue(filename, out byte[] data) ? (byte[])data.Clone() : null;
    }
}

namespace Steamworks.Data
{
    public struct Achievement
    {
        readonly string id;

        public Achievement(string name) { id = name; }

        public bool State => SteamClient.achieved.Contains(id);

        /// <summary>
        /// apply is ignored; Facepunch stores the stats only when it is true.
        /// </summary>
        public bool Trigger(bool apply = true)
        {
            if (SteamClient.achieved.Add(id)) System.Console.WriteLine($"Achievement: {id}");
            return true;
        }
    }
}

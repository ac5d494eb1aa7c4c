/*
 * Holds the global settings and progress in a static SaveData and mirrors it to a JSON file named
 * after the product in the persistent data folder. SetPath runs before the first scene loads,
 * fixes the path and resolution list, then loads. Every Load and Save ends in Apply, which pushes
 * the display settings to the screen and reloads the collection. Puzzle records keep one entry per
 * id, holding the best time.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Saving : MonoBehaviour
{
    public static string path;
    public static SaveData data = new SaveData();
    /// <summary>
    /// Index 0 is the resolution current at start-up, followed by every supported one;
    /// settingResolution indexes this list.
    /// </summary>
    public static List<Resolution> resolutions = new List<Resolution>();

    [RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void SetPath ()
    {
        // Filled only once, so repeated SetPath calls do not add duplicate entries.
        if (resolutions.Count == 0)
        {
            resolutions.Add(Screen.currentResolution);
            foreach (Resolution res in Screen.resolutions)
            {
                resolutions.Add(res);
            }
        }

        path = string.Format("{0}/{1}.save", Application.persistentDataPath, Application.productName);
        Load();
    }

    public static void Apply ()
    {
        // Passed as SetResolution's third argument, the fullscreen flag. Windowed mode turns it
        // off, and a settingDisplay other than 0 or 1 keeps the current mode and passes true.
        bool vsync = true;
        switch (data.settingDisplay)
        {
            case 0:
                Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
                break;
            case 1:
                Screen.fullScreenMode = FullScreenMode.Windowed;
                vsync = false;
                break;
        }

        // An out-of-range index falls back to 0, the start-up resolution, and the corrected value
        // is kept in data.
        if (data.settingResolution >= resolutions.Count)
        {
            data.settingResolution = 0;
        }

        Resolution resolution = resolutions[data.settingResolution];

        Screen.SetResolution(resolution.width, resolution.height, vsync, resolution.refreshRate);

        Data.LoadCollection ();
    }

    public static void Load ()
    {
        // If Load runs before SetPath, SetPath sets the path and loads, then this call goes on to
        // load a second time.
        if (path == null) SetPath();
        if (File.Exists(path))
        {
            data = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
        }
        else
        {
            // With no file yet, the defaults from the SaveData constructor are written out, so
            // Apply runs twice on first start.
            Save();
        }

        Apply ();
    }

    public static void Save ()
    {
        File.WriteAllText(path, JsonUtility.ToJson(data));

        Apply ();
    }

    public static void SavePuzzle (string _id, int _time)
    {
        SaveDataPuzzle puzzle = new SaveDataPuzzle();
        puzzle.id = _id;
        puzzle.time = _time;

        // Check if exists already
        bool alreadyExists = false;
        foreach (SaveDataPuzzle p in data.puzzles)
        {
            if (p.id == _id)
            {
                alreadyExists = true;
                // A known id keeps its time unless the new one is lower; an unknown id is added
                // with the given time.
                if (_time < p.time)
                {
                    p.time = _time;
                }
                break;
            }
        }

        if (!alreadyExists)
        {
            data.puzzles.Add(puzzle);
        }

        Save ();
    }

    public static bool PuzzleAlreadyCompleted (string _id)
    {
        foreach (SaveDataPuzzle p in data.puzzles)
        {
            if (p.id == _id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null when no record has this id.
    /// </summary>
    public static SaveDataPuzzle GetPuzzle (string _id)
    {
        foreach (SaveDataPuzzle p in data.puzzles)
        {
            if (p.id == _id)
            {
                return p;
            }
        }
        return null;
    }
}

[System.Serializable]
public class SaveData
{
    public bool played;
    public int credits;
    public List<string> unlockedPacks;
    public List<string> unlockedStyles;
    public List<SaveDataPuzzle> puzzles;
    public string lastOpenPack;
    public int settingResolution;
    public int settingDisplay;
    public int settingThumbnails;
    public int settingMusic;
    public int settingSound;
    public int settingPenalties;
    public int settingPenaltiesNumber;
    public int settingHint;
    public int settingDisplayTime;
    public int settingFadeNumbers;
    public int settingDrawingMode;
    public int settingColors;
    public int settingPanning;
    public bool challengeBomb;
    public bool challengeMining;
    public bool challengeMirror;
    public bool challengeDecay;
    public bool challengeMark;
    public string customizationGrid;
    public string customizationTile;
    public string customizationMark;
    public string customizationBackground;
    public string customizationPattern;

    public SaveData ()
    {
        unlockedPacks = new List<string>();
        // Five default styles start unlocked; Statistics subtracts these five when working out the
        // unlock percentage.
        unlockedStyles = new List<string>(new string[] { "Grid/Default", "Tile/Default", "Mark/Default", "Background/Default", "Pattern/Checker" });
        puzzles = new List<SaveDataPuzzle> ();

        settingMusic = 4;
        settingSound = 4;
        settingHint = 1;

        customizationGrid = "Grid/Default";
        customizationTile = "Tile/Default";
        customizationMark = "Mark/Default";
        customizationBackground = "Background/Default";
        customizationPattern = "Pattern/Checker";
    }
}

[System.Serializable]
public class SaveDataPuzzle
{
    public string id;
    /// <summary>
    /// Starts at the largest int, so any real time compares as faster.
    /// </summary>
    public int time = int.MaxValue;
}

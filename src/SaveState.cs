/*
 * Stores a puzzle's in-progress marks as JSON in a file named after the puzzle in the persistent
 * data folder. Save walks Playfield.instance.tiles, so it needs a built playfield. Load returns
 * the parsed state or null when no file exists, and Saved only checks whether the file is there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class SaveState : MonoBehaviour
{
    public static bool Saved (Puzzle _puzzle)
    {
        string path = string.Format("{0}/{1}.puzzle", Application.persistentDataPath, _puzzle.name);

        if (File.Exists(path))
        {
            return true;
        }

        return false;
    }

    public static PuzzleState Load (Puzzle _puzzle)
    {
        string path = string.Format("{0}/{1}.puzzle", Application.persistentDataPath, _puzzle.name);

        if (File.Exists(path))
        {
            string data = File.ReadAllText(path);
            return JsonUtility.FromJson<PuzzleState>(data);
        }

        return null;
    }

    public static void Save (Puzzle _puzzle)
    {
        string path = string.Format("{0}/{1}.puzzle", Application.persistentDataPath, _puzzle.name);

        PuzzleState puzzleState = new PuzzleState();

        foreach (Vector2Int position in Playfield.instance.tiles.Keys)
        {
            Transform tile = Playfield.instance.tiles[position];
            // Tiles with no children hold no mark and are left out.
            if (tile.childCount > 0)
            {
                PuzzleStateChunk chunk = new PuzzleStateChunk();
                chunk.position = position;

                // The child's name picks the code; any name other than these three keeps the
                // default 0.
                switch (tile.GetChild(0).name)
                {
                    case "tile":
                        chunk.tile = 1;
                        break;
                    case "cross":
                        chunk.tile = 2;
                        break;
                    case "dot":
                        chunk.tile = 3;
                        break;
                }

                puzzleState.chunks.Add(chunk);
            }
        }

        // Overwrites any earlier save for the same puzzle name.
        File.WriteAllText(path, JsonUtility.ToJson(puzzleState));
    }
}

[System.Serializable]
public class PuzzleState
{
    public List<PuzzleStateChunk> chunks = new List<PuzzleStateChunk>();
}

[System.Serializable]
public class PuzzleStateChunk
{
    public Vector2Int position;
    public int tile;
}

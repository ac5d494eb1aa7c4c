using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A picture: its size and the filled cells with their colour indices.
/// </summary>
public class Puzzle : ScriptableObject
{
    public string title;
    public Vector2Int size;
    public List<PuzzleChunk> data = new List<PuzzleChunk> ();
}

using UnityEngine;

/// <summary>
/// One filled cell of a puzzle; color is an index into Colors.
/// </summary>
[System.Serializable]
public class PuzzleChunk
{
    public Vector2Int position;
    public int color;
}

/*
 * Builds an in-memory puzzle of the given size in which each cell is filled independently with
 * probability one half, all in colour index 14. A 10x10 grid averages 50 filled cells and can come
 * out empty.
 */
using UnityEngine;

public class RandomPuzzle : MonoBehaviour
{
    public static Puzzle Generate (Vector2Int _size)
    {
        Puzzle puzzle = ScriptableObject.CreateInstance<Puzzle>();
        puzzle.title = "Random";
        puzzle.size = _size;

        for (int x = 0; x < puzzle.size.x; x++)
        {
            for (int y = 0; y < puzzle.size.y; y++)
            {
                if (Random.value < 0.5f)
                {
                    PuzzleChunk chunk = new PuzzleChunk();
                    chunk.position = new Vector2Int(x, y);
                    chunk.color = 14;
                    puzzle.data.Add(chunk);
                }
            }
        }

        return puzzle;
    }
}

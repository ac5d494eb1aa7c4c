/*
 * Draws a puzzle as a texture with one pixel per cell on the attached RawImage, and scales the
 * object so the image keeps the grid's aspect ratio. Awake draws the assigned puzzle and, when
 * animate is set, starts a looping rotation between -10 and 10 degrees. Generate can be called
 * again with another puzzle to redraw.
 */
using UnityEngine;
using UnityEngine.UI;
using Pixelplacement;

public class Thumbnail : MonoBehaviour
{
    public Puzzle puzzle;
    public bool animate;

    void Awake ()
    {
        Generate();
        if (animate)
        {
            Tween.LocalRotation(transform, new Vector3(0, 0, -10), new Vector3(0, 0, 10), 0.5f, 0, Tween.EaseInOutStrong, Tween.LoopType.PingPong);
        }
    }

    public void Generate (Puzzle _puzzle = null)
    {
        if (_puzzle != null) puzzle = _puzzle;
        if (puzzle == null) return; //return if there is no puzzle

        Texture2D texture = new Texture2D(puzzle.size.x, puzzle.size.y, TextureFormat.ARGB32, false);
        // Point filtering keeps each cell a hard square. The default Color array is transparent
        // black, so empty cells show nothing.
        texture.filterMode = FilterMode.Point;
        Color[] data = new Color[puzzle.size.x * puzzle.size.y];
        texture.SetPixels(data);
        texture.Apply();

        foreach (PuzzleChunk chunk in puzzle.data)
        {
            // Texture rows count from the bottom, so row y is flipped: in a 5-tall grid, row 0
            // goes to pixel row 4.
            texture.SetPixel(chunk.position.x, texture.height - 1 - chunk.position.y, Colors.GetColor(chunk.color));
        }

        texture.Apply();
        GetComponent<RawImage>().texture = texture;

        float sizeWide, sizeTall;
        sizeWide = (float)puzzle.size.x / puzzle.size.y;
        sizeTall = (float)puzzle.size.y / puzzle.size.x;

        transform.localScale = new Vector3(1, 1, 1);

        // The longer side keeps scale 1. A puzzle 10 wide and 5 tall has sizeWide 2, so its height
        // is scaled to 0.5; square grids stay at 1.
        if (sizeTall > sizeWide)
        {
            transform.localScale = new Vector3(1 / sizeTall, 1, 1);
        }

        if (sizeTall < sizeWide)
        {
            transform.localScale = new Vector3(1, 1 / sizeWide, 1);
        }
    }

    public void Hide ()
    {
        GetComponent<RawImage>().enabled = false;
    }
}

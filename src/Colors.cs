/*
 * Holds the puzzle palette as a static list of sixteen opaque colours and returns one of them by
 * its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class Colors : MonoBehaviour
{
    /// <summary>
    /// The puzzle palette; index 14 is the plain fill used where a picture's colours are not shown.
    /// </summary>
    public static List<Color> colors = new List<Color>
    {
        new Color32(34, 32, 52, 255),
        new Color32(255, 255, 255, 255),
        new Color32(217, 87, 99, 255),
        new Color32(172, 50, 50, 255),
        new Color32(223, 113, 38, 255),
        new Color32(251, 242, 54, 255),
        new Color32(153, 229, 80, 255),
        new Color32(106, 190, 48, 255),
        new Color32(55, 148, 110, 255),
        new Color32(95, 205, 228, 255),
        new Color32(91, 110, 225, 255),
        new Color32(48, 96, 130, 255),
        new Color32(118, 66, 138, 255),
        new Color32(215, 123, 186, 255),
        new Color32(69, 70, 84, 255),
        new Color32(143, 86, 59, 255),
    };

    /// <summary>
    /// Nothing clamps the index, so any value outside 0 to 15 makes the list indexer throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static Color GetColor (int _index)
    {
        // For example, index 1 returns opaque white, because each Color32 component of 255
        // converts to 1.0.
        return colors[_index];
    }
}

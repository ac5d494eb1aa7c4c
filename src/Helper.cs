/*
 * Holds static helpers: one parses tile object names into grid cells, and two play the shared UI
 * click and hover sounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Helper : MonoBehaviour
{
    public static Vector2Int StringToVector(string _input)
    {
        Vector2Int result = new Vector2Int(0, 0);
        // Splits "tile-3_7" into "3" and "7"; a name without '-' or '_' throws.
        string[] values = _input.Split('-')[1].Split('_');

        result.x = int.Parse(values[0]);
        result.y = int.Parse(values[1]);

        return result;
    }

    public static void ButtonClick()
    {
        Audio.Play("Audio/tile", 1f, 0.25f);
    }

    public static void ButtonHover()
    {
        Audio.Play("Audio/tileDot", 1f, 0.15f);
    }
}

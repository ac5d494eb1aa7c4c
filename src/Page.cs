/*
 * Serializable data holder pairing a text block with a set of images.
 */
using UnityEngine;

[System.Serializable]
public class Page
{
    [TextArea(3, 10)]
    public string text;
    public Sprite[] images;
}

/*
 * Builds one swatch per entry of Colors.colors from a template, naming each by its index, then
 * removes the template. Select stores the clicked swatch's sibling index in the static color
 * field, which is shared by every reader of Palette.color.
 */
using UnityEngine;
using UnityEngine.UI;

public class Palette : MonoBehaviour
{
    public static int color;
    public Transform template;

    void Start ()
    {
        Generate ();
    }

    void Generate ()
    {
        for (int i = 0; i < Colors.colors.Count; i++)
        {
            GameObject swatch = Instantiate (template.gameObject, transform);
            swatch.name = string.Format ("{0}", i);
            swatch.GetComponent<Image> ().color = Colors.colors[i];
        }

        Destroy (template.gameObject);
    }

    public void Select (Transform _swatch)
    {
        color = _swatch.GetSiblingIndex ();
    }
}

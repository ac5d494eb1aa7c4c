using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's backdrop: a background style with a pattern style over it.
/// </summary>
public class Background : MonoBehaviour
{
    [Header("Components")]
    public Image background;
    public Image pattern;

    void Start ()
    {
        background.sprite = Data.GetCustomization(Saving.data.customizationBackground);
        pattern.sprite = Data.GetCustomization(Saving.data.customizationPattern);
    }

    public void UpdateBackground (string _name)
    {
        background.sprite = Data.GetCustomization(string.Format("Background/{0}", _name));
    }

    public void UpdatePattern (string _name)
    {
        pattern.sprite = Data.GetCustomization(string.Format("Pattern/{0}", _name));
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the scene's canvas; a dialog is a copy of the prefab "Dialogs/name" placed on it.
/// </summary>
public class Dialog : MonoBehaviour
{
    /// <summary>
    /// With _unique a dialog that is open already is not opened twice.
    /// </summary>
    public static void Show (string _name, bool _unique)
    {
        Transform canvas = FindObjectOfType<Dialog>().transform;

        if (_unique && canvas.Find(_name) != null) return;

        GameObject dialog = Instantiate(Resources.Load<GameObject>("Dialogs/" + _name), canvas);
        dialog.name = _name;
    }

    public static void Hide (string _name)
    {
        Transform dialog = FindObjectOfType<Dialog>().transform.Find(_name);

        if (dialog != null) Destroy(dialog.gameObject);
    }

    /// <summary>
    /// _color is an HTML colour such as "#767684".
    /// </summary>
    public static void ShowMessage (string _text, string _color)
    {
        Show("message", true);

        Transform message = FindObjectOfType<Dialog>().transform.Find("message");
        Text text = message.GetComponentInChildren<Text>();
        text.text = _text;
        ColorUtility.TryParseHtmlString(_color, out Color color);
        text.color = color;

        message.GetComponentInChildren<Button>().onClick.AddListener(() => Hide("message"));
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Small helpers that make the objects of a scene or prefab as the Unity editor would hold them.
/// </summary>
public static class Build
{
    /// <summary>
    /// A new object; place and size matter only where the scripts or the raycaster read them.
    /// </summary>
    public static GameObject Node(string _name, Transform _parent, float _x = 0f, float _y = 0f, float _width = 0f, float _height = 0f)
    {
        GameObject node = new GameObject(_name);
        if (_parent != null) node.transform.SetParent(_parent, false);

        RectTransform rect = (RectTransform)node.transform;
        rect.anchoredPosition = new Vector2(_x, _y);
        rect.sizeDelta = new Vector2(_width, _height);
        return node;
    }

    public static Text Label(string _name, Transform _parent, string _text = "")
    {
        Text text = Node(_name, _parent).AddComponent<Text>();
        text.text = _text;
        return text;
    }

    public static Image Picture(string _name, Transform _parent, string _sprite = null, bool _raycastTarget = true)
    {
        Image image = Node(_name, _parent).AddComponent<Image>();
        if (_sprite != null) image.sprite = Sprite(_sprite);
        image.raycastTarget = _raycastTarget;
        return image;
    }

    public static Sprite Sprite(string _name)
    {
        return Resources.Load<Sprite>("Sprites/" + _name);
    }

    /// <summary>
    /// A button whose onClick calls the target's method, as the scene stores it.
    /// </summary>
    public static Button Button(string _name, Transform _parent, Object _target, string _method, object _argument = null)
    {
        GameObject node = Node(_name, _parent);
        node.AddComponent<Image>();
        Button button = node.AddComponent<Button>();
        if (_target != null) button.onClick.AddCall(_target, _method, _argument);
        node.AddComponent<PanelButton>();
        return button;
    }

    /// <summary>
    /// An option control: labels in the order of the setting's values.
    /// </summary>
    public static PanelOption Option(string _name, Transform _parent, string _title, params string[] _labels)
    {
        GameObject node = Node(_name, _parent);
        PanelOption option = node.AddComponent<PanelOption>();
        option.title = _title;
        option.options = new List<string>(_labels);
        option.displayTitle = Label("title", node.transform);
        option.displayOption = Label("value", node.transform);
        option.displayPreview = Picture("preview", node.transform).gameObject;
        option.buttonPrevious = Button("previous", node.transform, option, "Previous");
        option.buttonNext = Button("next", node.transform, option, "Next");
        return option;
    }

    public static Transform Panel(string _name, Transform _parent)
    {
        GameObject node = Node(_name, _parent);
        node.AddComponent<CanvasGroup>();
        node.AddComponent<Panel>();
        return node.transform;
    }

    public static Transform Canvas()
    {
        GameObject canvas = Node("canvas", null);
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<GraphicRaycaster>();
        canvas.AddComponent<EventSystem>();
        canvas.AddComponent<Dialog>();
        return canvas.transform;
    }
}

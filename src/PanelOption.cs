/*
 * Drives a left/right option picker. index selects an entry of options, and UpdateOption shows it,
 * sets the arrow buttons and preview color, and notifies callbackTarget by SendMessage. Next and
 * Previous wrap around and send both the callback with the new index and callback+"Option" with
 * this picker. Set sends only the latter, so loading a value does not re-trigger its effect. Index
 * -1 means unset, and UpdateOption then changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelOption : MonoBehaviour
{
    // Variables
    public int index = -1;
    public List<string> options = new List<string>();
    public Color previewColor = Color.white;

    // Properties
    [Header("Properties")]
    public string title;

    // Components
    [Header("Components")]
    public Text displayTitle;
    public Text displayOption;
    public GameObject displayPreview;
    public Button buttonNext;
    public Button buttonPrevious;

    // Preview
    [Header("Preview")]
    public bool showPreview;
    public bool disableLoop;

    // Code
    [Header("Code")]
    public GameObject callbackTarget;
    public string callback;

    void Start()
    {
        displayTitle.text = title;
        UpdateOption(false);
    }

    private void UpdateOption(bool _update = false)
    {
        if (index == -1)
        {
            return;
        }

        // Both arrows are enabled only when there is more than one option.
        if (options.Count > 1)
        {
            buttonNext.interactable = buttonPrevious.interactable = true;
        }
        else
        {
            buttonNext.interactable = buttonPrevious.interactable = false;
        }

        if (disableLoop == true)
        {
            // With disableLoop the arrows are disabled at the ends: with 3 options at index 0,
            // Previous is off and Next is on.
            buttonPrevious.interactable = index > 0;
            buttonNext.interactable = index < options.Count - 1;
        }

        displayOption.text = options[index];
        displayPreview.SetActive(showPreview);

        Image preview = displayPreview.GetComponent<Image>();
        preview.color = previewColor;

        if (callbackTarget != null)
        {
            if (_update == true)
            {
                // Sent only after user navigation, with the int index as argument.
                callbackTarget.SendMessage(callback, index, SendMessageOptions.DontRequireReceiver);
            }
            
            // Lets the receiver read or adjust this picker, for example its preview, on every
            // update.
            callbackTarget.SendMessage(callback + "Option", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Set(int _index)
    {
        if (_index >= options.Count)
        {
            // An index past the end falls back to 0.
            _index = 0;
        }

        index = _index;
        UpdateOption(false);
    }

    public void Set(string _id)
    {
        // Expects "a/b" and selects the option equal to "b"; with no match the index stays as it
        // was.
        string[] values = _id.Split('/');

        for (int i = 0; i < options.Count; i++)
        {
            if (options[i] == values[1])
            {
                Set(i);
                break;
            }
        }
    }

    public void SetPreview(Sprite _sprite)
    {
        displayPreview.GetComponent<Image>().sprite = _sprite;
    }

    public int Get()
    {
        return index;
    }

    public string GetString()
    {
        return options[index];
    }

    // Open previous option.
    public void Previous()
    {
        if (index > 0)
        {
            index--;
        }
        else
        {
            // Wraps from the first option to the last.
            index = options.Count - 1;
        }

        Helper.ButtonHover();
        UpdateOption(true);
    }

    // Open next option.
    public void Next()
    {
        if (index < options.Count - 1)
        {
            index++;
        }
        else
        {
            // Wraps from the last option to the first.
            index = 0;
        }

        Helper.ButtonHover();
        UpdateOption(true);
    }
}

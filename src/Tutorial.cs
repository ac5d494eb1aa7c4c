using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pixelplacement;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Page function names already sent to Step; a name shown again (e.g. after paging back) is not
    /// replayed.
    /// </summary>
    List<string> executedFunctions = new List<string>();
    [System.Serializable]
    public class Page
    {
        // This class is used to separate the displayed text.
        [TextArea(3, 10)]
        public string text;
        public string function; // Name of the step to execute when this page is shown
    }

    // Display properties
    [Header("Pages")]
    public Page[] pages;

    // Components
    [Header("Components")]
    public Text displayText; // Display panel

    #region Private Variables
    int page; // Current page index
    CanvasGroup canvas;
    #endregion 
    void Awake()
    {
        // Requires a CanvasGroup on this object; alpha starts at 0 so the panel stays hidden until
        // the first page.
        canvas = GetComponent<CanvasGroup>();
        canvas.alpha = 0;

        // Outside tutorial mode the whole object is removed, so none of its pages or steps ever
        // run.
        if (Game.mode == Mode.Tutorial)
            Invoke("StartTutorial", 1);
        else
            Destroy(gameObject);
    }
    void StartTutorial()
    {
        // Play the tutorial sound effect and show the tutorial panels.

        Audio.Play("Audio/countdown", 1f, 0.2f);
        UpdateDisplay();
    }
    /// <summary>
    /// Expects page within 0..pages.Length-1 and at least one page; an empty array throws here.
    /// </summary>
    void UpdateDisplay()
    {
        // Assign the current page text 
        displayText.text = pages[page].text;

        // Send the function name to this object for further commands
        if (pages[page].function != "")
        {
            // Runs each named step at most once, since demos like filling a line change the board.
            if (!executedFunctions.Contains(pages[page].function))
            {
                // SendMessage routes the name to Step on every component of this object; names not
                // listed in Step do nothing.
                gameObject.SendMessage("Step", pages[page].function);
            }

            executedFunctions.Add(pages[page].function);
        }
            

        // Show the panel and scale it up a little as a dynamic sign
        canvas.alpha = 1;
        // Scales from 0.8 back to 1 over half a second on every page change.
        Tween.LocalScale(transform, Vector3.one / 1.25f, Vector3.one, 0.5f, 0, Tween.EaseOutStrong);
    }
    void Step(string _id)
    {
        switch (_id)
        {
            case "displayA":
                // Demonstrate column and row indicators
                Playfield.instance.SelectorToggle(true);
                // An x or y of -1 places the marker off the grid on that axis; the other
                // coordinate counts tiles times tileSize.
                Playfield.instance.SelectorPosition(new Vector2(-1, 0));
                break;
            case "displayB":
                // Demonstrate column and row indicators
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(4 * Playfield.instance.tileSize, -1));
                break;
            case "fillA":
                // Point which column will be filled with dots
                Playfield.instance.FillLineX(0);
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(4 * Playfield.instance.tileSize, -1));
                break;
            case "fillB":
                // Point which row will be filled with dots
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(-1, -2 * Playfield.instance.tileSize));
                Playfield.instance.FillLineY(4);
                break;
            case "fillC":
                // Point which line will be filled with dots
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(-1, -3 * Playfield.instance.tileSize));
                Playfield.instance.FillLineX(2);
                break;
            case "fillD":
                // Point which line will be filled with dots
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(-1, -4 * Playfield.instance.tileSize));
                Playfield.instance.FillLineX(3);
                break;
            case "fillE":
                // Point which line will be filled with dots
                Playfield.instance.SelectorToggle(true);
                Playfield.instance.SelectorPosition(new Vector2(-1, -1 * Playfield.instance.tileSize));
                Playfield.instance.FillLineX(4);
                break;
            case "fillF":
                // Hide the selector and fill the last line with dots
                Playfield.instance.SelectorToggle(false);
                Playfield.instance.FillLineX(1);
                break;
        }
    }
    /// <summary>
    /// On the last page this leaves the scene instead of advancing, so page never exceeds the final
    /// index.
    /// </summary>
    public void Next()
    {
        // Go to next page
        // Change the scene if you have reached the tutorial end
        if (page < pages.Length - 1)
        {
            page++;
            UpdateDisplay();
        }
        else
            Loading.LoadScene("Menu");
    }
    public void Previous()
    {
        // Go to previous page; there is none before the first
        if (page > 0)
        {
            page--;
            UpdateDisplay();
        }
    }
}

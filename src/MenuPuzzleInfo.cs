/*
 * Shows the title, size and best time of the hovered puzzle in a panel that slides up from below
 * when a PanelPuzzle is entered and back down when it is left. The first instance to wake becomes
 * the static instance that the panels call.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.UI;

public class MenuPuzzleInfo : MonoBehaviour
{
    [Header("Components")]
    public Text displayTitle;
    public Text displayTime;
    public Text displaySize;
    public GameObject panelTime;

    RectTransform rectTransform;
    Vector2 startPosition;

    public static MenuPuzzleInfo instance { get; private set; }

    void Awake ()
    {
        if (instance == null)
        {
            instance = this;
        }

        rectTransform = GetComponent<RectTransform> ();
        startPosition = rectTransform.anchoredPosition;
        // Keeps the designed position as the slide-in target, then parks the panel at y -110.
        rectTransform.anchoredPosition = new Vector2 (startPosition.x, -110);
    }

    public void SetData (PanelPuzzle _panelPuzzle, int _index)
    {
        displayTitle.text = _panelPuzzle.puzzle.title;
        displaySize.text = string.Format ("{0} × {1}",
            _panelPuzzle.puzzle.size.x, _panelPuzzle.puzzle.size.y);

        // Save entries are keyed "packName/puzzleName", the same key that PanelPuzzle and
        // MenuPuzzles build.
        SaveDataPuzzle saveData = Saving.GetPuzzle (
            string.Format ("{0}/{1}", _panelPuzzle.puzzlePack.name, _panelPuzzle.puzzle.name));

        if (saveData != null)
        {
            // The stored time is whole seconds; for example, 135 becomes 02:15.
            int minutes = saveData.time / 60;
            int seconds = saveData.time % 60;

            displayTime.text = string.Format ("{0:00}:{1:00}", minutes, seconds);
            panelTime.SetActive (true);
        }
        else
        {
            // Unsolved puzzles show only their two-digit slot number in place of the title; for
            // example, index 4 shows 05.
            displayTitle.text = string.Format ("{0:D2}", _index + 1);
            panelTime.SetActive (false);
        }
    }

    public void TransitionIn ()
    {
        Tween.AnchoredPosition (rectTransform, startPosition, 0.25f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true); 
    }

    public void TransitionOut ()
    {
        // Sliding out is slower than sliding in and starts after a 0.25 s delay.
        Tween.AnchoredPosition (rectTransform, new Vector2 (startPosition.x, -110), 0.5f, 0.25f, Tween.EaseInOutStrong, Tween.LoopType.None, null, null, true); 
    }
}

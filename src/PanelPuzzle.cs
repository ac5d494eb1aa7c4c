/*
 * Represents one slot in the puzzle grid. MenuPuzzles assigns it a slot index, puzzle and pack
 * through SetData, then calls SetAvailable or SetUnavailable to draw it. Solved puzzles, found by
 * their "pack/puzzle" save key, show either a generated thumbnail or a checkmark with the number,
 * depending on the thumbnail setting. Pointer enter and exit scale the slot and drive the shared
 * MenuPuzzleInfo panel.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelPuzzle : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Components")]
    public Thumbnail thumbnail;
    public GameObject checkmark;

    [Header("Sprites")]
    public Sprite spriteDefault;
    public Sprite spriteCompleted;

    [Header("Properties")]
    int index;
    public Puzzle puzzle;
    public PuzzlePack puzzlePack;

    Button displayButton;
    Image displayImage;
    Text displayText;
    bool completed;

    void Awake ()
    {
        displayButton = transform.GetComponent<Button> ();
        displayImage = transform.GetComponent<Image> ();
        displayText = transform.GetComponentInChildren<Text> ();
    }

    public void SetAvailable ()
    {
        displayImage.sprite = spriteDefault;
        displayButton.interactable = true;

        if (Saving.GetPuzzle (string.Format ("{0}/{1}", puzzlePack.name, puzzle.name)) != null)
        {
            // Any setting other than 1 shows thumbnails; 1 shows the checkmark and number instead.
            if (Saving.data.settingThumbnails != 1)
            {
                checkmark.SetActive (false);
                thumbnail.gameObject.SetActive (true);
                thumbnail.Generate (puzzle);
                displayText.enabled = false;
            }
            else
            {
                checkmark.SetActive (true);
                thumbnail.gameObject.SetActive (false);
                displayText.enabled = true;
                displayText.text = string.Format ("{0:D2}", index + 1);
            }

            displayImage.sprite = spriteCompleted;
            completed = true;
        }
        else
        {
            checkmark.SetActive (false);
            thumbnail.gameObject.SetActive (false);
            displayText.enabled = true;
            displayText.text = string.Format ("{0:D2}", index + 1);
            completed = false;
        }

        // Pops the slot in from half size, with the duration growing by slot: index 0 takes 0.4 s
        // and index 8 takes 1.4 s.
        Tween.LocalScale (transform, Vector3.one / 2f, Vector3.one, 0.4f + (index / 8f), 0f, Tween.EaseOutStrong);
    }

    public void SetUnavailable ()
    {
        displayImage.sprite = spriteDefault;
        checkmark.SetActive (false);
        thumbnail.gameObject.SetActive (false);
        displayButton.interactable = false;
        displayText.enabled = false;
    }

    /// <summary>
    /// Call this before SetAvailable, which reads index, puzzle and puzzlePack. Omitting the puzzle
    /// leaves it null, which makes the hover handlers return early.
    /// </summary>
    public void SetData (int _index, Puzzle _puzzle = null, PuzzlePack _puzzlePack = null)
    {
        index = _index;
        puzzle = _puzzle;
        puzzlePack = _puzzlePack;
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
        // Empty or locked slots have no puzzle, so they neither grow nor show info.
        if (puzzle == null) { return; }

        Tween.LocalScale (transform, Vector3.one * 1.15f, 0.4f, 0f, Tween.EaseOutStrong);
        MenuPuzzleInfo.instance.SetData (this, index);
        MenuPuzzleInfo.instance.TransitionIn ();
        Helper.ButtonHover ();
    }

    public void OnPointerExit (PointerEventData eventData)
    {
        if (puzzle == null) { return; }

        Tween.LocalScale (transform, Vector3.one, 0.4f, 0f, Tween.EaseOutStrong);
        MenuPuzzleInfo.instance.TransitionOut ();
    }
}

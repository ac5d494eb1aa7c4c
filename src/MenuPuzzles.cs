/*
 * Runs the puzzle-pack browser. A fixed grid of 14 slots is cloned once from a template, and
 * LoadPack fills it with the current pack from Data.packs, disabling slots beyond the pack's
 * puzzle count and every slot of a locked pack. Previous and next buttons cycle through packs with
 * wraparound, and the last opened pack name is kept in the save data and reopened on return. A
 * locked pack can be bought with credits, and selecting a slot sets the game state and loads the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPuzzles : MonoBehaviour
{
    [Header("Pack")]
    public Transform packTitle;
    public Transform packLocked;
    public Transform packPrevious;
    public Transform packNext;

    [Header("Puzzles")]
    public Transform puzzleTemplate;
    public Transform puzzleContainer;

    [Header("Locked")]
    public Transform screenLocked;
    public Button buttonLocked;

    int packIndex;
    bool initialized;

    void Start ()
    {
        Initialize ();
    }

    void OnEnable ()
    {
        // OnEnable runs before Start on the first activation, so this guard leaves the first setup
        // to Start and only refreshes on later reopenings.
        if (initialized)
        {
            Initialize ();
        }
    }

    void Initialize ()
    {
        if (!initialized)
        {
            GeneratePuzzles ();
        }

        // A missing or empty saved name opens the first pack.
        if (Saving.data.lastOpenPack == null || Saving.data.lastOpenPack == "")
        {
            LoadPack ();
        }
        else
        {
            LoadPack (Saving.data.lastOpenPack);
        }

        initialized = true;
    }

    void GeneratePuzzles ()
    {
        // A pack with more than 14 puzzles shows only its first 14.
        for (int i = 0; i < 14; i++)
        {
            GameObject puzzle = Instantiate (puzzleTemplate.gameObject, puzzleContainer);
            puzzle.name = "puzzle";
        }
    }

    void LoadPack (int _index = 0)
    {
        PuzzlePack puzzlePack = Data.packs[_index];
        packTitle.GetComponentInChildren<Text> ().text = puzzlePack.title;
        packIndex = _index;

        bool isLocked = false;

        // A pack counts as locked only if it is flagged locked and its name is not in
        // unlockedPacks.
        if (puzzlePack.locked && !Saving.data.unlockedPacks.Contains (puzzlePack.name))
        {
            isLocked = true;
        }

        packLocked.gameObject.SetActive (isLocked);
        screenLocked.gameObject.SetActive (isLocked);

        // Set in memory here; it persists only when a later Saving.Save runs.
        Saving.data.lastOpenPack = puzzlePack.name;
        LoadPuzzles ();
        UpdateUnlockPuzzle ();
    }

    void LoadPack (string _id)
    {
        int i = 0;

        // Linear search by name. If no pack matches, nothing is loaded and the grid keeps its
        // previous contents.
        foreach (PuzzlePack puzzlePack in Data.packs)
        {
            if (puzzlePack.name == _id)
            {
                LoadPack (i);
                return;
            }

            i++;
        }
    }

    public void NextPack ()
    {
        Helper.ButtonClick ();

        // Wraps around: from the last pack, Next goes back to index 0.
        if (packIndex < Data.packs.Count - 1)
        {
            packIndex++;
        }
        else
        {
            packIndex = 0;
        }

        LoadPack (packIndex);
        Audio.Play ("Audio/slideLeft", 1f, 0.1f);
    }

    public void PreviousPack ()
    {
        Helper.ButtonClick ();

        if (packIndex > 0)
        {
            packIndex--;
        }
        else
        {
            // Wraps the other way: from index 0, Previous goes to the last pack.
            packIndex = Data.packs.Count - 1;
        }

        LoadPack (packIndex);
        Audio.Play ("Audio/slideLeft", 1f, 0.1f);
    }

    void LoadPuzzles ()
    {
        int i = 0;

        foreach (Transform puzzle in puzzleContainer)
        {
            PuzzlePack puzzlePack = Data.packs[packIndex];
            PanelPuzzle panelPuzzle = puzzle.GetComponent<PanelPuzzle> ();

            // With a 10-puzzle pack, slots 0 to 9 get puzzles and slots 10 to 13 are cleared and
            // disabled.
            if (i < puzzlePack.puzzles.Length)
            {
                Puzzle puzzleData = puzzlePack.puzzles[i];
                panelPuzzle.SetData (i, puzzleData, puzzlePack);
                panelPuzzle.SetAvailable ();
            }
            else
            {
                panelPuzzle.SetData (i);
                panelPuzzle.SetUnavailable ();
            }

            bool isLocked = false;

            if (puzzlePack.locked && !Saving.data.unlockedPacks.Contains (puzzlePack.name))
            {
                isLocked = true;
            }

            // Overrides the branch above so a locked pack shows no puzzles; clearing puzzle also
            // makes hovering do nothing.
            if (isLocked)
            {
                panelPuzzle.SetData (i);
                panelPuzzle.SetUnavailable ();
            }

            i++;
        }
    }

    public void SelectPuzzle (Transform _slot)
    {
        Helper.ButtonClick ();

        PanelPuzzle panelPuzzle = _slot.GetComponent<PanelPuzzle> ();
        Game.mode = Mode.Standard;
        // Builds the same "pack/puzzle" key that is used for save lookups.
        Game.puzzleID = string.Format ("{0}/{1}", panelPuzzle.puzzlePack.name, panelPuzzle.puzzle.name);
        Game.puzzle = panelPuzzle.puzzle;
        Saving.Save ();
        Loading.LoadScene ("Game");
        Jukebox.instance.Stop ();
    }

    public void UpdateUnlockPuzzle ()
    {
        PuzzlePack puzzlePack = Data.packs[packIndex];
        buttonLocked.GetComponentInChildren<Text> (true).text = puzzlePack.price.ToString ();
        // The buy button is clickable only when the credits cover the price.
        buttonLocked.interactable = puzzlePack.price <= Saving.data.credits;
    }

    public void UnlockPuzzle ()
    {
        PuzzlePack puzzlePack = Data.packs[packIndex];
        // The name is added before LoadPack so that the reload draws the pack as unlocked.
        Saving.data.unlockedPacks.Add (puzzlePack.name);
        LoadPack (packIndex);
        Saving.data.credits -= puzzlePack.price;
        FindObjectOfType<Statistics> ().UpdateStatistics ();
        Saving.Save ();
        Dialog.ShowMessage (string.Format ("Unlocked puzzle pack: {0}", puzzlePack.title), "#767684");
    }
}

/*
 * Drives the main menu scene. On wake it shows the last visited panel, or panelMain the first
 * time, and on start it asks the persistent Jukebox for menu music. Buttons either switch panels
 * inside panelContainer, open named dialogs, or set Game.mode and Game.puzzle before loading the
 * Game scene and fading the music out.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    [Header("Components")]
    public Text version;
    public Transform panelContainer;

    void Awake ()
    {
        Audio.PrepareAudio (GetComponent<AudioSource> (), "Audio");

        version.text = string.Format ("v{0}", Application.version);

        // Game.lastMenuPanel is static, so returning from a game reopens the panel that was open
        // before.
        if (Game.lastMenuPanel == null)
        {
            ActivateScreen ("panelMain");
        }
        else
        {
            ActivateScreen (Game.lastMenuPanel);
        }

        Steam.CheckAchievements ();
    }

    void Start ()
    {
        // Runs in Start rather than Awake so that a Jukebox waking in the same scene has already
        // set instance.
        Jukebox.instance.PlayMenu ();
    }

    void Update ()
    {
        Screenshot.Check ();
    }

    //! Panels

    public void ActivateScreen (string _name)
    {
        // Only a child whose name matches stays active. A name with no match hides every panel but
        // is still remembered as the last panel.
        foreach (Transform child in panelContainer)
        {
            if (child.name == _name)
            {
                child.GetComponent<Panel> ().Transition ();
            }

            child.gameObject.SetActive (child.name == _name);
        }

        Game.lastMenuPanel = _name;
    }

    //! Buttons

    public void MenuPuzzles ()
    {
        // First-time players get the question dialog instead of the puzzle list.
        if (Saving.data.played)
        {
            ActivateScreen ("panelPuzzles");
        }
        else
        {
            Dialog.Show ("question", true);
        }
    }

    public void MenuStyle ()
    {
        Dialog.Show ("style", true);
    }

    public void MenuOptions ()
    {
        Dialog.Show ("options", true);
    }

    public void MenuHelp ()
    {
        // Marks the game as played, so later MenuPuzzles calls open the list directly.
        Saving.data.played = true;
        Saving.Save ();
        Game.mode = Mode.Tutorial;
        Game.puzzle = Resources.Load<Puzzle> ("Puzzles/tutorial");
        Loading.LoadScene ("Game");
        Jukebox.instance.Stop ();
    }

    public void MenuDalmelor ()
    {
        Application.OpenURL ("https://studio.example/");
    }

    public void MenuBack ()
    {
        Helper.ButtonClick ();
        Audio.Play ("Audio/slideRight", 1f, 0.1f);
        ActivateScreen ("panelMain");
    }

    public void MenuRandomPuzzle ()
    {
        Dialog.Show ("randomPuzzle", true);
    }

    public void MenuChallenges ()
    {
        Dialog.Show ("challenges", true);
    }

    public void MenuExit ()
    {
        Application.Quit ();
    }
}

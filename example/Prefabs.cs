/*
 * Builds each dialog as a loose GameObject and lets a builder add its script and children through
 * the Build helpers. The result is stored in Resources under Dialogs/ and the dialog's name, and
 * three effect objects go under Prefabs/. Buttons are tied to their dialog's script by method
 * name. Option controls get labels in the order of the values their settings hold. Host passes
 * Register to Engine.Build before it loads the first scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The dialog and effect prefabs that the Unity editor would hold, added to Resources.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        // The question dialog's two buttons call ButtonTutorial and ButtonClose on its
        // DialogQuestion.
        Dialog("question", d =>
        {
            DialogQuestion question = d.AddComponent<DialogQuestion>();
            Label("text", d.transform, "Would you like to play the tutorial first?");
            Button("tutorial", d.transform, question, "ButtonTutorial");
            Button("close", d.transform, question, "ButtonClose");
        });

        Dialog("style", Style);
        Dialog("options", Options);

        Dialog("randomPuzzle", d =>
        {
            DialogRandomPuzzle random = d.AddComponent<DialogRandomPuzzle>();
            // Each name gives both the button's object name and its method: "Small" makes a button
            // "small" that calls ButtonSmall, and "Close" makes one that calls ButtonClose.
            foreach (string size in new[] { "Small", "Medium", "Large", "Random", "Close" })
            {
                Button(size.ToLower(), d.transform, random, "Button" + size);
            }
        });

        Dialog("challenges", d =>
        {
            DialogChallenges challenges = d.AddComponent<DialogChallenges>();
            // The options sit under a node of their own, which the script reaches through
            // optionsContainer.
            challenges.optionsContainer = Node("options", d.transform).transform;
            foreach (string name in new[] { "bomb", "mining", "mirror", "decay", "mark" })
            {
                // Each challenge is a two-state option titled by its name, with "off" at index 0
                // and "on" at index 1.
                Option(name, challenges.optionsContainer, name, "off", "on");
            }
            Button("save", d.transform, challenges, "ButtonCloseSave");
        });

        Dialog("pause", d =>
        {
            DialogPause pause = d.AddComponent<DialogPause>();
            // As above, "Continue" becomes a button "continue" that calls ButtonContinue.
            foreach (string button in new[] { "Continue", "Restart", "Options", "Menu" })
            {
                Button(button.ToLower(), d.transform, pause, "Button" + button);
            }
        });

        Dialog("puzzleFailed", d =>
        {
            DialogPuzzleFailed failed = d.AddComponent<DialogPuzzleFailed>();
            failed.displayTime = Label("time", d.transform);
            Button("restart", d.transform, failed, "Restart");
            Button("back", d.transform, failed, "Back");
        });

        Dialog("puzzleCompleted", d =>
        {
            DialogPuzzleCompleted completed = d.AddComponent<DialogPuzzleCompleted>();
            // The Thumbnail goes on the object that already holds the RawImage.
            GameObject thumbnail = Node("thumbnail", d.transform);
            thumbnail.AddComponent<RawImage>();
            completed.thumbnail = thumbnail.AddComponent<Thumbnail>();
            completed.displayTime = Label("time", d.transform);
            completed.displayTitle = Label("title", d.transform);
            completed.displayBonus = Node("bonus", d.transform);
            // The credits label is a child of the bonus node, so it shows and hides with that
            // node.
            completed.displayCredits = Label("credits", completed.displayBonus.transform);
            Button("back", d.transform, completed, "Back");
        });

        // Dialog.ShowMessage sets the text and makes close close it.
        Dialog("message", d =>
        {
            // With a null target Build.Button adds no call, so close starts with an empty onClick.
            Label("text", d.transform);
            Button("close", d.transform, null, null);
        });

        // The fireworks and burst effects are bare objects; only the damage effect carries
        // components.
        Prefab("Prefabs/fireworks", new GameObject("fireworks"));
        Prefab("Prefabs/particleEffectBurst", new GameObject("particleEffectBurst"));
        GameObject damage = new GameObject("particleEffectDamage");
        damage.AddComponent<CanvasGroup>();
        damage.AddComponent<EffectDamage>();
        Prefab("Prefabs/particleEffectDamage", damage);
    }

    /// <summary>
    /// The builder runs before the object is stored, so the stored prefab already has all of its
    /// parts.
    /// </summary>
    static void Dialog(string _name, Action<GameObject> _build)
    {
        GameObject dialog = new GameObject(_name);
        _build(dialog);
        Prefab("Dialogs/" + _name, dialog);
    }

    static void Prefab(string _path, GameObject _prefab)
    {
        // The path is the key later given to Resources.Load, such as Dialogs/style.
        Resources.Add(_path, _prefab);
    }

    static void Style(GameObject _dialog)
    {
        DialogStyle style = _dialog.AddComponent<DialogStyle>();
        style.optionsContainer = Node("options", _dialog.transform).transform;

        GameObject[] markers = new GameObject[5];
        string[] names = { "grid", "tile", "mark", "background", "pattern" };
        // One option per name; markers[i] follows the order of names, which the assignments after
        // the loop rely on.
        for (int i = 0; i < names.Length; i++)
        {
            // These options are made with no labels, so their lists start empty.
            PanelOption option = Option(names[i], style.optionsContainer, names[i]);
            // Changes are sent to the dialog object by method name: "grid" gives GridChange and
            // "background" gives BackgroundChange.
            option.callbackTarget = _dialog;
            option.callback = char.ToUpper(names[i][0]) + names[i].Substring(1) + "Change";
            // Only the first three, grid, tile and mark, show a preview.
            option.showPreview = i < 3;
            // Each option gets a hidden child named "new", handed to the script through the
            // matching new field.
            markers[i] = Node("new", option.transform);
            markers[i].SetActive(false);
        }
        style.newGrid = markers[0];
        style.newTile = markers[1];
        style.newMark = markers[2];
        style.newBackground = markers[3];
        style.newPattern = markers[4];
        style.newPuzzleTab = Node("newPuzzleTab", _dialog.transform);
        style.newBackgroundTab = Node("newBackgroundTab", _dialog.transform);

        style.gashapon = Picture("gashapon", _dialog.transform).transform;
        // The handle is a child of the gashapon picture, so it moves with it.
        style.gashaponHandle = Picture("handle", style.gashapon).transform;
        style.gashaponButton = Button("prize", _dialog.transform, style, "ButtonGashapon");
        Button("reset", _dialog.transform, style, "ButtonReset");
        Button("close", _dialog.transform, style, "ButtonClose");
    }

    // The labels follow the values that Game, Playfield, Saving and PanelPuzzle read.
    static void Options(GameObject _dialog)
    {
        DialogOptions options = _dialog.AddComponent<DialogOptions>();
        Transform list = Node("options", _dialog.transform).transform;
        options.optionsContainer = list;

        // Music and sound share these five steps; Option copies the labels into a new list, so the
        // two controls do not share one list.
        string[] volume = { "0%", "25%", "50%", "75%", "100%" };
        // Resolution is made with no labels at all.
        Option("resolution", list, "Resolution");
        Option("display", list, "Display", "fullscreen", "windowed");
        Option("thumbnails", list, "Solved puzzles", "thumbnail", "checkmark");
        Option("music", list, "Music", volume);
        Option("sound", list, "Sound", volume);
        Option("penalties", list, "Penalties", "on", "off");
        // Index 0 is "3", index 1 is "6" and index 2 is "9".
        Option("penaltiesNumber", list, "Lives", "3", "6", "9");
        Option("hint", list, "Hint", "on", "off");
        Option("displayTime", list, "Timer", "shown", "hidden");
        // This option has three values rather than two: dim is 0, by click is 1 and keep is 2.
        Option("fade", list, "Finished clues", "dim", "by click", "keep");
        Option("draw", list, "Drawing", "free", "line");
        Option("color", list, "Colours", "on", "off");
        Option("panning", list, "Panning", "normal", "inverted");

        options.blockPenalties = Node("blockPenalties", _dialog.transform);
        options.blockColor = Node("blockColor", _dialog.transform);
        // The code field is an InputField, which the host's type command fills, as in "type code
        // ABC".
        options.codeInput = Node("code", _dialog.transform).AddComponent<InputField>();
        Button("check", _dialog.transform, options, "ButtonCheck");

        options.buttonContainer = Node("buttons", _dialog.transform);
        // The four buttons are children of buttonContainer, the node the script holds.
        Transform buttons = options.buttonContainer.transform;
        Button("save", buttons, options, "ButtonCloseSave");
        Button("close", buttons, options, "ButtonClose");
        Button("website", buttons, options, "ButtonWebsite");
        Button("twitter", buttons, options, "ButtonTwitter");
    }
}

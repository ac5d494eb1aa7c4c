/*
 * Drives the game from text commands. Start sets up the application fields and registers the
 * prefabs. It hooks scene loading so that each loaded scene is built by its entry in
 * Scenes.builders, then loads Menu and runs a tenth of a second of frames. Run splits a command
 * line and acts through Find, the event system or Input; most commands then run another 0.1 s of
 * frames, while show, quit and unknown commands return without any. Frames turns seconds into a
 * count of engine frames and, when paced, sleeps so that game time keeps to the Stopwatch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: sets the application up, builds the scenes and prefabs, and turns a
/// player's commands into pointer events, keys and frames.
/// </summary>
public class Host
{
    /// <summary>
    /// Cleared by the quitting handler set in Start; the caller's reading loop stops on it.
    /// </summary>
    public bool running = true;

    readonly bool paced;
    readonly Stopwatch clock = new Stopwatch();
    /// <summary>
    /// Game time in seconds that Frames has run so far, compared with the clock to tell how far
    /// ahead of real time it is.
    /// </summary>
    double nextFrame;
    /// <summary>
    /// The object last entered by point, so that the next point can send it an exit first.
    /// </summary>
    GameObject pointed;

    /// <summary>
    /// Paced frames keep to real time, as the game's timer does; unpaced ones run at once.
    /// </summary>
    public Host(bool _paced)
    {
        paced = _paced;
    }

    public void Start(string _dataPath)
    {
        Engine.Clear();
        Application.productName = "PictureLogic";
        Application.version = "1.0.0";
        Application.persistentDataPath = _dataPath;
        // The save folder is made before anything reads or writes it; CreateDirectory does nothing
        // when the folder already exists.
        Directory.CreateDirectory(_dataPath);
        Application.openedURL += url => Console.WriteLine("open " + url);
        // Quitting only prints and clears running; the caller's loop then ends.
        Application.quitting += () => { Console.WriteLine("quit"); running = false; };

        // Prefabs go into Resources before the first scene loads, so they are already there when
        // any scene's objects run.
        Engine.Build(Prefabs.Register);
        // Subscribed before Menu loads so that Menu is built through it too. A name missing from
        // Scenes.builders would throw here, which is why the scene command checks the key first.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("scene " + scene.name);
            Engine.Build(Scenes.builders[scene.name]);
        };
        SceneManager.LoadScene("Menu");
        // The clock starts just before the first frames, and pacing measures from this point.
        clock.Start();
        Frames(0.1f);
    }

    /// <summary>
    /// One command of a player; a few frames run after it.
    /// </summary>
    public void Run(string _line)
    {
        // Runs of spaces give no empty words, so "click  play" still has exactly two words.
        string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? words[1] : null;
        GameObject target;

        switch (words[0])
        {
            case "click":
                if ((target = Find(argument)) == null) break;
                Button button = target.GetComponent<Button>();
                // A non-interactable button is only reported; the press and click are still sent
                // to it.
                if (button != null && !button.interactable) Console.WriteLine(argument + " is not interactable");
                EventSystem.Down(target);
                EventSystem.Click(target);
                break;

            case "point":
                if ((target = Find(argument)) == null) break;
                if (pointed != null) EventSystem.Exit(pointed);
                pointed = target;
                EventSystem.Enter(target);
                break;

            case "drag":
                // The first argument is the mouse button number; int.Parse throws on a missing or
                // non-numeric one, and the exception leaves Run.
                Drag(int.Parse(argument), words.Skip(2).ToList());
                break;

            case "key":
                KeyCode key;
                try { key = Input.KeyFromName(argument); }
                catch (ArgumentException) { Console.WriteLine("no key " + argument); break; }
                Input.Hold(key, true);
                // The key is held for the given seconds, and for at least one frame since Frames
                // never runs fewer; "key Space" holds it for a single frame.
                Frames(words.Length > 2 ? Number(words[2]) : 0f);
                Input.Hold(key, false);
                break;

            case "scroll":
                Input.scrollWheel = Number(argument);
                Frames(0f);
                break;

            case "type":
                if ((target = Find(argument)) == null) break;
                // The rest of the line is joined with single spaces, so "type code a   b" sets the
                // text "a b".
                target.GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                break;

            case "wait":
                Frames(Number(argument));
                break;

            case "scene":
                if (Scenes.builders.ContainsKey(argument)) SceneManager.LoadScene(argument);
                else Console.WriteLine("no scene " + argument);
                break;

            case "show":
                // With no argument every root of the active scene is listed; with one, only the
                // found object, and nothing at all if Find returns null.
                foreach (Transform t in argument == null ? Roots() : new[] { Find(argument)?.transform }.Where(t => t != null))
                {
                    Show(t, 0);
                }
                return;

            case "quit":
                Application.Quit();
                return;

            default:
                Console.WriteLine("unknown command " + words[0]);
                return;
        }
        // Shared tail: a tenth of a second of frames after each command that breaks out of the
        // switch.
        Frames(0.1f);
    }

    /// <summary>
    /// The button is held over each object in turn, a frame each, then let go; "shift" holds Shift.
    /// </summary>
    void Drag(int _button, List<string> _names)
    {
        // Only a first name of "shift" counts as the modifier; it is held through the whole stroke
        // and released last.
        bool shift = _names.FirstOrDefault() == "shift";
        Input.Hold(KeyCode.LeftShift, shift);
        foreach (string name in _names.Skip(shift ? 1 : 0))
        {
            GameObject target = Find(name);
            if (target == null) continue;
            Vector3[] corners = new Vector3[4];
            ((RectTransform)target.transform).GetWorldCorners(corners);
            // Corners 0 and 2 are opposite corners of the rect, so their mean is its centre.
            Input.mousePosition = (corners[0] + corners[2]) / 2f;
            Input.HoldMouseButton(_button, true);
            // One frame per object with the button still down, so the objects are passed over in
            // the given order.
            Frames(0f);
        }
        // The release gets a frame of its own before Shift is let go.
        Input.HoldMouseButton(_button, false);
        Frames(0f);
        Input.Hold(KeyCode.LeftShift, false);
    }

    public void Frames(float _seconds)
    {
        // If deltaTime is 0.02, 0.1 s gives 5 frames and 0 s gives 1, since Math.Max keeps at
        // least one.
        int count = Math.Max(1, (int)Math.Round(_seconds / Time.deltaTime));
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
            nextFrame += Time.deltaTime;
            // A positive value means game time has run ahead of real time; when behind, the loop
            // goes on without sleeping and so catches up.
            double ahead = nextFrame - clock.Elapsed.TotalSeconds;
            if (paced && ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    static float Number(string _text)
    {
        // Invariant culture, so "0.5" parses the same under any locale.
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }

    static IEnumerable<Transform> Roots()
    {
        return SceneManager.GetActiveScene().GetRootGameObjects().Select(g => g.transform);
    }

    static IEnumerable<Transform> Active(Transform _t)
    {
        // An inactive object ends the walk for its whole subtree, so checking activeSelf here has
        // the effect of activeInHierarchy.
        if (!_t.gameObject.activeSelf) yield break;
        yield return _t;
        foreach (Transform child in _t)
        {
            foreach (Transform t in Active(child)) yield return t;
        }
    }

    static string PathOf(Transform _t)
    {
        // A root-first path such as canvas/menu/panels.
        return _t.parent == null ? _t.name : PathOf(_t.parent) + "/" + _t.name;
    }

    /// <summary>
    /// An active object by its name or the end of its path; "NAME#N" is the N-th match.
    /// </summary>
    public GameObject Find(string _name)
    {
        // "tile#2" splits into tile and 2; with no # the first match is taken.
        string[] parts = (_name ?? "").Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // The leading slash makes a match cover whole name segments: "tile" matches holder/tile
        // but not bigtile. Matches keep the depth-first order of Active.
        List<Transform> found = Roots().SelectMany(Active).Where(t => ("/" + PathOf(t)).EndsWith("/" + parts[0])).ToList();
        // An n out of range, including 0 or a list with no matches, prints the name and returns
        // null.
        if (n >= 1 && n <= found.Count) return found[n - 1].gameObject;
        Console.WriteLine("no " + _name);
        return null;
    }

    static void Show(Transform _t, int _depth)
    {
        // Inactive objects and their subtrees are left out, as in Find.
        if (!_t.gameObject.activeSelf) return;
        StringBuilder line = new StringBuilder(new string(' ', _depth * 2) + _t.name);
        Text text = _t.GetComponent<Text>();
        if (text != null) line.Append(" \"" + text.text + "\"");
        InputField field = _t.GetComponent<InputField>();
        if (field != null) line.Append(" [" + field.text + "]");
        Graphic graphic = _t.GetComponent<Graphic>();
        // White is the default colour, so only other colours are printed.
        if (graphic != null && graphic.color != Color.white) line.Append(" " + Hex(graphic.color));
        if (graphic != null && !graphic.enabled) line.Append(" (hidden)");
        Image image = _t.GetComponent<Image>();
        if (image != null && image.sprite != null) line.Append(" <" + image.sprite.name + ">");
        Button button = _t.GetComponent<Button>();
        if (button != null && !button.interactable) line.Append(" (not interactable)");
        CanvasGroup group = _t.GetComponent<CanvasGroup>();
        // Alpha is printed with up to two decimals, such as 0.5.
        if (group != null && group.alpha < 1f) line.Append(" alpha " + group.alpha.ToString("0.##", CultureInfo.InvariantCulture));
        Console.WriteLine(line);
        foreach (Transform child in _t) Show(child, _depth + 1);
    }

    static string Hex(Color _color)
    {
        // Each of R, G, B and A is clamped to 0..1, scaled by 255, rounded and written as two hex
        // digits. For example, (1, 0.5, 0, 1) gives 127.5 for green, which Math.Round makes 128,
        // so the result is #FF8000FF.
        return "#" + string.Concat(new[] { _color.r, _color.g, _color.b, _color.a }.Select(v => ((int)Math.Round(Math.Clamp(v, 0f, 1f) * 255)).ToString("X2")));
    }
}

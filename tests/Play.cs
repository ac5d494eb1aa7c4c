using System;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game in the example host, from the Menu scene: its own save folder, a new save (set up
/// by the test before the first run writes it), and frames that run at once.
/// </summary>
public class Play : IDisposable
{
    public readonly string folder = Path.Combine(Path.GetTempPath(), "picture-logic-" + Guid.NewGuid());
    public Host host;

    public Play(Action<SaveData> _setup = null)
    {
        Saving.data = new SaveData();
        SteamUserStats.ResetAll(true);
        _setup?.Invoke(Saving.data);
        Restart();
    }

    /// <summary>
    /// A game that has been played before, on the puzzle of that slot of the first pack, running.
    /// </summary>
    public static Play Puzzle(int _slot, Action<SaveData> _setup = null)
    {
        Play play = new Play(d => { d.played = true; _setup?.Invoke(d); });
        play.Run("click puzzles", "click puzzle#" + _slot, "wait 3.2");
        return play;
    }

    /// <summary>
    /// The program started again on the same folder.
    /// </summary>
    public void Restart()
    {
        Game.lastMenuPanel = null;
        Game.puzzle = null;
        Game.mode = Mode.Standard;
        Steam.active = false;
        host = new Host(false);
        host.Start(folder);
    }

    public void Run(params string[] _commands)
    {
        foreach (string command in _commands) host.Run(command);
    }

    /// <summary>
    /// Fills every cell of the picture that is played, then lets the completion dialog open.
    /// </summary>
    public void Solve()
    {
        Run(Game.puzzle.data.Select(c => $"drag 0 tile-{c.position.x}_{c.position.y}").ToArray());
        Run("wait 0.6");
    }

    /// <summary>
    /// The name of the mark on a cell, or "" for none.
    /// </summary>
    public string Mark(string _tile)
    {
        Transform tile = Find(_tile).transform;
        return tile.childCount == 0 ? "" : tile.GetChild(0).name;
    }

    public GameObject Find(string _name) => host.Find(_name);
    public T Get<T>(string _name) => Find(_name).GetComponent<T>();
    public string Text(string _name) => Get<Text>(_name).text;
    public string Save => File.ReadAllText(Path.Combine(folder, "PictureLogic.save"));

    public void Dispose()
    {
        Engine.Clear();
        Directory.Delete(folder, true);
    }
}

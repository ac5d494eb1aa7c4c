/*
 * Checks the rules beneath the jobs, grouped by part: clue counting, the mirror, mining and decay
 * challenges, penalties, line drawing, zoom and pan, bonuses, saved times, resolution and volume
 * settings, the option control and codes. Most tests start a running puzzle with Play.Puzzle and
 * then either send host commands or call Playfield, Saving and PanelOption directly, overwriting
 * their fields to build small cases by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Random = UnityEngine.Random;

/// <summary>
/// The rules, branches and error paths that the jobs rest on, by part.
/// </summary>
public class RuleTests
{
    // PLAYFIELD

    [Fact]
    public void CluesCountRunsToTheLineEndAndAMarkWhereNoneBelongsKeepsThemOpen()
    {
        using Play play = Play.Puzzle(1);
        Playfield field = Playfield.instance;
        // A 3 × 2 board whose only picture cells are (1,0) and (2,0), both already marked.
        field.size = new Vector2Int(3, 2);
        field.chunks = new Dictionary<Vector2Int, int> { [new Vector2Int(1, 0)] = 14, [new Vector2Int(2, 0)] = 14 };
        field.chunksCompleted = new Dictionary<Vector2Int, int> { [new Vector2Int(1, 0)] = 1, [new Vector2Int(2, 0)] = 1 };
        Dictionary<int, List<Playfield.LineData>> rows = new Dictionary<int, List<Playfield.LineData>>();
        // Joins each line's runs as value plus + for completed or - for open, lines separated by
        // spaces.
        string Runs() => string.Join(" ", rows.Values.Select(l => string.Join(",", l.Select(d => d.value + (d.completed ? "+" : "-")))));

        field.CalculateNumber(rows, Playfield.Direction.Y);
        // Row 0 has a run of 2 that ends at the line end; row 1 is empty and gets a single 0, and
        // with both lines complete the puzzle is complete.
        Assert.Equal("2+ 0+", Runs());
        Assert.True(field.puzzleComplete);

        // A mark on (0,0), where no picture cell is, reopens row 0 and the puzzle.
        field.chunksCompleted[new Vector2Int(0, 0)] = 1;
        field.CalculateNumber(rows, Playfield.Direction.Y);
        Assert.Equal("2- 0+", Runs());
        Assert.False(field.puzzleComplete);
    }

    [Fact]
    public void MirrorFlipsThePictureAcrossTheAxesThatItDraws()
    {
        using Play play = Play.Puzzle(2, d => d.challengeMirror = true);
        // Searches for the first seed whose first two draws are both below 0.5; the expected
        // mapping below takes these as flipping both axes.
        int seed = 0;
        while (true)
        {
            Random.seed = seed;
            if (Random.value < 0.5f && Random.value < 0.5f) break;
            seed++;
        }
        // Reseeding replays the same draws inside Load.
        Random.seed = seed;
        Playfield.instance.Load(Game.puzzle);
        Assert.Equal(Game.puzzle.data.Count, Playfield.instance.chunks.Count);
        foreach (PuzzleChunk c in Game.puzzle.data)
        {
            // Puzzle 2 is 10 × 5, so (x, y) lands on (9 - x, 4 - y): for example (0,0) goes to
            // (9,4).
            Assert.Equal(c.color, Playfield.instance.chunks[new Vector2Int(9 - c.position.x, 4 - c.position.y)]);
        }
    }

    [Fact]
    public void MiningMarksCostALifeWhenBrokenAndDecayFadesClues()
    {
        using Play play = Play.Puzzle(1, d => { d.challengeMining = true; d.challengeDecay = true; });
        // The mark object is captured first because clicking breaks it.
        GameObject mark = play.Find("mark");
        play.Run("click mark", "wait 0.6");
        Assert.Equal("2", play.Text("lives"));
        // A destroyed Unity object compares equal to null, which is how the break is seen.
        Assert.True(mark == null);

        // After four seconds the decay challenge has faded at least one clue group.
        play.Run("wait 4");
        Assert.Contains(play.Find("container").GetComponentsInChildren<CanvasGroup>(), g => g.alpha < 1f);
    }

    // GAME

    [Fact]
    public void WithPenaltiesAWrongMarkCostsALifeAndWithoutThemMarksToggle()
    {
        // Penalty number setting 1 starts play with six lives.
        using (Play play = Play.Puzzle(1, d => d.settingPenaltiesNumber = 1))
        {
            Assert.Equal("6", play.Text("lives"));
            play.Run("drag 0 tile-0_0", "wait 0.6");
            Assert.Equal("5", play.Text("lives"));
            // A wrong fill costs a life and leaves a cross, and marking the crossed cell again
            // costs nothing more.
            Assert.Equal("cross", play.Mark("tile-0_0"));
            play.Run("drag 0 tile-0_0", "wait 0.6");
            Assert.Equal("5", play.Text("lives"));
        }
        // With penalties turned off, a wrong fill is placed as asked and a second press clears it
        // without ending play.
        using (Play play = Play.Puzzle(1, d => d.settingPenalties = 1))
        {
            play.Run("drag 0 tile-0_0");
            Assert.Equal("tile", play.Mark("tile-0_0"));
            play.Run("drag 0 tile-0_0");
            Assert.Equal("", play.Mark("tile-0_0"));
            Assert.True(Game.playing);
        }
    }

    [Fact]
    public void AWrongMarkThatRevealsTheLastCellCompletesThePuzzleAndPlayStaysStopped()
    {
        using Play play = Play.Puzzle(1);
        // Fills every cell but the first of the picture data.
        play.Run(Game.puzzle.data.Skip(1).Select(c => $"drag 0 tile-{c.position.x}_{c.position.y}").ToArray());
        // A cross on the one cell left open is a wrong mark that reveals it, which completes the
        // puzzle and leaves play stopped.
        play.Run("drag 1 tile-1_0", "wait 0.6");
        Assert.NotNull(play.Find("canvas/puzzleCompleted"));
        Assert.False(Game.playing);
    }

    [Fact]
    public void LineModeProjectsAStrokeOntoItsRowAndShiftFreesIt()
    {
        using Play play = Play.Puzzle(1, d => d.settingDrawingMode = 1);
        // In line mode the stroke stays on the row it started in: tiles 2_2 and 3_2 are projected
        // to 2_1 and 3_1, and 2_2 stays empty.
        play.Run("drag 0 tile-0_1 tile-1_1 tile-2_2 tile-3_2");
        Assert.Equal(new[] { "tile", "tile", "" }, new[] { play.Mark("tile-2_1"), play.Mark("tile-3_1"), play.Mark("tile-2_2") });
        // Holding shift frees the stroke, so it reaches another row.
        play.Run("drag 0 shift tile-0_2 tile-1_3");
        Assert.Equal("tile", play.Mark("tile-1_3"));
        // Space switches the mode, shown by the instructions sprite.
        play.Run("key Space");
        Assert.Equal("instructionsFree", play.Get<UnityEngine.UI.Image>("instructions").sprite.name);
    }

    [Fact]
    public void WheelAndKeysZoomWithinBoundsAndArrowsPanInvertedBySetting()
    {
        using Play play = Play.Puzzle(1, d => d.settingPanning = 1);
        Transform holder = Playfield.instance.holder, container = Playfield.instance.container;
        // Each zoom step is 0.1, so one wheel step and one Equals key give 1.2.
        play.Run("scroll 1", "key Equals", "wait 1");
        Assert.Equal(1.2f, holder.localScale.x, 2);
        // Eight steps down would reach 0.4, but the scale stops at 0.5.
        play.Run("scroll -1", "scroll -1", "scroll -1", "scroll -1", "scroll -1", "scroll -1", "scroll -1", "scroll -1", "wait 1");
        Assert.Equal(0.5f, holder.localScale.x, 2);
        // Alpha0 resets the scale to 1.
        play.Run("key Alpha0", "wait 1");
        Assert.Equal(1f, holder.localScale.x, 2);

        float x = container.localPosition.x;
        // With panning set to inverted, holding right for half a second moves the container 60
        // units to the left.
        play.Run("key right 0.5", "wait 1");
        Assert.Equal(x - 60f, container.localPosition.x, 1);
    }

    // COMPLETION AND SAVE

    [Fact]
    public void BonusPaysByTheLongerSideForAFirstClearAndTenForARepeatKeepingTheLowestTime()
    {
        using (Play play = Play.Puzzle(2))
        {
            play.Solve();
            // Puzzle 2's longer side is 10, so a first clear pays +100.
            Assert.Equal("+100", play.Text("bonus/credits"));
        }
        using (Play play = Play.Puzzle(1, d => d.puzzles.Add(new SaveDataPuzzle { id = "basics/heart", time = 30 })))
        {
            play.Solve();
            // A repeat pays 10 and the lower time of 0 replaces the stored 30.
            Assert.Equal("+10", play.Text("bonus/credits"));
            Assert.Equal(0, Saving.GetPuzzle("basics/heart").time);
            // Saving a slower 99 keeps 0 and adds no second entry.
            Saving.SavePuzzle("basics/heart", 99);
            Assert.Equal(0, Assert.Single(Saving.data.puzzles).time);
        }
    }

    [Fact]
    public void AResolutionIndexOutOfRangeFallsBackToTheFirstEntry()
    {
        using Play play = new Play(d => d.settingResolution = 99);
        // At start an index of 99 is reset to 0 and the first resolution applied.
        Assert.Equal(0, Saving.data.settingResolution);
        Assert.Equal(Saving.resolutions[0].width, Screen.width);
    }

    [Fact]
    public void VolumeLevelsGoToTheMixerInDecibels()
    {
        using Play play = new Play(d => { d.settingMusic = 0; d.settingSound = 2; });
        AudioMixer mixer = play.Get<Jukebox>("jukebox").audioMixer;
        mixer.GetFloat("volumeMusic", out float music);
        mixer.GetFloat("volumeSound", out float sound);
        // Level 0 is sent as 20 × ln(0.001), about -138.16, and level 2 as 20 × ln(0.5), about
        // -13.86.
        Assert.Equal(20 * Math.Log(0.001), music, 3);
        Assert.Equal(20 * Math.Log(0.5), sound, 3);
    }

    // OPTIONS

    [Fact]
    public void OptionsWrapAroundOrStopAtTheEndsAndSetFindsAnId()
    {
        using Play play = new Play();
        // Previous from fullscreen wraps to windowed, and next wraps back.
        play.Run("click options", "click display/previous");
        Assert.Equal("windowed", play.Text("display/value"));
        play.Run("click display/next");
        Assert.Equal("fullscreen", play.Text("display/value"));

        PanelOption option = play.Get<PanelOption>("display");
        // With looping off, index 0 disables previous but not next.
        option.disableLoop = true;
        option.Set(0);
        Assert.False(option.buttonPrevious.interactable);
        Assert.True(option.buttonNext.interactable);
        option.options = new List<string> { "Default", "Rounded" };
        // Set with an id matches the part after the slash: Grid/Rounded selects index 1 of the two
        // options.
        option.Set("Grid/Rounded");
        Assert.Equal(1, option.index);
        // An id with no match leaves the index as it was.
        option.Set("Grid/Missing");
        Assert.Equal(1, option.index);
        // An index past the end of two options falls back to 0.
        option.Set(5);
        Assert.Equal(0, option.index);
    }

    [Fact]
    public void CodesGiveCreditsPacksAndStylesAPasswordWorksOnceAndAnEmptyCodeDoesNothing()
    {
        using Play play = new Play();
        play.Run("click options");
        // Enters the code and returns the message text, or null if no message opened.
        string Check(string _code)
        {
            play.Run("type code " + _code, "click check");
            string message = play.Find("message") == null ? null : play.Text("message/text");
            play.Run("click message/close");
            return message;
        }

        Assert.Equal("Don't spend it all at once", Check("rosebud"));
        Assert.Equal(1000, Saving.data.credits);
        Assert.Equal("Unlocked puzzle pack: Secret", Check("starlight"));
        Assert.Contains(Data.packs, p => p.name == "secret");
        // The pack code works once; a second use shows the same text as a wrong code.
        Assert.Equal("The entered code is incorrect", Check("starlight"));
        Assert.Equal("The entered code is incorrect", Check("letmein"));
        // An empty code opens no message.
        Assert.Null(Check(""));
        Assert.Equal("All puzzle packs have been unlocked", Check("moarpuzzlespls"));
        Assert.Contains("garden", Saving.data.unlockedPacks);
        Assert.Equal("All styles have been unlocked", Check("fashionlookitup"));
        Assert.Empty(Data.customization.lockedStyles);
        // Checking a code empties the field.
        Assert.Equal("", play.Get<UnityEngine.UI.InputField>("code").text);
    }
}

/*
 * Plays the game end to end through Play, one test per player job. Each test builds a fresh save
 * through the setup callback, starts the host on its own temporary folder, and sends text commands
 * such as click, point, drag, key, type, scroll, scene and wait. It then reads results from UI
 * objects found by path, from static state such as Game.playing, Game.mode and Saving.data, and
 * from the save file read back from disk. Play.Restart starts the host again on the same folder,
 * so a test can edit the file in between and check that start reads it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Steamworks;
using Steamworks.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, played from the Menu scene through the example host.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartCreatesThenReadsTheSaveAppliesItAndOpensTheMenu()
    {
        // Set to a full-screen window first, so that finding Windowed afterwards proves start
        // applied the saved display setting of 1 rather than leaving the screen as it was.
        Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        using Play play = new Play(d =>
        {
            d.settingDisplay = 1;
            // A hundred entries with different ids count as a hundred clears, enough for the
            // COMPLETE_100 achievement checked below.
            for (int i = 0; i < 100; i++) d.puzzles.Add(new SaveDataPuzzle { id = "pack/" + i });
        });
        // Save reads the file on disk, so this proves start wrote the values set up in memory out
        // to the file.
        Assert.Contains("\"settingDisplay\":1", play.Save);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.Equal("v1.0.0", play.Text("version"));
        Assert.NotNull(play.Find("panelMain"));
        Assert.True(Steam.active && new Achievement("COMPLETE_100").State);
        // Advances game time by 2.5 seconds so the jukebox is playing and its volume has reached
        // 0.35, compared to two decimal places.
        play.Run("wait 2.5");
        AudioSource music = play.Get<AudioSource>("jukebox");
        Assert.True(music.isPlaying);
        Assert.Equal(0.35f, music.volume, 2);

        // Plain text replacement relies on the written JSON holding "credits":0 with no spaces;
        // Restart keeps Saving.data as it is, so seeing 42 afterwards means start read the edited
        // file.
        File.WriteAllText(Path.Combine(play.folder, "PictureLogic.save"), play.Save.Replace("\"credits\":0", "\"credits\":42"));
        play.Restart();
        Assert.Equal("42", play.Text("statistics/credits"));
    }

    [Fact]
    public void FirstPuzzlesClickAsksAndEitherAnswerSavesThatTheGameWasPlayed()
    {
        using Play play = new Play();
        // The first click on puzzles while played is false asks a question; closing it must still
        // go on to the browser and record played.
        play.Run("click puzzles", "click question/close");
        Assert.NotNull(play.Find("panelPuzzles"));
        Assert.Contains("\"played\":true", play.Save);

        using Play tutorial = new Play();
        tutorial.Run("click puzzles", "click question/tutorial");
        Assert.Equal(Mode.Tutorial, Game.mode);
        Assert.NotNull(tutorial.Find("tutorial"));
        Assert.Contains("\"played\":true", tutorial.Save);
    }

    [Fact]
    public void BrowserPagesPacksShowsSolvedPuzzlesHoverInfoAndUnlocksForCredits()
    {
        using Play play = new Play(d =>
        {
            d.played = true;
            // With 250 credits, buying the Garden pack at 200 leaves 50.
            d.credits = 250;
            d.puzzles.Add(new SaveDataPuzzle { id = "basics/heart", time = 65 });
            d.puzzles.Add(new SaveDataPuzzle { id = "basics/fish", time = 80 });
        });
        play.Run("click puzzles");
        Assert.Equal("Basics", play.Text("packTitle"));
        Assert.Equal(14, play.Find("puzzleContainer").transform.childCount);
        // Slot 1 holds the heart, solved in 65 seconds, so it shows its thumbnail under the
        // default setting.
        Transform solved = play.Find("puzzle#1").transform;
        Assert.True(solved.Find("thumbnail").gameObject.activeSelf);
        // Unsolved slots show their slot number padded to two digits.
        Assert.Equal("03", play.Find("puzzle#3").GetComponentInChildren<Text>().text);

        play.Run("point puzzle#1");
        // Pointing at a solved slot fills the info panel; the best time of 65 seconds reads 01:05
        // as minutes and seconds.
        Assert.Equal(new[] { "Heart", "5 × 5", "01:05" }, new[] { play.Text("info/title"), play.Text("info/size"), play.Text("info/best/time") });

        // The thumbnail setting is changed in Saving.data directly; leaving and reopening the
        // browser rebuilds the slots, so solved ones show a checkmark and their number instead.
        Saving.data.settingThumbnails = 1;
        play.Run("click back", "click puzzles");
        Assert.True(solved.Find("checkmark").gameObject.activeSelf);
        Assert.Equal("01", solved.GetComponentInChildren<Text>().text);
        Assert.Null(play.Find("unlock"));

        // Previous moves to the Garden pack, which is locked: its slots are not clickable and the
        // unlock button shows the price.
        play.Run("click previous");
        Assert.Equal("Garden", play.Text("packTitle"));
        Assert.False(play.Find("puzzle#2").transform.Find("checkmark").gameObject.activeSelf);
        Assert.NotNull(play.Find("screenLocked"));
        Assert.False(play.Get<Button>("puzzle#1").interactable);
        Assert.Equal("200", play.Text("unlock/price"));
        // Paying deducts the price, 250 - 200 = 50, and enables the slots right away.
        play.Run("click unlock");
        Assert.Equal("50", play.Text("statistics/credits"));
        Assert.True(play.Get<Button>("puzzle#1").interactable);
        Assert.Null(play.Find("unlock"));
        play.Run("click next");
        Assert.Equal("Basics", play.Text("packTitle"));

        // Restart resets Game.lastMenuPanel, Game.puzzle and Game.mode, so opening on Garden shows
        // the last viewed pack comes back from state that outlives a restart.
        play.Restart();
        play.Run("click puzzles");
        Assert.Equal("Garden", play.Text("packTitle"));
    }

    [Fact]
    public void ChoosingASlotBuildsTheBoardCountsDownAndTheMouseButtonsMarkIt()
    {
        using Play play = new Play(d => d.played = true);
        play.Run("click puzzles", "click puzzle#1");
        Assert.Equal("Heart", Game.puzzle.title);
        // The heart is 5 × 5, so 25 tiles.
        Assert.Equal(25, Playfield.instance.tiles.Count);
        Text[] clues = play.Find("container").GetComponentsInChildren<Text>();
        // Column and row clue texts in child order of the container.
        Assert.Equal("2 4 4 4 2 1 1 5 5 3 1", string.Join(" ", clues.Select(t => t.text)));
        // The board is built but play waits for the countdown.
        Assert.False(Game.playing);

        // 3.1 seconds passes the countdown, which starts play, the stopwatch and the game music.
        play.Run("wait 3.1");
        Assert.True(Game.playing && Game.stopwatch.IsRunning);
        Assert.Equal("game", play.Get<AudioSource>("jukebox").clip.name);
        // The number after drag picks the mouse button: 0 fills, 1 sets a cross, 2 sets a dot, as
        // the next check reads back.
        play.Run("drag 0 tile-1_0", "drag 1 tile-0_0", "drag 2 tile-4_4");
        Assert.Equal(new[] { "tile", "cross", "dot" }, new[] { play.Mark("tile-1_0"), play.Mark("tile-0_0"), play.Mark("tile-4_4") });
        // These marks fade the sixth clue text to alpha 0.25, while the seventh stays opaque.
        Assert.Equal(0.25f, clues[5].color.a);
        Assert.Equal(1f, clues[6].color.a);

        // Loading the second puzzle of the first pack over a live board must replace the clues;
        // the short wait lets the container rebuild before it is read again.
        Playfield.instance.Load(Data.packs[0].puzzles[1]);
        play.Run("wait 0.1");
        clues = play.Find("container").GetComponentsInChildren<Text>();
        Assert.Equal("3 1 1 3 5 5 5 5 3 1 4 1 6 10 1 6 4", string.Join(" ", clues.Select(t => t.text)));
    }

    [Fact]
    public void TheLastRightMarkOpensTheCompletedDialogAndSavesTheClear()
    {
        using Play play = Play.Puzzle(1);
        // Solve fills every picture cell with the left button, then waits for the completion
        // dialog.
        play.Solve();
        Assert.Equal("Heart", play.Text("puzzleCompleted/title"));
        Assert.Equal("00:00", play.Text("puzzleCompleted/time"));
        // A first clear pays 10 credits per cell of the longer side: 5 × 5 gives +50, matching the
        // 50 credits in the save.
        Assert.Equal("+50", play.Text("puzzleCompleted/bonus/credits"));
        Assert.NotNull(play.Get<RawImage>("puzzleCompleted/thumbnail").texture);
        Assert.NotNull(play.Find("fireworks(Clone)"));
        Assert.Contains("\"credits\":50", play.Save);
        // The clear is stored under the pack-qualified id with its time in seconds.
        Assert.Contains("{\"id\":\"basics/heart\",\"time\":0}", play.Save);
        Assert.True(new Achievement("COMPLETE_5X5").State);

        play.Run("click puzzleCompleted/back");
        Assert.NotNull(play.Find("panelPuzzles"));
    }

    [Fact]
    public void RunningOutOfLivesOpensTheFailedDialogToRestartOrGoBack()
    {
        using Play play = Play.Puzzle(1);
        // Each wrong fill on an empty cell costs one life; the 0.6-second waits let each mistake
        // resolve before the next.
        play.Run("drag 0 tile-0_0", "wait 0.6", "drag 0 tile-4_0", "wait 0.6", "drag 0 tile-0_3", "wait 0.6");
        // Three mistakes use up all three lives without failing; only the mistake made at zero
        // lives opens the failed dialog.
        Assert.Null(play.host.Find("canvas/puzzleFailed"));
        play.Run("drag 0 tile-4_3", "wait 0.6");
        Assert.Equal("00:00", play.Text("puzzleFailed/time"));
        Assert.False(Game.playing);

        // Restarting goes through the countdown again, so 3.2 seconds are waited before play
        // resumes with lives back at 3.
        play.Run("click puzzleFailed/restart", "wait 3.2");
        Assert.True(Game.playing);
        Assert.Equal("3", play.Text("lives"));
        play.Run("key Escape", "click pause/menu");
        Assert.NotNull(play.Find("panelPuzzles"));
    }

    [Fact]
    public void PauseStopsPlayAndTheTimerUntilItIsContinued()
    {
        using Play play = Play.Puzzle(1);
        // Escape opens the pause screen and stops both play and the stopwatch; a second Escape
        // resumes both.
        play.Run("key Escape");
        Assert.NotNull(play.Find("canvas/pause"));
        Assert.False(Game.playing || Game.stopwatch.IsRunning);
        play.Run("key Escape");
        Assert.True(Game.playing && Game.stopwatch.IsRunning);

        play.Run("click pause", "click canvas/pause/options");
        Assert.NotNull(play.Find("canvas/options"));
        // A valid code shows its message and adds 1000 credits, written to the save at once.
        play.Run("type code rosebud", "click check");
        Assert.Equal("Don't spend it all at once", play.Text("message/text"));
        Assert.Contains("\"credits\":1000", play.Save);
        // Restarting from pause shows the countdown again, and play stays off until it ends.
        play.Run("click message/close", "click canvas/options/buttons/close", "click canvas/pause/restart");
        Assert.False(Game.playing);
        Assert.NotNull(play.Find("countdown"));
        play.Run("wait 3.2", "click pause", "click canvas/pause/menu");
        // Leaving for the menu loads the Menu scene.
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ARandomPuzzleOfTheChosenSizeIsPlayedEvenAfterTheTutorial()
    {
        using Play play = Play.Puzzle(1);
        play.Run("key Escape", "click pause/menu", "click back");
        // Tutorial mode is forced on before the random puzzle, to check that starting a random
        // game drops it and shows no Tutorial object.
        Game.mode = Mode.Tutorial;
        play.Run("click random", "click large", "wait 3.2");
        Assert.Equal("Random", Game.puzzle.title);
        // The large size builds a 15 × 15 board.
        Assert.Equal(new Vector2Int(15, 15), Playfield.instance.size);
        Assert.True(Game.playing);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Tutorial>());
        play.Solve();
        Assert.NotNull(play.Find("puzzleCompleted"));
        // Game.puzzle held the heart before, so this checks the random clear was not saved under
        // that id.
        Assert.DoesNotContain("basics/heart", play.Save);
    }

    [Fact]
    public void TheTutorialShowsItsPagesAndStepsOnceAndEndsInTheMenu()
    {
        using Play play = new Play();
        // Help starts the tutorial; the wait lets its first page show.
        play.Run("click help", "wait 1");
        Assert.Equal("Fill the grid so that every row and column matches its numbers.", play.Text("tutorial/text"));
        // Three pages on, the tutorial has placed a cross on tile 0_0 and a fill on tile 2_0.
        play.Run("click tutorial/next", "click tutorial/next", "click tutorial/next");
        Assert.Equal(new[] { "cross", "tile" }, new[] { play.Mark("tile-0_0"), play.Mark("tile-2_0") });
        GameObject mark = play.Find("tile-2_0").transform.GetChild(0).gameObject;

        play.Run("click tutorial/previous");
        Assert.Equal("The numbers above a column are the runs in that column.", play.Text("tutorial/text"));
        play.Run("click tutorial/next");
        // Going back one page and forward again keeps the same mark object, so a step that already
        // ran is not placed a second time.
        Assert.Same(mark, play.Find("tile-2_0").transform.GetChild(0).gameObject);

        play.Run(Enumerable.Repeat("click tutorial/next", 6).ToArray());
        // By the last page every tile carries exactly one mark.
        Assert.All(Playfield.instance.tiles.Values, t => Assert.Equal(1, t.childCount));
        play.Run("click tutorial/next");
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void OptionsLoadIntoTheirControlsSaveAndApplyOrAreDropped()
    {
        using Play play = new Play(d => d.settingMusic = 2);
        play.Run("click options");
        // Music level 2 shows as 50%.
        Assert.Equal("50%", play.Text("music/value"));
        // Music drops to level 1, display moves to windowed and resolution to the first entry;
        // save writes and applies them all.
        play.Run("click music/previous", "click display/next", "click resolution/next", "click save");
        Assert.Contains("\"settingMusic\":1", play.Save);
        Assert.Equal(FullScreenMode.Windowed, Screen.fullScreenMode);
        Assert.Equal(Screen.resolutions[0].width, Screen.width);
        play.Get<Jukebox>("jukebox").audioMixer.GetFloat("volumeMusic", out float volume);
        // Level 1 is sent to the mixer as 20 times the natural log of 0.25, about -27.73.
        Assert.Equal(20 * Math.Log(0.25), volume, 3);

        // Closing without save drops the change, so the save still holds level 1.
        play.Run("click options", "click music/next", "click buttons/close");
        Assert.Contains("\"settingMusic\":1", play.Save);
    }

    [Fact]
    public void ThePrizeMachineUnlocksAStyleAndChosenStylesApplyAndSave()
    {
        using Play play = new Play(d =>
        {
            d.credits = 150;
            // Two styles are already unlocked before the prize machine runs.
            d.unlockedStyles.AddRange(new[] { "Background/Night", "Pattern/Dots" });
        });
        play.Run("click style");
        Assert.Equal("Default", play.Get<Image>("grid/preview").sprite.name);
        // One prize takes 100 of the 150 credits and unlocks a style.
        play.Run("click prize", "wait 1");
        Assert.Equal("50", play.Text("statistics/credits"));
        // The new style is the last one added to the unlocked list.
        string style = Saving.data.unlockedStyles.Last();
        Assert.Contains(style, play.Save);
        // The category before the slash, lowercased, names the group with the badge: for example
        // Pattern/Dots gives pattern/new.
        Assert.NotNull(play.Find(style.Split('/')[0].ToLower() + "/new"));
        Assert.False(play.Get<Button>("prize").interactable);
        // Reset clears every new badge from the style screen.
        play.Run("click reset");
        Assert.DoesNotContain(play.Find("canvas/style").GetComponentsInChildren<Transform>(), t => t.name == "new");

        // Moving each control on applies Night and Dots at once to the background; closing the
        // screen writes them to the save.
        play.Run("click background/next", "click pattern/next");
        Assert.Equal("Night", play.Get<Image>("canvas/background/backdrop").sprite.name);
        Assert.Equal("Dots", play.Get<Image>("canvas/background/pattern").sprite.name);
        play.Run("click canvas/style/close");
        Assert.Contains("\"customizationBackground\":\"Background/Night\"", play.Save);
    }

    [Fact]
    public void ChallengesAreSavedAndChangePlay()
    {
        using Play play = new Play(d => d.played = true);
        // Each challenge is switched on with next and written by save.
        play.Run("click challenges", "click bomb/next", "click mark/next", "click save");
        Assert.Contains("\"challengeBomb\":true", play.Save);
        Assert.Contains("\"challengeMark\":true", play.Save);

        play.Run("click puzzles", "click puzzle#1", "wait 3.2");
        // The bomb challenge starts play with zero lives.
        Assert.Equal("0", play.Text("lives"));
        // With the mark challenge, the right and middle buttons place nothing.
        play.Run("drag 1 tile-0_0", "drag 2 tile-0_0");
        Assert.Equal("", play.Mark("tile-0_0"));
        // At zero lives a single wrong fill fails the puzzle.
        play.Run("drag 0 tile-0_0", "wait 0.6");
        Assert.NotNull(play.Find("canvas/puzzleFailed"));
    }

    [Fact]
    public void StatisticsShowCreditsDistinctClearsAndTheShareOfStyles()
    {
        using Play play = new Play(d =>
        {
            d.credits = 120;
            d.puzzles.Add(new SaveDataPuzzle { id = "basics/heart" });
            d.puzzles.Add(new SaveDataPuzzle { id = "basics/heart" });
            d.unlockedStyles.AddRange(new[] { "Grid/Rounded", "Grid/Rounded", "Tile/Soft" });
        });
        // The same id listed twice counts as one clear, so completed reads 1.
        Assert.Equal(new[] { "120", "1", "40%" }, new[] { "credits", "completed", "styles" }.Select(n => play.Text("statistics/" + n)));
    }

    [Fact]
    public void TheHintPicksACellThenFillsItsRowAndColumnBeforePlay()
    {
        using Play play = Play.Puzzle(1, d => d.settingHint = 0);
        Assert.False(Game.playing);
        Assert.NotNull(play.Find("selector"));
        play.Run("wait 4");
        Assert.True(Game.playing);
        // The hint marks one cell's row and column: on a 5 × 5 board that is 5 + 5 - 1 = 9 cells,
        // as the shared cell counts once.
        Assert.Equal(9, Playfield.instance.tiles.Values.Count(t => t.childCount > 0));
    }

    [Fact]
    public void SaveStateKeepsThePuzzlesMarksAndPlaceStatePutsThemBack()
    {
        using Play play = Play.Puzzle(1);
        play.Run("drag 0 tile-1_0", "drag 1 tile-0_0", "drag 2 tile-4_4");
        // Saved only reports true once the state has been written for this puzzle.
        Assert.False(SaveState.Saved(Game.puzzle));
        SaveState.Save(Game.puzzle);
        // The state file is named from the puzzle: the heart gives heart.puzzle.
        Assert.True(File.Exists(Path.Combine(play.folder, "heart.puzzle")));

        play.Run("key Escape", "click pause/restart", "wait 3.2");
        // Restart from pause clears the board, so the marks must come from the file.
        Assert.Equal("", play.Mark("tile-1_0"));
        Game game = UnityEngine.Object.FindObjectOfType<Game>();
        List<PuzzleStateChunk> chunks = SaveState.Load(Game.puzzle).chunks;
        // Chunks keep the order the marks were made, with tile codes 2 for a fill, 1 for a cross
        // and 3 for a dot.
        Assert.Equal(new[] { 2, 1, 3 }, chunks.Select(c => c.tile));
        // PlaceState puts each saved mark back on its tile.
        foreach (PuzzleStateChunk c in chunks) game.PlaceState(Playfield.instance.tiles[c.position], c.position, c.tile);
        Assert.Equal(new[] { "tile", "cross", "dot" }, new[] { play.Mark("tile-1_0"), play.Mark("tile-0_0"), play.Mark("tile-4_4") });
    }

    [Fact]
    public void SteamRecordsAchievementsAndKeepsCloudFiles()
    {
        using Play play = new Play();
        // Restart sets Steam.active to false, so start must be what turns it back on.
        Assert.True(Steam.active && SteamClient.IsValid);
        Steam.Achievement("STYLES_COLLECT");
        Assert.True(new Achievement("STYLES_COLLECT").State);

        // The folder name is unique per Play, so no earlier run has stored a cloud file under it
        // and loading it gives null.
        string file = Path.GetFileName(play.folder);
        Assert.Null(Steam.CloudLoad(file));
        Steam.CloudSave(file, new byte[] { 1, 2 });
        Assert.True(Steam.CloudExists(file));
        Assert.Equal(new byte[] { 1, 2 }, Steam.CloudLoad(file));
    }

    [Fact]
    public void F12WritesAScreenshot()
    {
        using Play play = new Play();
        // The screenshot goes to the current directory, so it is pointed at the temporary folder
        // and restored in finally, keeping later tests unaffected even if the key fails.
        string directory = Environment.CurrentDirectory;
        Environment.CurrentDirectory = play.folder;
        try { play.Run("key F12"); }
        finally { Environment.CurrentDirectory = directory; }
        string shot = Assert.Single(Directory.GetFiles(play.folder, "screenshot*.png"));
        Assert.Matches(@"screenshot\d+\.png$", shot);
        // In a PNG file the width is a big-endian 32-bit value at bytes 16 to 19; the low two
        // bytes suffice for any width below 65536.
        Assert.Equal(Screen.width, (File.ReadAllBytes(shot)[18] << 8) | File.ReadAllBytes(shot)[19]);
    }

    [Fact]
    public void HelpPagesChangeTextAndTheirPicturesTakeTurns()
    {
        using Play play = new Play();
        play.Run("click pages");
        Assert.StartsWith("Fill the cells", play.Text("panelPages/text"));
        Image picture = play.Get<Image>("panelPages/picture");
        string shown = picture.sprite.name;
        // After 0.75 seconds the picture switches to another sprite and is sized to that sprite's
        // texture width.
        play.Run("wait 0.75");
        Assert.NotEqual(shown, picture.sprite.name);
        Assert.Equal(picture.sprite.texture.width, picture.rectTransform.sizeDelta.x);

        // Next shows page 2 with its own text.
        play.Run("click page/next");
        Assert.Equal("Page 2", play.Text("page/value"));
        Assert.StartsWith("Left button", play.Text("panelPages/text"));
    }

    [Fact]
    public void ChoosingASwatchSetsThePaletteColour()
    {
        using Play play = new Play();
        // Palette.color is static, so it is reset first to keep the result from depending on
        // earlier tests.
        Palette.color = 0;
        // The scene command loads the Editor, which builds one swatch per entry of Colors.colors.
        play.Run("scene Editor", "click palette/3");
        Assert.Equal(3, Palette.color);
        Assert.Equal(Colors.colors.Count, play.Find("palette").transform.childCount);
        Assert.Equal(Colors.GetColor(3), play.Get<Image>("palette/3").color);
    }

    [Fact]
    public void AThumbnailDrawsThePictureInItsColoursAndKeepsItsAspect()
    {
        using Play play = new Play(d =>
        {
            d.played = true;
            d.puzzles.Add(new SaveDataPuzzle { id = "basics/fish" });
        });
        play.Run("click puzzles");
        Transform thumbnail = play.Find("puzzle#2").transform.Find("thumbnail");
        Texture2D texture = (Texture2D)thumbnail.GetComponent<RawImage>().texture;
        // The fish is 10 × 5, one pixel per cell, so the texture is 10 × 5 and the thumbnail is
        // scaled to 1 by 0.5 to keep that aspect.
        Assert.Equal((10, 5), (texture.width, texture.height));
        Assert.Equal(new Vector3(1f, 0.5f, 1f), thumbnail.localScale);
        Assert.Equal(Colors.GetColor(4), texture.GetPixel(4, 4));
        // An empty cell stays as the default Color, which is fully transparent black.
        Assert.Equal(new UnityEngine.Color(), texture.GetPixel(0, 4));
    }

    [Fact]
    public void LinksOpenTheirAddressesAndExitQuits()
    {
        using Play play = new Play();
        List<string> opened = new List<string>();
        // Every URL the links try to open is collected instead.
        Application.openedURL += opened.Add;
        play.Run("click studio", "click options", "click website", "click twitter", "click buttons/close", "click exit");
        Assert.Equal(new[] { "https://studio.example/", "https://puzzle-game.example", "https://twitter.com/example_studio" }, opened);
        // Exit stops the host and shuts down the Steam client.
        Assert.False(play.host.running);
        Assert.False(SteamClient.IsValid);
    }

    [Fact]
    public void ButtonsPanelsDamageAndLivesGiveFeedback()
    {
        using Play play = new Play(d => d.played = true);
        // Right after start the main panel is still fading in.
        Assert.True(play.Get<CanvasGroup>("panelMain").alpha < 1f);
        // Pointing at a button grows it.
        play.Run("point puzzles");
        Assert.True(play.Find("puzzles").transform.localScale.x > 1f);

        play.Run("click puzzles", "click puzzle#1", "wait 3.2", "drag 0 tile-0_0");
        // A mistake adds a Flash to the lives text and spawns the damage effect, which fades over
        // the next half second.
        Assert.NotNull(play.Find("lives").GetComponent<Flash>());
        CanvasGroup damage = play.Get<CanvasGroup>("particleEffectDamage(Clone)");
        play.Run("wait 0.5");
        Assert.True(damage.alpha < 1f);
        Assert.False(damage.GetComponent<EffectDamage>().transform.localScale.x > 1f);
        play.Run("wait 1");
        // After 1.5 seconds the Flash is gone and the lives text is left enabled.
        Assert.Null(play.Find("lives").GetComponent<Flash>());
        Assert.True(play.Get<Text>("lives").enabled);
    }
}

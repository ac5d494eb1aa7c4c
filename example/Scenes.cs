/*
 * Builds each scene's objects when that scene loads: builders maps a scene name to a method, which
 * Host calls from the scene-loaded event. Menu makes the canvas, the backdrop, a root jukebox,
 * statistics, and the menu with its main, puzzle-browser and help-page panels. Game makes the
 * playfield with its templates, the game's displays, a countdown and the tutorial. Editor makes a
 * palette and the editor. Each builder creates objects through Build and then fills the scripts'
 * public fields with the components they read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Menu, Game and Editor scenes that the Unity editor would hold: the objects, components,
/// field links and button calls that the scripts read.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Keys must match the names given to SceneManager.LoadScene; Host's scene command checks them
    /// before loading.
    /// </summary>
    public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
    {
        { "Menu", Menu },
        { "Game", Game },
        { "Editor", Editor },
    };

    /// <summary>
    /// Shared by Menu and Game: a Background script with a backdrop picture and a pattern picture
    /// under it.
    /// </summary>
    static void Backdrop(Transform _canvas)
    {
        Background background = Node("background", _canvas).AddComponent<Background>();
        background.background = Picture("backdrop", background.transform);
        background.pattern = Picture("pattern", background.transform);
    }

    static void Menu()
    {
        // Steam checks achievements in Menu.Awake, so it wakes first; it is kept, so it is built once.
        if (UnityEngine.Object.FindObjectOfType<Steam>() == null) Node("steam", null).AddComponent<Steam>();

        // A fresh canvas carries the scaler, the raycaster, the event system and the Dialog
        // script.
        Transform canvas = Canvas();
        Backdrop(canvas);

        // The jukebox has no parent, so it is a root object rather than part of the canvas.
        GameObject music = Node("jukebox", null);
        music.AddComponent<AudioSource>();
        Jukebox jukebox = music.AddComponent<Jukebox>();
        // 8000 × 120 samples at 8000 Hz on one channel make a clip 120 seconds long.
        jukebox.musicMenu = new[] { AudioClip.Create("menu", 8000 * 120, 1, 8000, false) };
        jukebox.musicGame = new[] { AudioClip.Create("game", 8000 * 120, 1, 8000, false) };
        jukebox.audioMixer = new AudioMixer();

        // Three statistics labels sit under the statistics node.
        Statistics statistics = Node("statistics", canvas).AddComponent<Statistics>();
        statistics.displayCredits = Label("credits", statistics.transform);
        statistics.displayCompleted = Label("completed", statistics.transform);
        statistics.displayStyles = Label("styles", statistics.transform);

        GameObject node = Node("menu", canvas);
        node.AddComponent<AudioSource>();
        Menu menu = node.AddComponent<Menu>();
        menu.version = Label("version", node.transform);
        // Every panel built below is a child of panelContainer.
        menu.panelContainer = Node("panels", node.transform).transform;

        Transform main = Panel("panelMain", menu.panelContainer);
        // Each row pairs a button name with the Menu method it calls; GetLength(0) counts the 8
        // rows.
        string[,] buttons =
        {
            { "puzzles", "MenuPuzzles" }, { "random", "MenuRandomPuzzle" }, { "challenges", "MenuChallenges" },
            { "style", "MenuStyle" }, { "options", "MenuOptions" }, { "help", "MenuHelp" },
            { "studio", "MenuDalmelor" }, { "exit", "MenuExit" },
        };
        for (int i = 0; i < buttons.GetLength(0); i++) Button(buttons[i, 0], main, menu, buttons[i, 1]);
        // The pages button passes "panelPages" to ActivateScreen, which is the name of the panel
        // built by Pages.
        Button("pages", main, menu, "ActivateScreen", "panelPages");

        Browser(menu);
        Pages(menu);
    }

    static void Browser(Menu _menu)
    {
        Transform panel = Panel("panelPuzzles", _menu.panelContainer);
        MenuPuzzles puzzles = panel.gameObject.AddComponent<MenuPuzzles>();
        puzzles.packTitle = Label("packTitle", panel).transform;
        puzzles.packLocked = Picture("packLocked", panel).transform;
        puzzles.packPrevious = Button("previous", panel, puzzles, "PreviousPack").transform;
        puzzles.packNext = Button("next", panel, puzzles, "NextPack").transform;
        // The container starts empty; slots are copies of the template below.
        puzzles.puzzleContainer = Node("puzzleContainer", panel).transform;

        // The slot template stays outside the container; its copies are the slots.
        GameObject slot = Node("puzzleTemplate", panel);
        slot.AddComponent<Image>().sprite = Sprite("slot");
        Button select = slot.AddComponent<Button>();
        // The template's button starts non-interactable, and its call passes the template's own
        // transform to SelectPuzzle.
        select.interactable = false;
        select.onClick.AddCall(puzzles, "SelectPuzzle", slot.transform);
        PanelPuzzle panelPuzzle = slot.AddComponent<PanelPuzzle>();
        Label("number", slot.transform);
        GameObject thumbnail = Node("thumbnail", slot.transform);
        thumbnail.AddComponent<RawImage>();
        panelPuzzle.thumbnail = thumbnail.AddComponent<Thumbnail>();
        // The thumbnail and checkmark start hidden; spriteDefault and spriteCompleted are the
        // slot's two looks.
        thumbnail.SetActive(false);
        panelPuzzle.checkmark = Picture("checkmark", slot.transform, "checkmark").gameObject;
        panelPuzzle.checkmark.SetActive(false);
        panelPuzzle.spriteDefault = Sprite("slot");
        panelPuzzle.spriteCompleted = Sprite("slotCompleted");
        puzzles.puzzleTemplate = slot.transform;

        puzzles.screenLocked = Node("screenLocked", panel).transform;
        // The unlock button sits inside the locked screen and carries its price label as a child.
        puzzles.buttonLocked = Button("unlock", puzzles.screenLocked, puzzles, "UnlockPuzzle");
        Label("price", puzzles.buttonLocked.transform);
        Button("back", panel, _menu, "MenuBack");

        // The info block is the one node here given a place, 40 units below its panel's centre.
        GameObject node = Node("info", panel, 0f, -40f);
        MenuPuzzleInfo info = node.AddComponent<MenuPuzzleInfo>();
        info.displayTitle = Label("title", node.transform);
        info.displaySize = Label("size", node.transform);
        info.panelTime = Node("best", node.transform);
        info.displayTime = Label("time", info.panelTime.transform);
    }

    static void Pages(Menu _menu)
    {
        Transform panel = Panel("panelPages", _menu.panelContainer);
        PanelPages pages = panel.gameObject.AddComponent<PanelPages>();
        // Three help pages, each with a text and two pictures.
        pages.pages = new[]
        {
            new Page { text = "Fill the cells so that each row and column shows its runs of numbers.", images = new[] { Sprite("page1"), Sprite("page2") } },
            new Page { text = "Left button fills, right button crosses out, middle button leaves a dot.", images = new[] { Sprite("page2"), Sprite("page3") } },
            new Page { text = "Hold Shift or press Space to keep a stroke on its row or column.", images = new[] { Sprite("page3"), Sprite("page1") } },
        };
        pages.displayText = Label("text", panel);
        pages.displayImage = Picture("picture", panel);
        // The page option has no labels; its index starts at 0, and changes go to ChangePage on
        // the panel object.
        pages.displayPages = Option("page", panel, "Page");
        pages.displayPages.index = 0;
        pages.displayPages.callbackTarget = panel.gameObject;
        pages.displayPages.callback = "ChangePage";
        Button("back", panel, _menu, "MenuBack");
    }

    static void Game()
    {
        Transform canvas = Canvas();
        Backdrop(canvas);

        Playfield playfield = Node("playfield", canvas).AddComponent<Playfield>();
        // 32 matches the tile template's 32 × 32 size and the 32 × 32 clue-number box in Side.
        playfield.tileSize = 32;
        playfield.scaler = canvas.GetComponent<CanvasScaler>();
        playfield.holder = Node("holder", playfield.transform).transform;
        playfield.container = Node("container", playfield.holder).transform;
        Node("corner", playfield.container);
        // The shadows, the selectors and the divider take no raycasts, so the pointer passes
        // through them.
        playfield.shadowX = Picture("shadowX", playfield.container, null, false).rectTransform;
        playfield.shadowY = Picture("shadowY", playfield.container, null, false).rectTransform;
        playfield.selectorX = Picture("selectorX", playfield.holder, null, false).rectTransform;
        playfield.selectorY = Picture("selectorY", playfield.holder, null, false).rectTransform;
        playfield.selector = Picture("selector", playfield.holder, null, false).rectTransform;

        // Templates stay outside the container, which a new grid clears.
        playfield.tile = Picture("tile", playfield.holder).rectTransform;
        // The tile template is 32 × 32 and hidden.
        playfield.tile.sizeDelta = new Vector2(32f, 32f);
        playfield.tile.gameObject.SetActive(false);
        playfield.divider = Picture("divider", playfield.holder, null, false).rectTransform;
        // The row strip's number sits 32 units to the left at (-32, 0); the column strip's number
        // sits 32 units above at (0, 32).
        playfield.sideX = Side("sideX", playfield, new Vector2(-32f, 0f));
        playfield.sideY = Side("sideY", playfield, new Vector2(0f, 32f));

        GameObject node = Node("game", canvas);
        node.AddComponent<AudioSource>();
        Game game = node.AddComponent<Game>();
        // The game is given the same raycaster the canvas uses.
        game.raycaster = canvas.GetComponent<GraphicRaycaster>();
        // The editor puzzle is loaded from Resources at Puzzles/tutorial.
        game.editorPuzzle = Resources.Load<Puzzle>("Puzzles/tutorial");
        game.displayTime = Label("time", Node("timer", node.transform).transform);
        game.displayLives = Label("lives", Node("health", node.transform).transform);
        game.displayInstructions = Picture("instructions", node.transform);
        game.instructionsFree = Sprite("instructionsFree");
        game.instructionsLine = Sprite("instructionsLine");

        // The marks are found by the tile's name, so they take no pointer.
        Transform marks = Node("marks", node.transform).transform;
        // These sit under the game's own marks node, not inside the playfield.
        game.tileTile = Picture("tile", marks, null, false).transform;
        game.tileCross = Picture("cross", marks, null, false).transform;
        game.tileDot = Picture("dot", marks, null, false).transform;
        // Pause calls ButtonPause and lineMode calls ToggleLineMode on the Game script.
        Button("pause", node.transform, game, "ButtonPause");
        Button("lineMode", node.transform, game, "ToggleLineMode");

        Countdown countdown = Node("countdown", canvas).AddComponent<Countdown>();
        countdown.displayCount = Label("count", countdown.transform);

        Tutorial(canvas);
    }

    /// <summary>
    /// A strip of clues; its number sits beside the grid, with a mining mark on it.
    /// </summary>
    static RectTransform Side(string _name, Playfield _playfield, Vector2 _numberPlace)
    {
        Image side = Picture(_name, _playfield.holder);
        // The number is a 32 × 32 child placed at the given offset from the strip.
        GameObject number = Node("number", side.transform, _numberPlace.x, _numberPlace.y, 32f, 32f);
        number.AddComponent<Text>();
        number.AddComponent<CanvasGroup>();
        // Built with no target and then given a call to Break, whose argument is the mark button's
        // own transform.
        Button mark = Button("mark", number.transform, null, null);
        mark.onClick.AddCall(_playfield, "Break", mark.transform);
        // The strip is a template and starts hidden.
        side.gameObject.SetActive(false);
        return side.rectTransform;
    }

    static void Tutorial(Transform _canvas)
    {
        GameObject node = Node("tutorial", _canvas);
        node.AddComponent<CanvasGroup>();
        Tutorial tutorial = node.AddComponent<Tutorial>();
        // Each row holds a function name and a page text; the first and last pages have an empty
        // function name.
        string[,] pages =
        {
            { "", "Fill the grid so that every row and column matches its numbers." },
            { "displayA", "The numbers beside a row are the runs of filled cells in that row." },
            { "displayB", "The numbers above a column are the runs in that column." },
            { "fillA", "The top row's clue is 1: one cell is filled and the rest are crossed out." },
            { "fillB", "The right column's clue is 1 too: only its middle cell is filled." },
            { "fillC", "A run of 5 in a row of 5 fills the whole row." },
            { "fillD", "Cells that can't be filled are crossed out." },
            { "fillE", "Every row is worked out the same way." },
            { "fillF", "The last row completes the picture." },
            { "", "Left button fills, right button crosses out, middle button leaves a dot." },
        };
        // The array takes its length from the table's rows, 10 here, so adding a row adds a page.
        tutorial.pages = new Tutorial.Page[pages.GetLength(0)];
        for (int i = 0; i < tutorial.pages.Length; i++)
        {
            tutorial.pages[i] = new Tutorial.Page { function = pages[i, 0], text = pages[i, 1] };
        }
        tutorial.displayText = Label("text", node.transform);
        Button("previous", node.transform, tutorial, "Previous");
        Button("next", node.transform, tutorial, "Next");
    }

    static void Editor()
    {
        // The editor scene has a canvas but no backdrop.
        Transform canvas = Canvas();
        Palette palette = Node("palette", canvas).AddComponent<Palette>();
        // The swatch is the palette's template; its click calls Select with the swatch's own
        // transform.
        Button swatch = Button("swatch", palette.transform, null, null);
        swatch.onClick.AddCall(palette, "Select", swatch.transform);
        palette.template = swatch.transform;
        // No fields of the GameEditor are filled here.
        Node("editor", canvas).AddComponent<GameEditor>();
    }
}

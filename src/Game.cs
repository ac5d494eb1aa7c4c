/*
 * Runs one puzzle session. On Start it loads the static puzzle into Playfield, or the inspector's
 * editorPuzzle if none is set, then resets lives and the stopwatch from saved settings and chooses
 * free or line drawing. While playing is true, Update raycasts the UI under the cursor and turns
 * each held mouse button over a tile into a CheckTile call; it also handles zoom, pan, pause and
 * the mode toggle. CheckTile either judges a mark against Playfield.chunks, where a wrong mark
 * costs a life through Damage, or toggles marks freely. It records the cell for the current drag
 * and ends play when Playfield reports completion. StartGame begins play and the stopwatch, either
 * at once or after the TipRandom, TipEnd and TipFill hint sweep.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.UI;
using Pixelplacement;
using Random = UnityEngine.Random;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Set before the scene loads; if it is still null at Start, editorPuzzle is stored here so
    /// later readers see the test puzzle.
    /// </summary>
    public static Puzzle puzzle;
    public static Mode mode;
    public static string lastMenuPanel;
    public static string puzzleID;
    /// <summary>
    /// Gates all input in Update; cleared during the short pause after a wrong mark and on
    /// completion or failure.
    /// </summary>
    public static bool playing;
    public static bool editor;
    public static bool recording;
    /// <summary>
    /// Recreated in Reset, started by StartGame or TipFill, stopped on completion or failure, and
    /// read by UpdateDisplay, GetTime and GetSeconds.
    /// </summary>
    public static Stopwatch stopwatch;

    /// <summary>
    /// The initial 5 stands only when settingPenaltiesNumber is outside 0 to 2; Reset sets 3, 6 or
    /// 9 otherwise, and 0 under the bomb challenge.
    /// </summary>
    private int lives = 5;
    /// <summary>
    /// Target zoom that Zoom eases the holder toward, kept within 0.5 to 2.
    /// </summary>
    private float scale = 1f;
    /// <summary>
    /// Offset added once per frame for each held direction key.
    /// </summary>
    private float panSpeed = 4f;
    /// <summary>
    /// True means every mark is judged against the solution; false (settingPenalties 1) means marks
    /// toggle freely without judgement.
    /// </summary>
    private bool penalties = true;

    [Header("Editor")]
    public Puzzle editorPuzzle;

    [Header("Components")]
    public GraphicRaycaster raycaster;

    [Header("Display")]
    public Text displayTime;
    public Text displayLives;
    public Image displayInstructions;
    public Sprite instructionsFree;
    public Sprite instructionsLine;

    [Header("Tiles")]
    public Transform tileTile;
    public Transform tileCross;
    public Transform tileDot;

    // Input
    private Dictionary<Vector2Int, int> touchedTiles = new Dictionary<Vector2Int, int>();
    /// <summary>
    /// Recomputed each frame a button is held: true in line mode, then inverted while Shift is
    /// down.
    /// </summary>
    private bool limitDirection;
    /// <summary>
    /// Cell where the current press began; the hint sweep also reuses it as the random cell whose
    /// row and column TipFill fills.
    /// </summary>
    private Vector2Int startPosition;
    /// <summary>
    /// Axis locked for the current drag: (1,0) horizontal, (0,1) vertical, (0,0) not chosen yet;
    /// reset when a button is released.
    /// </summary>
    private Vector2Int direction;
    /// <summary>
    /// Accumulated pan offset added to containerPosition, clamped to ±500 on each axis.
    /// </summary>
    private Vector3 playfieldPosition;
    /// <summary>
    /// Local position of the snapped tile when a line drag leaves its axis, so the selector shows
    /// the cell actually marked.
    /// </summary>
    private Vector3 overridePosition;
    /// <summary>
    /// "draw" or "remove", decided only by the first cell of a drag in SetTileDrawing, so a whole
    /// stroke either adds or erases marks.
    /// </summary>
    private string drawingAction;
    /// <summary>
    /// "tile" or "cross" from the button, so an erasing stroke removes only marks of its own kind.
    /// </summary>
    private string drawingType;
    /// <summary>
    /// True for line mode.
    /// </summary>
    private bool drawingLine;

    void Start()
    {
        Audio.PrepareAudio(GetComponent<AudioSource>(), "Audio");

        // Load active puzzle.
        if (puzzle != null)
        {
            Playfield.instance.Load(puzzle);
        }
        // Or an editor puzzle, for testing.
        else
        {
            // Stores the test puzzle in the static field so code reading Game.puzzle sees what was
            // loaded.
            puzzle = editorPuzzle;
            Playfield.instance.Load(editorPuzzle);
        }

        // Reset must run before anything reads stopwatch, since it creates it and UpdateDisplay
        // reads Elapsed.
        Reset();
        PrepareGame();

        if (mode == Mode.Tutorial)
        {
            // Tutorial hides the counters, cancels the scene's Countdown and leaves playing false.
            TutorialPreparation();
        }

        // Settings
        if (Saving.data.settingPenalties == 1)
        {
            // With penalties off, CheckTile uses the toggling paths.
            penalties = false;
        }

        if (Saving.data.settingDrawingMode == 1)
        {
            drawingLine = true;
        }
        // Called even when false so the instruction sprite matches the starting mode.
        SetLineMode(drawingLine);
    }

    void Update()
    {
        // Runs before the playing check, so it also works while paused or on a dialog.
        Screenshot.Check();

        // An early return here also skips zoom, pan and the Escape and Space keys.
        if (playing == false)
        {
            return;
        }


        // Raycast on each tile by the cursor

        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;

        List<RaycastResult> results = new List<RaycastResult>();
        raycaster.Raycast(pointerData, results);

        // Hidden first each frame and shown again below only if a tile is under the cursor.
        Playfield.instance.SelectorToggle(false);
        foreach (RaycastResult result in results)
        {
            // Toggle number.
            if (Saving.data.settingFadeNumbers == 1 && result.gameObject.name.Contains("number"))
            {
                // Numbers toggle only on the press frame and only when settingFadeNumbers is 1.
                if (Input.GetMouseButtonDown(0))
                {
                    Playfield.instance.ToggleNumber(result.gameObject.transform);
                    Audio.Play("Audio/tileMark", 1f, 0.15f);
                }
            }

            // Tile interactions
            if (result.gameObject.name.Contains("tile"))
            {
                // Grid cells are named "tile-x_y", so "tile-3_7" parses to (3,7).
                Vector2Int position = Helper.StringToVector(result.gameObject.name);
                bool overrideSelector = false;

                // 0: left
                // 1: right
                // 2: middle
                // hold: shift

                for (int i = 0; i <= 2; i++)
                {
                    // Each button's press frame resets the drag origin to the hovered cell.
                    if (Input.GetMouseButtonDown(i))
                    {
                        startPosition = position;
                    }

                    if (Input.GetMouseButton(i))
                    {
                        // Locks the axis the first time the cursor shares a row or column with
                        // startPosition.
                        SetDirection(position);

                        limitDirection = false;
                        if (drawingLine == true)
                        {
                            limitDirection = true;
                        }

                        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                        {
                            // Shift inverts the mode: free drags become straight lines and line
                            // drags become free.
                            limitDirection = !limitDirection;
                        }

                        // Limit direction
                        if (limitDirection == true)
                        {
                            // Still on the locked axis, or no axis yet, so the hovered cell is
                            // marked as is. With direction (0,0), a diagonal cell also gives (0,0)
                            // and is marked directly.
                            if (direction == GetDirection(startPosition, position))
                            {
                                CheckTile(i, position, result.gameObject);
                            }
                            else
                            {
                                // Off axis on a horizontal lock: the cursor is projected onto the
                                // start row. Example: start (2,5), cursor (4,6) marks tile-4_5 and
                                // moves the selector there.
                                if (direction == new Vector2Int(1, 0))
                                {
                                    GameObject target = GameObject.Find("tile-" + position.x + "_" + startPosition.y);
                                    CheckTile(i, new Vector2Int(position.x, startPosition.y), target);
                                    overridePosition = target.transform.localPosition;
                                    overrideSelector = true;
                                }
                                else
                                {
                                    // Off axis on a vertical lock: keeps the start column, so
                                    // start (2,5) with cursor (3,8) marks tile-2_8.
                                    GameObject target = GameObject.Find("tile-" + startPosition.x + "_" + position.y);
                                    CheckTile(i, new Vector2Int(startPosition.x, position.y), target);
                                    overridePosition = target.transform.localPosition;
                                    overrideSelector = true;
                                }
                            }
                        }
                        // Free direction
                        else
                        {
                            CheckTile(i, position, result.gameObject);
                        }
                    }
                }

                // The selector follows the hovered tile unless a line drag snapped it to another
                // cell.
                Vector3 selectorPosition = result.gameObject.transform.localPosition;

                if (overrideSelector == true)
                {
                    selectorPosition = overridePosition;
                }

                Playfield.instance.SelectorPosition(selectorPosition);
                Playfield.instance.SelectorToggle(true);
            }
        }

        // Refreshes timer and lives every frame while playing.
        UpdateDisplay();
        // Releasing any of the three buttons ends the drag, so the next press chooses a new action
        // and axis.
        if (Input.GetMouseButtonUp(0))
        {
            touchedTiles.Clear();
            direction = new Vector2Int(0, 0);
        }
        if (Input.GetMouseButtonUp(1))
        {
            touchedTiles.Clear();
            direction = new Vector2Int(0, 0);
        }
        if (Input.GetMouseButtonUp(2))
        {
            touchedTiles.Clear();
            direction = new Vector2Int(0, 0);
        }

        // CheckTile or Damage may have cleared playing this frame, which skips zoom and pan.
        if (playing == true)
        {
            Zoom();
            Pan();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonPause();
        }

        if(Input.GetKeyDown(KeyCode.Space))
        {
            // Space swaps free and line modes mid-game.
            ToggleLineMode();
        }
    }

    /// <summary>
    /// Each frame the holder eases toward scale with a factor of deltaTime*12, about 0.2 at 60 fps,
    /// so zoom settles smoothly.
    /// </summary>
    private void Zoom()
    {
        // Smoothing
        Playfield.instance.holder.localScale = Vector3.Lerp
        (
            Playfield.instance.holder.localScale,
            new Vector3(scale, scale, scale),
            Time.deltaTime * 12f
        );

        // Zooming manually
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            // Applied on every frame the scroll axis is nonzero, not once per notch.
            scale += 0.1f;
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            scale -= 0.1f;
        }

        // Zooming with keyboard
        if (Input.GetKeyDown(KeyCode.KeypadPlus) || Input.GetKeyDown(KeyCode.Equals))
        {
            scale += 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus) || Input.GetKeyDown(KeyCode.Minus))
        {
            scale -= 0.1f;
        }
        if (Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Alpha0))
        {
            scale = 1f;
        }

        // The clamp is applied after all changes this frame; at 1.95, one step up gives 2.
        scale = Mathf.Clamp(scale, 0.5f, 2f);
    }

    /// <summary>
    /// Builds a per-frame pan step from the held keys, adds it to the stored offset and eases the
    /// container toward its resting position plus that offset.
    /// </summary>
    private void Pan()
    {
        Vector3 newPosition = new Vector3(0f, 0f, 0f);

        // Move with WASD or arrow keys
        if (Input.GetKey("up")    || Input.GetKey("w")) newPosition.y += panSpeed;
        if (Input.GetKey("down")  || Input.GetKey("s")) newPosition.y -= panSpeed;
        if (Input.GetKey("left")  || Input.GetKey("a")) newPosition.x -= panSpeed;
        if (Input.GetKey("right") || Input.GetKey("d")) newPosition.x += panSpeed;

        if (Saving.data.settingPanning == 1)
        {
            // settingPanning 1 inverts both axes, so the keys move the view rather than the board.
            newPosition.x = -newPosition.x;
            newPosition.y = -newPosition.y;
        }

        playfieldPosition += newPosition;

        playfieldPosition.x = Mathf.Clamp(playfieldPosition.x, -500f, 500f);
        playfieldPosition.y = Mathf.Clamp(playfieldPosition.y, -500f, 500f);

        // Smoothing
        Transform target = Playfield.instance.container;
        Vector3 center = Playfield.instance.containerPosition;

        // The lerp factor deltaTime*10 gives about 0.17 per frame at 60 fps.
        target.localPosition = Vector3.Lerp(target.localPosition, center + playfieldPosition, Time.deltaTime * 10f);
    }

    /// <summary>
    /// Applies one mark from button 0, 1 or 2 to a cell, records it in touchedTiles and checks for
    /// completion. isValidTile means the cell is part of the solution.
    /// </summary>
    private void CheckTile(int _button, Vector2Int _position, GameObject _tile)
    {
        bool isValidTile = Playfield.instance.chunks.ContainsKey(_position);

        // Prevent drawing on the already-completed tiles.
        if (penalties == true)
        {
            // With penalties on, a cell with any chunksCompleted entry has already been judged and
            // is never changed again.
            if (Playfield.instance.chunksCompleted.ContainsKey(_position))
            {
                return;
            }
        }
        else
        {
            // Without penalties, a cell already hit in this drag is skipped, so sweeping back over
            // it does not toggle it twice.
            if (touchedTiles.ContainsKey(_position))
            {
                return;
            }
        }

        switch (_button)
        {
            // Left mouse button
            case 0:
            {
                // Judged fill: a solution cell gets a tile; any other cell gets a cross, a damage
                // burst and a life lost.
                if (penalties == true)
                {
                    if (isValidTile == true)
                    {
                        PlaceTile(_tile, _position, true);

                        ParticleEffectBurst(_position, "particleEffectBurst");
                        Audio.Play("Audio/tile", Random.Range(0.9f, 1.1f), 0.25f);
                    }
                    else
                    {
                        PlaceCross(_tile, _position, true);
                        ParticleEffectBurst(_position, "particleEffectDamage");

                        Damage();
                    }
                }
                else
                {
                    // Free mode: ToggleTile adds or erases depending on the stroke's
                    // drawingAction.
                    ToggleTile(_tile, _position, _button);
                }
            }
            break;

            // Right mouse button
            case 1:
            {
                // The mark challenge disables right and middle buttons; the return also skips
                // recording and the completion check.
                if (Saving.data.challengeMark == true)
                {
                    return;
                }

                if (penalties == true)
                {
                    // Judged cross: correct on a non-solution cell; on a solution cell the tile is
                    // placed instead, revealing it, and a life is lost.
                    if (isValidTile == false)
                    {
                        PlaceCross(_tile, _position, true);
                        Audio.Play("Audio/tileCross", Random.Range(0.9f, 1.1f), 0.15f);
                    }
                    else
                    {
                        PlaceTile(_tile, _position, true);
                        ParticleEffectBurst(_position, "particleEffectDamage");

                        Damage();
                    }
                }
                else
                {
                    ToggleCross(_tile, _position, _button);
                }
            }
            break;

            // Middle mouse button
            case 2:
            {
                if (Saving.data.challengeMark == true)
                {
                    return;
                }

                // Dots ignore penalties and are never judged.
                ToggleDot(_tile, _position);
            }
            break;
        }

        // Records the button for this cell, so the toggle helpers skip it for the rest of the
        // drag.
        touchedTiles[_position] = _button;

        // Must run before puzzleComplete is read below.
        Playfield.instance.UpdateSides();

        // If puzzle was completed...
        if (Playfield.instance.puzzleComplete == true)
        {
            // Stopping here freezes the time shown in the completion dialog.
            stopwatch.Stop();
            playing = false;
            // A wrong mark that revealed the last cell must not hand play back behind the dialog.
            CancelInvoke("ResumeGameplay");

            // The 0.5s delay lets the last pop and particle effects play before the dialog.
            Invoke("PuzzleComplete", 0.5f);
        }
    }

    // GET AXIS

    Vector2Int GetDirection(Vector2Int _start, Vector2Int _current)
    {
        // Returns the axis from start to current: (1,0) when only x differs, (0,1) when only y
        // differs, and (0,0) for the same cell or a diagonal. Example: (1,1) to (3,1) gives (1,0);
        // (1,1) to (3,4) gives (0,0).
        if (_start == _current)
        {
            return new Vector2Int(0, 0);
        }

        if (_start.x != _current.x && _start.y == _current.y)
        {
            return new Vector2Int(1, 0); // X
        }

        if (_start.x == _current.x && _start.y != _current.y)
        {
            return new Vector2Int(0, 1); // Y
        }

        return new Vector2Int(0, 0);
    }

    private void SetDirection(Vector2Int _position)
    {
        // Only fills an unset axis, so the first straight move fixes the direction until release.
        if (direction == new Vector2Int(0, 0) && GetDirection(startPosition, _position) != new Vector2Int(0, 0))
        {
            direction = GetDirection(startPosition, _position);
        }
    }

    // TILES

    private void SetTileDrawing(GameObject _tile, int _button)
    {
        // Only the first cell of a drag decides: empty means "draw", a mark means "remove", except
        // a dot, which counts as "draw" so strokes can cover dots.
        if (touchedTiles.Count == 0)
        {
            if (_tile.transform.childCount == 0)
            {
                drawingAction = "draw";
            }
            else
            {
                drawingAction = "remove";

                if (_tile.transform.GetChild(0).name == "dot")
                {
                    drawingAction = "draw";
                }
            }
        }


        // drawingType is updated on every call; button 2 leaves it unchanged.
        if(_button == 0)
        {
            drawingType = "tile";
        }

        if(_button == 1)
        {
            drawingType = "cross";
        }
    }

    /// <summary>
    /// Clears the cell and puts a fresh tile mark in it; with _complete it writes state 1 to
    /// chunksCompleted. Every caller in this class passes true.
    /// </summary>
    private void PlaceTile(GameObject _tile, Vector2Int _position, bool _complete = true)
    {
        // Destroy already present objects on target tile.
        foreach (Transform child in _tile.transform)
        {
            // Destroy takes effect at the end of the frame, so childCount still counts the old
            // children until then.
            Destroy(child.gameObject);
        }

        GameObject newTile = Instantiate(tileTile.gameObject, _tile.transform);
        // ToggleTile and SetTileDrawing recognise marks by this child name.
        newTile.name = "tile";

        Image newTileImage = newTile.GetComponent<Image>();
        newTileImage.sprite = Data.GetCustomization(Saving.data.customizationTile);

        // Color target tile when in marking mode (colors enabled).
        if (Saving.data.settingColors == 0 && penalties == true && Playfield.instance.chunks.ContainsKey(_position))
        {
            // With colors enabled and penalties on, a solution cell takes the color indexed by its
            // chunks value; all other cases use index 14.
            newTileImage.color = Colors.GetColor(Playfield.instance.chunks[_position]);
        }
        else
        {
            newTileImage.color = Colors.GetColor(14);
        }

        // Pop animation
        Tween.LocalScale(newTile.transform, Vector3.one * 1.45f, Vector3.one, 0.65f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);

        // State 1 means filled; crosses write 2 and free-mode erasing writes 0.
        if (_complete == true)
        {
            Playfield.instance.chunksCompleted[_position] = 1;
        }
    }

    /// <summary>
    /// Free-mode fill stroke: adds tiles to empty cells, replaces dots, or erases tiles when the
    /// stroke started on a mark. Crosses are left alone either way.
    /// </summary>
    private void ToggleTile(GameObject _tile, Vector2Int _position, int _button)
    {
        // Also checked in CheckTile; repeated here for callers that reach it directly.
        if (touchedTiles.ContainsKey(_position))
        {
            return;
        }

        // Must run before drawingAction is read, because the first cell of a drag sets it.
        SetTileDrawing(_tile, _button);

        // When tile is empty...
        if (_tile.transform.childCount == 0)
        {
            // Check if drawing on time-defined behaviour is set to draw (make tile).
            if (drawingAction == "draw")
            {
                PlaceTile(_tile, _position, true);
                ParticleEffectBurst(_position, "particleEffectBurst");

                Audio.Play("Audio/tile", Random.Range(0.9f, 1.1f), 0.25f);
            }
        }
        // When tile has a child.
        else
        {
            string child = _tile.transform.GetChild(0).name;

            // Remove the tile.
            if (drawingAction == "remove" && drawingType == "tile" && child == "tile")
            {
                // Erases only in a "remove" stroke of type "tile" over a tile, so a fill stroke
                // never deletes crosses.
                foreach (Transform children in _tile.transform)
                {
                    Destroy(children.gameObject);
                }

                // Set to 0 instead of removed, so the key stays in chunksCompleted.
                Playfield.instance.chunksCompleted[_position] = 0;
            }

            // Draw on top of the dot.
            if (drawingAction == "draw" && child == "dot")
            {
                // Dots are replaced by the new mark in a drawing stroke.
                foreach (Transform children in _tile.transform)
                {
                    Destroy(children.gameObject);
                }

                PlaceTile(_tile, _position, true);
                ParticleEffectBurst(_position, "particleEffectBurst");

                Audio.Play("Audio/tile", Random.Range(0.9f, 1.1f), 0.25f);
            }
        }
    }

    /// <summary>
    /// Clears the cell and puts a cross mark in it; with _complete it writes state 2 to
    /// chunksCompleted.
    /// </summary>
    private void PlaceCross(GameObject _tile, Vector2Int _position, bool _complete = true)
    {
        // Destroy already present objects on target tile.
        foreach (Transform child in _tile.transform)
        {
            Destroy(child.gameObject);
        }

        GameObject newTile = Instantiate(tileCross.gameObject, _tile.transform);
        // Named "cross" so ToggleCross and SetTileDrawing can recognise it.
        newTile.name = "cross";

        Image newTileImage = newTile.GetComponent<Image>();
        newTileImage.sprite = Data.GetCustomization(Saving.data.customizationMark);

        // Pop animation
        Tween.LocalScale(newTile.transform, Vector3.one * 1.45f, Vector3.one, 0.65f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);

        if (_complete == true)
        {
            Playfield.instance.chunksCompleted[_position] = 2;
        }
    }

    /// <summary>
    /// Cross counterpart of ToggleTile: adds crosses to empty cells or over dots, and erases only
    /// crosses in a "remove" stroke of type "cross".
    /// </summary>
    private void ToggleCross(GameObject _tile, Vector2Int _position, int _button)
    {
        if (touchedTiles.ContainsKey(_position))
        {
            return;
        }

        SetTileDrawing(_tile, _button);

        // When tile is empty...
        if (_tile.transform.childCount == 0)
        {
            // Check if drawing on time-defined behaviour is set to draw (make tile).
            if (drawingAction == "draw")
            {
                PlaceCross(_tile, _position, true);
                Audio.Play("Audio/tileCross", Random.Range(0.9f, 1.1f), 0.15f);
            }
        }
        // When tile has a child.
        else
        {
            string child = _tile.transform.GetChild(0).name;

            // Remove the tile.
            if (drawingAction == "remove" && drawingType == "cross" && child == "cross")
            {
                foreach (Transform children in _tile.transform)
                {
                    Destroy(children.gameObject);
                }

                // State 0 marks the cell as cleared for chunksCompleted readers.
                Playfield.instance.chunksCompleted[_position] = 0;
            }

            // Draw on top of the dot.
            if (drawingAction == "draw" && child == "dot")
            {
                foreach (Transform children in _tile.transform)
                {
                    Destroy(children.gameObject);
                }

                PlaceCross(_tile, _position, true);

                Audio.Play("Audio/tileCross", Random.Range(0.9f, 1.1f), 0.15f);
            }
        }
    }

    /// <summary>
    /// Adds a dot to an empty cell or removes a dot sitting first in the cell; other marks are
    /// untouched and chunksCompleted is never written.
    /// </summary>
    private void ToggleDot(GameObject _tile, Vector2Int _position)
    {
        if (touchedTiles.ContainsKey(_position))
        {
            return;
        }

        if (_tile.transform.childCount == 0)
        {
            GameObject dot = Instantiate(tileDot.gameObject, _tile.transform);
            dot.name = "dot";

            // Pop animation
            Tween.LocalScale(dot.transform, Vector3.zero, Vector3.one, 0.25f, 0f, Tween.EaseOutStrong, Tween.LoopType.None, null, null, true);

            Audio.Play("Audio/tileDot", 1f, 0.15f);
        }
        else
        {
            if (_tile.transform.GetChild(0).name == "dot")
            {
                Destroy(_tile.transform.GetChild(0).gameObject);
            }
        }
    }

    /// <summary>
    /// Restores a stored cell state: 1 tile, 2 cross, 3 dot, matching the chunksCompleted values;
    /// other codes do nothing.
    /// </summary>
    public void PlaceState(Transform _target, Vector2Int _position, int _type)
    {
        switch (_type)
        {
            case 1:
                PlaceTile(_target.gameObject, _position, true);
                break;

            case 2:
                PlaceCross(_target.gameObject, _position, true);
                break;

            case 3:
                ToggleDot(_target.gameObject, _position);
                break;
        }
    }

    /// <summary>
    /// Uses different codes from PlaceState: 0 places a tile and 1 a cross, found by the "tile-x_y"
    /// object name.
    /// </summary>
    public void Place(Vector2Int _position, int _type)
    {
        GameObject tile = GameObject.Find("tile-" + _position.x + "_" + _position.y);

        switch (_type)
        {
            case 0:
                PlaceTile(tile, _position, true);
                break;
            case 1:
                PlaceCross(tile, _position, true);
                break;
        }
    }

    // DISPLAY

    void UpdateDisplay()
    {
        System.TimeSpan time = stopwatch.Elapsed;
        // TimeSpan.Minutes is only the 0 to 59 minute part, so 1h 2m 5s shows as "02:05".
        displayTime.text = string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
        displayLives.text = string.Format("{0}", lives);
    }

    public void Damage()
    {
        // The error sound plays even when penalties are disabled.
        Audio.Play("Audio/tileError", 1f, 0.35f);

        // With penalties disabled in settings, no life is lost and play is not paused.
        if (Saving.data.settingPenalties == 1)
        {
            return;
        }

        lives--;

        Effects.Flash(displayLives.transform, 2f, 0.15f);

        // If player lost...
        if (lives < 0)
        {
            stopwatch.Stop();
            playing = false;
            // Clamped so the display shows 0, not -1.
            lives = 0;

            UpdateDisplay();

            Invoke("PuzzleFailed", 0.5f);
        }
        else
        {
            // Blocks input for 0.5s after a wrong mark before ResumeGameplay restores it.
            playing = false;
            Invoke("ResumeGameplay", 0.5f);
        }
    }

    public void ResumeGameplay()
    {
        playing = true;
    }

    // TIME

    public static string GetTime()
    {
        System.TimeSpan time = stopwatch.Elapsed;
        return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
    }

    public static int GetSeconds()
    {
        // Whole elapsed seconds, truncated, so 59.9s returns 59.
        return (int)stopwatch.Elapsed.TotalSeconds;
    }

    // Actions

    public void StartGame()
    {
        // Limit hints by a initial time.
        if (Saving.data.settingHint == 0)
        {
            // With settingHint 0, TipRandom moves the selector to a random cell every 0.1s; TipEnd
            // stops it after 3s, and TipFill starts play.
            InvokeRepeating("TipRandom", 0f, 0.1f);
            Invoke("TipEnd", 3f);
        }
        else
        {
            // Without the hint sweep, play and timing start at once.
            playing = true;
            stopwatch.Start();
        }
    }

    private void PrepareGame()
    {
        // Each setting hides the whole parent panel, not just the text.
        if (Saving.data.settingDisplayTime == 1)
        {
            displayTime.transform.parent.gameObject.SetActive(false);
        }

        if (Saving.data.settingPenalties == 1)
        {
            displayLives.transform.parent.gameObject.SetActive(false);
        }
    }

    void Reset()
    {
        // Reset useful variables.
        playing = false;
        // A fresh Stopwatch per session starts at zero and stopped, until StartGame or TipFill.
        stopwatch = new Stopwatch();
        stopwatch.Reset();

        // Other values keep the previous lives value.
        switch (Saving.data.settingPenaltiesNumber)
        {
            case 0:
                lives = 3;
                break;
            case 1:
                lives = 6;
                break;
            case 2:
                lives = 9;
                break;
        }

        if (Saving.data.challengeBomb == true)
        {
            lives = 0;
        }

        UpdateDisplay();
        Playfield.instance.SelectorToggle(false);
    }

    // BUTTONS

    public void ButtonPause()
    {
        // Can't pause when not playing.
        if (playing == false && mode != Mode.Tutorial)
        {
            // In the tutorial, pause is allowed while playing is false.
            return;
        }

        if (editor == true)
        {
            // In editor sessions the Editor scene is requested; the pause dialog is shown either
            // way.
            Loading.LoadScene("Editor");
        }

        Dialog.Show("pause", true);
    }

    // GAME PROGRESS

    private void PuzzleFailed()
    {
        if (editor == true)
        {
            // Same editor handling as ButtonPause, before showing the failure dialog.
            Loading.LoadScene("Editor");
        }

        Dialog.Show("puzzleFailed", true);
    }

    private void PuzzleComplete()
    {
        if (editor == true)
        {
            // Same editor handling as ButtonPause, before showing the completion dialog.
            Loading.LoadScene("Editor");
        }

        Dialog.Show("puzzleCompleted", true);
    }

    // TIPS

    public void TipRandom()
    {
        Vector3 newPosition = new Vector3(0f, 0f, 0f);

        // The int overload of Random.Range excludes the max, giving 0 to size-1.
        startPosition.x = Random.Range(0, Playfield.instance.size.x);
        startPosition.y = Random.Range(0, Playfield.instance.size.y);

        newPosition.x = startPosition.x * Playfield.instance.tileSize;
        // Rows grow downward, so y is negated; with tileSize 40, cell (2,3) maps to (80,-120).
        newPosition.y = -startPosition.y * Playfield.instance.tileSize;

        Playfield.instance.SelectorPosition(newPosition);
        Playfield.instance.SelectorToggle(true);

        Audio.Play("Audio/tileDot", true, 0.15f);
    }

    public void TipEnd()
    {
        Audio.Play("Audio/hintSelect", 1f, 0.35f);
        // CancelInvoke with no arguments stops every pending Invoke on this component, including
        // the repeating TipRandom.
        CancelInvoke();
        Invoke("TipFill", 1f);
    }

    public void TipFill()
    {
        Audio.Play("Audio/tileDot", true, 0.15f);
        // Fills the row and column of the last random cell before play begins.
        Playfield.instance.FillLineX(startPosition.y);
        Playfield.instance.FillLineY(startPosition.x);
        playing = true;
        stopwatch.Start();
    }

    // PARTICLE EFFECTS

    public void ParticleEffectBurst(Vector2Int _position, string _particleID)
    {
        GameObject particleEffect = Instantiate(Data.prefabs[_particleID], Playfield.instance.container);
        Vector2 position = new Vector2(0f, 0f);

        // Places the effect at the cell centre; with tileSize 40, cell (2,1) gives (100,-60).
        position.x = _position.x * Playfield.instance.tileSize + (Playfield.instance.tileSize / 2);
        position.y = -(_position.y * Playfield.instance.tileSize) - (Playfield.instance.tileSize / 2);

        particleEffect.transform.localPosition = new Vector3(position.x, position.y, 0f);
        // Last sibling renders above the tiles in UI order.
        particleEffect.transform.SetAsLastSibling();
        
        // Each burst object is destroyed after 2s.
        Destroy(particleEffect, 2f);
    }

    // TUTORIAL

    private void TutorialPreparation()
    {
        // Hide some stuff we don't need on tutorial.
        displayTime.transform.parent.gameObject.SetActive(false);
        displayLives.transform.parent.gameObject.SetActive(false);

        // Assumes a Countdown exists in the scene and stops it, so the countdown does not start
        // the game.
        FindObjectOfType<Countdown>().Cancel();

        playing = false;
    }

    // FREE AND LINE MODES

    private void SetLineMode(bool _lineMode)
    {
        // Swaps the instruction image to match the mode before storing it.
        if (_lineMode == true)
        {
            displayInstructions.sprite = instructionsLine;
        }
        else
        {
            displayInstructions.sprite = instructionsFree;
        }

        drawingLine = _lineMode;
    }

    public void ToggleLineMode()
    {
        // Inverts the current mode through SetLineMode so the instruction sprite stays in sync.
        if (drawingLine == true)
        {
            SetLineMode(false);
        }
        else
        {
            SetLineMode(true);
        }
    }
}

/*
 * Builds and drives the clue grid on screen. Load copies a puzzle's solution cells into chunks and
 * may mirror them. It then computes the run-length clues for every column and row into linesX and
 * linesY, and Generate clones tile, side, number and divider templates under container. Clues must
 * exist before Generate runs, because GenerateSide reads the line dictionaries to decide how many
 * number labels each side gets. When chunksCompleted changes, UpdateSides recomputes the runs,
 * restyles the existing labels in place, and leaves puzzleComplete telling whether the marks match
 * the solution.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Pixelplacement;

public class Playfield : MonoBehaviour
{
    /// <summary>
    /// Maps each grid coordinate to its cloned tile. Generate fills it, and SaveState reads each
    /// tile's first child to record the marks.
    /// </summary>
    public Dictionary<Vector2Int, Transform> tiles = new Dictionary<Vector2Int, Transform> ();

    [Header ("Properties")]
    public Vector2Int size;
    public int tileSize;

    /// <summary>
    /// Solution cells, from position to colour index. Only positions present here count as filled
    /// when clues are computed.
    /// </summary>
    public Dictionary<Vector2Int, int> chunks = new Dictionary<Vector2Int, int> ();
    /// <summary>
    /// Current marks per position. CalculateNumber treats only a value of 1 as filled; any other
    /// value, or no entry, counts as unfilled.
    /// </summary>
    public Dictionary<Vector2Int, int> chunksCompleted = new Dictionary<Vector2Int, int> ();

    /// <summary>
    /// Axis of a side or clue pass: X gives one entry per column, Y one per row.
    /// </summary>
    public enum Direction
    {
        X, Y
    }

    [Header ("Components")]
    public Transform holder;
    public Transform container;
    public RectTransform tile;
    public RectTransform divider;
    public CanvasScaler scaler;

    [Header ("Selectors")]
    public RectTransform selectorX;
    public RectTransform selectorY;
    public RectTransform selector;

    [Header ("Sides")]
    public RectTransform sideX;
    public RectTransform sideY;

    /// <summary>
    /// Keyed by column (linesX) or row (linesY) index. Each list holds that line's runs in order
    /// along the line, or a single zero run when the line has no solution cells.
    /// </summary>
    Dictionary<int, List<LineData>> linesX = new Dictionary<int, List<LineData>> ();
    Dictionary<int, List<LineData>> linesY = new Dictionary<int, List<LineData>> ();

    /// <summary>
    /// Side objects in column and row order, so index i in UpdateSide pairs with key i of linesX or
    /// linesY.
    /// </summary>
    List<Transform> sidesX = new List<Transform> ();
    List<Transform> sidesY = new List<Transform> ();

    [Header ("Effects")]
    public RectTransform shadowX;
    public RectTransform shadowY;

    /// <summary>
    /// Number labels still eligible for decay fading; FadeClue removes each one it fades.
    /// </summary>
    List<CanvasGroup> clues = new List<CanvasGroup> ();

    public bool puzzleComplete = false;
    public Vector3 containerPosition;

    public string cluesOutput;

    public PuzzleState puzzleState;

    // Singleton setup
    public static Playfield instance { get; private set; }

    void Awake ()
    {
        // The first Playfield to wake becomes the instance; a later one leaves it unchanged.
        if (instance == null)
        {
            instance = this;
        }

        // Fading Clues setup
        if (Game.mode == Mode.Standard && Saving.data.challengeDecay)
        {
            // Fades one random clue every 2 seconds, starting after a 5-second delay.
            InvokeRepeating ("FadeClue", 5, 2);
        }
    }

    public void Generate (Dictionary<Vector2Int, int> _chunks = null)
    {
        // Grows only when _chunks is given, by summing x + y over every cell whatever it holds, so
        // it depends on grid size alone. A 2x2 grid gives 0+1+1+2 = 4; a call without _chunks, as
        // from Load, leaves it at 0.
        int seed = 0;

        // Clearing the previous playfield
        foreach (Transform child in container)
        {
            // The corner and both shadows are reused across builds; every other child from the
            // previous build is destroyed.
            if (child.name != "corner" && child.name != "shadowX" && child.name != "shadowY")
            {
                Destroy(child.gameObject);
            }
        }

        clues.Clear ();
        // Templates are switched on so their clones start active. The tile and side templates are
        // hidden again at the end, the divider template inside GenerateDividers.
        Toggle (new Transform[] { tile, sideX, sideY, divider }, true);

        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                GameObject newTile = Instantiate(tile.gameObject, container);
                Image image = newTile.GetComponent<Image>();
                newTile.name = string.Format("tile-{0}_{1}", x, y);
                // Screen y grows upward, so row y sits at -y * tileSize and rows run downward from
                // the top.
                newTile.GetComponent<RectTransform>().anchoredPosition = new Vector2(x * tileSize, -y * tileSize);
                image.sprite = Data.GetCustomization(Saving.data.customizationGrid);

                // Checker pattern
                if (x % 2 == 0 && y % 2 == 0 || x % 2 == 1 && y % 2 == 1)
                {
                    image.color = new Color32(245, 245, 245, 255);
                }

                tiles[new Vector2Int(x, y)] = newTile.transform;

                if (_chunks != null)
                {
                    if (_chunks.ContainsKey(new Vector2Int(x, y)))
                    {
                        // A solution colour overrides the checker shade whenever chunks are passed
                        // in.
                        image.color = Colors.GetColor(_chunks[new Vector2Int(x, y)]);
                    }

                    seed += x + y;
                }
            }
        }

        // Seeding here makes the random mark rotations and hiding in GenerateSide repeat for the
        // same grid size.
        Random.seed = seed;

        // The sideY template yields one side per column along the top, and sideX one per row down
        // the left.
        GenerateSide(sideY, size.x, Direction.X);
        GenerateSide(sideX, size.y, Direction.Y);
        GenerateDividers ();

        // Shadows
        float width = size.x * tileSize;
        float height = size.y * tileSize;
        shadowX.sizeDelta = new Vector2(width, 64);
        shadowX.anchoredPosition = new Vector2(width / 2f, -height);
        shadowY.sizeDelta = new Vector2(height, 64);
        shadowY.anchoredPosition = new Vector2(width, -height / 2f);

        Toggle (new Transform[] { tile, sideX, sideY }, false);
        Center ();
    }

    void GenerateDividers ()
    {
        // Only the x == 0 pass makes horizontal lines and only the y == 0 pass vertical ones, so
        // each line is made once. Lines fall on every fifth boundary, not the outer edge, so a
        // 10-wide grid gets one vertical line, at x = 5.
        for (int x = 0; x < size.x; x++)
        {
            for (int y = 0; y < size.y; y++)
            {
                if (y % 5 == 0 && y > 0 && x == 0)
                {
                    GameObject horizontalDivider = Instantiate(divider.gameObject, container);
                    // The +1 and -1 offsets centre the 2-pixel divider on the tile boundary.
                    horizontalDivider.transform.localPosition = new Vector2(x * tileSize, -y * tileSize + 1);
                    horizontalDivider.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x * tileSize, 2);
                }

                if (x % 5 == 0 && x > 0 && y == 0)
                {
                    GameObject verticalDivider = Instantiate(divider.gameObject, container);
                    verticalDivider.transform.localPosition = new Vector2(x * tileSize - 1, -y * tileSize);
                    verticalDivider.GetComponent<RectTransform>().sizeDelta = new Vector2(2, size.y * tileSize);
                }
            }
        }

        Toggle(new Transform[] { divider }, false);
    }

    public void GetClues ()
    {
    }

    public void GenerateSide (Transform _template, int _size, Direction _direction)
    {
        // Only this direction's list is reset, since Generate calls this once per axis.
        if (_direction == Direction.X) sidesX.Clear ();
        else sidesY.Clear ();

        for (int x = 0; x < _size; x++)
        {
            // Side
            GameObject side = Instantiate(_template.gameObject, container);
            side.name = string.Format("side-{0}", x);

            if (_direction == Direction.X)
            {
                side.GetComponent<RectTransform>().anchoredPosition = new Vector2(x * tileSize, 0);
                sidesX.Add(side.transform);
            }
            else
            {
                side.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -x * tileSize);
                sidesY.Add(side.transform);
            }


            // Odd-numbered sides lose their background image, which alternates stripes across the
            // clue bars.
            if (x % 2 == 1) side.GetComponent<Image>().enabled = false;

            // Number
            GameObject template = side.transform.GetChild(0).gameObject;

            Dictionary<int, List<LineData>> lines;

            if (_direction == Direction.X) lines = linesX;
            else lines = linesY;
            
            // A missing key leaves the side with no numbers, which is why clues must be computed
            // before this runs.
            if (lines.ContainsKey(x))
            {
                foreach (LineData lineData in lines[x])
                {
                    GameObject number = Instantiate(template, side.transform);
                    number.name = "number";

                    SetNumber(number.transform, lineData);

                    clues.Add(number.GetComponent<CanvasGroup>());

                    // Debug
                    cluesOutput += string.Format("{0} ", lineData.value);

                    // Mining
                    GameObject mark = number.transform.GetChild(0).gameObject;
                    // Under the mining challenge each mark is turned to a random angle and about
                    // three in four are hidden.
                    if (Saving.data.challengeMining)
                    {
                        mark.transform.Rotate(0, 0, Random.Range(0, 360));
                        if (Random.value < 0.75f) mark.SetActive(false);
                    }

                    // Marks are kept only with mining on and outside the tutorial; otherwise they
                    // are removed.
                    if (!Saving.data.challengeMining || Game.mode == Mode.Tutorial) Destroy(mark);
                }

                // Debug
                cluesOutput += "\n";
            }

            Destroy(template);
        }

        // Debug
        cluesOutput += "\n";
    }

    /// <summary>
    /// Runs are rebuilt from chunks, which do not change after Load. The count and order of runs
    /// per line therefore still match the labels GenerateSide made, and only the completed flags,
    /// and so the fading, change.
    /// </summary>
    public void UpdateSides ()
    {
        CalculateNumbers ();
        UpdateSide(sidesX, linesX);
        UpdateSide(sidesY, linesY);
    }

    public void UpdateSide (List<Transform> _sidesList, Dictionary<int, List<LineData>> _linesList)
    {
        for (int i = 0; i < _sidesList.Count; i++)
        {
            int count = 0;

            // Set number text
            foreach (Transform number in _sidesList[i].transform)
            {
                // Relies on side i having exactly as many labels as line i has runs.
                SetNumber(number, _linesList[i][count]);
                count++;
            }
        }
    }

    public void CalculateNumbers ()
    {
        CalculateNumber(linesX, Direction.X);
        CalculateNumber(linesY, Direction.Y);
    }

    public void CalculateNumber (Dictionary<int, List<LineData>> _linesList, Direction _direction)
    {
        // Reset in each pass. Both passes visit every cell with the same per-cell checks, so the X
        // and Y passes reach the same result.
        puzzleComplete = true;
        _linesList.Clear ();

        // For Direction.Y the dimensions are swapped, so x walks the rows and y walks along a row.
        Vector2Int size = new Vector2Int(this.size.x, this.size.y);
        if (_direction == Direction.Y) size = new Vector2Int(this.size.y, this.size.x);

        // Looping through the columns / rows
        for (int x = 0; x < size.x; x++)
        {
            List<LineData> lineData = new List<LineData>();

            int count = 0;
            bool completed = true;

            for (int y = 0; y < size.y; y++)
            {
                Vector2Int position = new Vector2Int(x, y);
                if (_direction == Direction.Y) position = new Vector2Int(y, x);

                if (chunks.ContainsKey(position))
                {
                    // Check if the chunk is NOT completed
                    if (!chunksCompleted.ContainsKey(position) || chunksCompleted[position] != 1)
                    {
                        completed = false;
                        puzzleComplete = false;
                    }

                    count++;
                }
                else
                {
                    // Check if the NOT is completed but shouldn't be
                    if (chunksCompleted.ContainsKey(position) && chunksCompleted[position] == 1)
                    {
                        completed = false;
                        puzzleComplete = false;
                    }

                    if (count != 0)
                    {
                        lineData.Add(new LineData(count, completed));
                        completed = true;
                    }
                    count = 0;
                }
            }

            // Closes a run that reaches the end of the line.
            if (count != 0) lineData.Add(new LineData(count, completed));

            // If no chunks found, just return a 0
            if (lineData.Count == 0) lineData.Add(new LineData(0, true));

            _linesList.Add(x, lineData);
        }
    }

    public void SetNumber (Transform _number, LineData _lineData)
    {
        Text text = _number.GetComponent<Text>();
        text.text = string.Format("{0}", _lineData.value);

        // settingFadeNumbers 1 leaves the colour untouched, 0 fades completed runs to quarter
        // alpha, and any other value keeps every number white.
        if (Saving.data.settingFadeNumbers == 1) return;

        if (_lineData.completed && Saving.data.settingFadeNumbers == 0)
        {
            text.color = new Color(255, 255, 255, 0.25f);
        }
        else
        {
            text.color = Color.white;
        }
    }

    /// <summary>
    /// Flips a label between white and the faded colour; any colour other than white counts as
    /// faded and turns white.
    /// </summary>
    public void ToggleNumber (Transform _number)
    {
        Text text = _number.GetComponent<Text>();
        if (text.color == Color.white)
        {
            text.color = new Color(255, 255, 255, 0.25f);
        }
        else
        {
            text.color = Color.white;
        }
    }

    /// <summary>
    /// Copies the puzzle cells into chunks, emptied first along with the marks, then optionally
    /// mirrors them before building clues and the grid.
    /// </summary>
    public void Load (Puzzle _puzzle)
    {
        size = _puzzle.size;
        chunks.Clear ();
        chunksCompleted.Clear ();

        foreach (PuzzleChunk chunk in _puzzle.data)
        {
            chunks[chunk.position] = chunk.color;
        }

        //Randomly applying mirroring to the playfield
        if (Saving.data.challengeMirror && Game.mode != Mode.Tutorial)
        {
            Dictionary<Vector2Int, int> mirrored = new Dictionary<Vector2Int, int>();

            // Each axis flips independently at even odds, giving one of four orientations.
            bool xMirror = Random.value < 0.5;
            bool yMirror = Random.value < 0.5;

            foreach (Vector2Int position in chunks.Keys)
            {
                int x = position.x;
                // Reflects across the centre line: in a 10-wide grid, column 2 becomes 7, and rows
                // work the same way with size.y.
                if (xMirror) x = (size.x - 1) - position.x;

                int y = position.y;
                if (yMirror) y = (size.y - 1) - position.y;

                mirrored[new Vector2Int(x, y)] = chunks[position];
            }
            
            // A new dictionary is built and swapped in because the keys of chunks are being
            // enumerated during the loop.
            chunks = mirrored;
        }

        // Clues come first because Generate's sides read them. Generate gets no chunks here, so
        // tiles keep their checker shades and the seed stays 0.
        CalculateNumbers ();
        Generate();
    }

    public void Center ()
    {
        Vector2 size = new Vector2(tileSize * this.size.x, tileSize * this.size.y);
        // Puts the grid centre at the parent's origin: a 10x10 grid of 32-pixel tiles gives (-160,
        // 160). Shake springs the container back to this stored position.
        containerPosition = new Vector3(-size.x / 2f, size.y / 2f, 0);

        container.GetComponent<RectTransform>().anchoredPosition = new Vector2(containerPosition.x, containerPosition.y);
    }

    public void Toggle (Transform[] _transforms, bool _activate)
    {
        foreach (Transform _transform in _transforms)
        {
            _transform.gameObject.SetActive(_activate);
        }
    }

    public void SelectorToggle (bool _active)
    {
        selectorX.gameObject.SetActive(_active);
        selectorY.gameObject.SetActive(_active);
        selector.gameObject.SetActive(_active);
    }

    /// <summary>
    /// _position is in container pixels, and -1 on an axis means no column or row. That axis's
    /// strip and the cell highlight are hidden, but nothing is shown again here, so
    /// SelectorToggle(true) must re-enable them.
    /// </summary>
    public void SelectorPosition (Vector2 _position)
    {
        // Each strip is 128 pixels long and placed at the column's x or the row's y. All three are
        // shifted by the container's local position so they follow the moved grid.
        int length = 128;
        selectorX.anchoredPosition = new Vector2(_position.x, length);
        selectorX.anchoredPosition += new Vector2(container.localPosition.x, container.localPosition.y);
        selectorX.sizeDelta = new Vector2(tileSize, length);
        if (_position.x == -1)
        {
            selectorX.gameObject.SetActive(false);
        }

        selectorY.anchoredPosition = new Vector2(-length, _position.y);
        selectorY.anchoredPosition += new Vector2(container.localPosition.x, container.localPosition.y);
        selectorY.sizeDelta = new Vector2(length, tileSize);
        if (_position.y == -1)
        {
            selectorY.gameObject.SetActive(false);
        }

        selector.anchoredPosition = new Vector2(_position.x, _position.y);
        selector.anchoredPosition += new Vector2(container.localPosition.x, container.localPosition.y);
        selector.sizeDelta = new Vector2(tileSize, tileSize);
        if (_position.x == -1 || _position.y == -1) selector.gameObject.SetActive(false);
    }

    public void FillLineX (int _line)
    {
        // Finds the Game object on every call. Solution cells in row _line are placed with 0 and
        // all others with 1, then the clues are refreshed.
        Game game = FindObjectOfType<Game>();

        for (int x = 0; x < size.x; x++)
        {
            Vector2Int position = new Vector2Int(x, _line);
            
            if (chunks.ContainsKey(position))
            {
                game.Place(position, 0);
            }
            else
            {
                game.Place(position, 1);
            }
        }

        UpdateSides ();
    }

    public void FillLineY (int _line)
    {
        // Same as FillLineX, but down column _line.
        Game game = FindObjectOfType<Game>();

        for (int y = 0; y < size.y; y++)
        {
            Vector2Int position = new Vector2Int(_line, y);
            
            if (chunks.ContainsKey(position))
            {
                game.Place(position, 0);
            }
            else
            {
                game.Place(position, 1);
            }
        }

        UpdateSides ();
    }

    public void Break (Transform _target)
    {
        // Outside play nothing happens, not even the destroy.
        if (!Game.playing) return;

        FindObjectOfType<Game>().Damage();

        Destroy(_target.gameObject);

        Audio.Play("Audio/impactA, Audio/impactB", false, 0.25f);
        Shake ();
    }

    public void Shake ()
    {
        // The int overload of Random.Range excludes its maximum, so each offset is -10 to 9
        // pixels. The tween springs from there back to containerPosition over half a second.
        Vector3 vector = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0);

        Tween.LocalPosition (container, containerPosition + vector, containerPosition, 0.5f, 0, Tween.EaseSpring, Tween.LoopType.None, null, null, true);
    }

    public void FadeClue ()
    {
        if (clues.Count < 1) return;

        // The faded clue, taken to zero alpha over one second, is dropped from the list so it is
        // never picked twice. Once all have faded, calls do nothing until Generate refills the
        // list.
        int index = Random.Range(0, clues.Count);
        Tween.CanvasGroupAlpha (clues[index], 1, 0, 1, 0, Tween.EaseInOutStrong);
        clues.Remove(clues[index]);
    }

    /// <summary>
    /// One run in a clue line: its length, and whether CalculateNumber found it marked correctly.
    /// </summary>
    public class LineData
    {
        public int value;
        public bool completed;

        public LineData (int _value, bool _completed = false)
        {
            value = _value;
            completed = _completed;
        }
    }
}

/*
 * Runs a grid map editor. At start it lists saved .txt maps in a dropdown, loads the block palette
 * and builds one selector button per block. Enter opens a fresh 5x5 map or a saved one, and
 * GenerateBlock turns rows of digit strings into the int grid plus one colored cell object per
 * entry. The static grid, current block, mouse state and palette lists are shared with the cell
 * and selector scripts. Every resize rebuilds rows from the grid, destroys all cells and
 * regenerates them, and Save writes the rows as digit text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapController : MonoBehaviour
{
    public RawImage block;
    public Button colorSelect;
    /// <summary>
    /// Grid of block indices as [row, column]; each entry indexes mapBlock and blockColor and is
    /// stored on disk as one digit character.
    /// </summary>
    public static int[,] map;
    public Dropdown dropdown;
    public GameObject mapContainer;
    public GameObject colorSelectContainer;
    public InputField inputField;
    public GameObject colorInputPanel;
    /// <summary>
    /// Index of the selected block; it starts at 0, which matches the first selector button being
    /// disabled in Start.
    /// </summary>
    public static int currentBlock = 0;
    /// <summary>
    /// True between mouse-down and mouse-up, which lets cells paint on hover while dragging.
    /// </summary>
    public static bool isPressed = false;
    /// <summary>
    /// Parallel lists: entry i holds block i's label and its color, so the two must stay the same
    /// length.
    /// </summary>
    public static List<string> mapBlock = new List<string>();
    public static List<Color> blockColor = new List<Color>();

    void Start()
    {
        block = Resources.Load<RawImage>("block");

        // The Data folder under the game's data path holds the map files and the palette files.
        // FileInfo on a path ending in a slash resolves to that folder, which Create makes if it
        // is missing.
        var dirPath = Application.dataPath + "/Data/";
        new System.IO.FileInfo(dirPath).Directory.Create();

        var mapList = new List<string>(System.IO.Directory.GetFiles(dirPath, "*.txt"));

        for (int i = 0; i < mapList.Count; i++)
        {
            // Strips the folder prefix so options are bare file names, which LoadMap appends back
            // to the same folder.
            mapList[i] = mapList[i].Substring(dirPath.Length);
        }
        // Option 0 is the value Enter checks to start a blank map.
        mapList.Insert(0, "new map");

        dropdown.ClearOptions();
        dropdown.AddOptions(mapList);

        LoadColor();

        for (int i = 0; i < mapBlock.Count; i++)
        {
            var button = Instantiate(colorSelect, colorSelectContainer.transform);
            button.name = string.Format("{0}", i);
            button.GetComponent<Image>().color = blockColor[i];
            button.GetComponentInChildren<Text>().text = mapBlock[i];
            // Stacks the buttons 120 units apart, going down from y = 730.
            button.transform.position = new Vector3(200, 730 - 120 * i);

            // The disabled button marks the current block, which is index 0 at start.
            if (i == 0) button.interactable = false;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) isPressed = true;
        if (Input.GetMouseButtonUp(0)) isPressed = false;
        if (Input.GetKeyDown(KeyCode.Escape)) Application.Quit();
        if (Input.GetKeyDown(KeyCode.S))
        {
            // Shortcuts act only in the editor view, and not while the name field has focus or the
            // color panel is open, so typing S or F into those fields neither saves nor fills.
            if (colorSelectContainer.activeSelf == true && !inputField.isFocused && !colorInputPanel.activeSelf)
            {
                Save();
            }
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            if (colorSelectContainer.activeSelf == true && !inputField.isFocused && !colorInputPanel.activeSelf)
            {
                // F fills every cell with the current block, updating both map and the colors of
                // all cell objects.
                for (var i = 0; i < map.GetLength(0); i++)
                {
                    for (var j = 0; j < map.GetLength(1); j++)
                    {
                        map[i, j] = currentBlock;
                    }
                }

                foreach (Transform block in mapContainer.transform)
                {
                    block.GetComponent<RawImage>().color = blockColor[currentBlock];
                }
            }
        }
    }

    public void Enter()
    {
        dropdown.transform.parent.gameObject.SetActive(false);
        colorSelectContainer.SetActive(true);
        mapContainer.SetActive(true);

        var mapName = dropdown.options[dropdown.value].text;

        if (mapName == "new map")
        {
            // Builds a blank 5x5 grid of five "00000" rows, all block 0.
            var arr = new string[5];

            for (var i = 0; i < arr.Length; i++)
            {
                for (var j = 0; j < arr.Length; j++)
                {
                    arr[i] += "0";
                }
            }

            GenerateBlock(block, mapContainer.transform, arr);
        }
        else
        {
            // Prefilling the name means Save writes back to the same file, whose name already ends
            // in .txt.
            inputField.text = mapName;

            LoadMap(block, mapContainer.transform, mapName);
        }
    }

    public static void LoadColor()
    {
        var path = Application.dataPath + "/Data/mapBlock.txt";

        // With no palette file, six black entries are created and saved at once.
        if (!System.IO.File.Exists(path))
        {
            mapBlock = new List<string>() { "black", "black", "black", "black", "black", "black" };
            blockColor = new List<Color>() { new Color(0, 0, 0), new Color(0, 0, 0), new Color(0, 0, 0), new Color(0, 0, 0), new Color(0, 0, 0), new Color(0, 0, 0) };

            SaveColor();
        }
        else
        {
            var stream = new System.IO.StreamReader(path);
            var data = stream.ReadToEnd().Split(',');
            stream.Close();

            // Expects blockColor.txt to exist whenever mapBlock.txt does, as SaveColor writes
            // both.
            var colorStream = new System.IO.StreamReader(Application.dataPath + "/Data/blockColor.txt");
            var colorData = colorStream.ReadToEnd().Split(',');
            colorStream.Close();

            // Both files end with a comma, so Split yields one empty trailing piece that is
            // skipped; "a,b," gives three pieces and two entries.
            for (var i = 0; i < data.Length - 1; i++)
            {
                mapBlock.Add(data[i]);

                // Each color is "r g b" with components from 0 to 1, as SaveColor writes them.
                var color = colorData[i].Split(' ');
                blockColor.Add(new Color((float)System.Convert.ToDouble(color[0]), (float)System.Convert.ToDouble(color[1]), (float)System.Convert.ToDouble(color[2])));
            }
        }
    }

    public static void SaveColor()
    {
        var data = "";
        var colorData = "";

        // Each entry is followed by a comma, the format LoadColor expects; both files are
        // overwritten.
        for (var i = 0; i < mapBlock.Count; i++)
        {
            data += mapBlock[i] + ",";
            colorData += string.Format("{0} {1} {2},", blockColor[i].r, blockColor[i].g, blockColor[i].b);
        }

        var stream = new System.IO.StreamWriter(Application.dataPath + "/Data/mapBlock.txt");
        stream.Write(data);
        stream.Close();

        var colorStream = new System.IO.StreamWriter(Application.dataPath + "/Data/blockColor.txt");
        colorStream.Write(colorData);
        colorStream.Close();
    }

    public static void LoadMap(RawImage prefab, Transform transform, string mapName)
    {
        var stream = new System.IO.StreamReader(Application.dataPath + "/Data/" + mapName);
        // Save ends every row with "\n", so the last split piece is empty and is dropped:
        // "012\n345\n" gives the rows "012" and "345".
        var data = stream.ReadToEnd().Split('\n');
        stream.Close();

        var arr = new string[data.Length - 1];

        for (var i = 0; i < data.Length - 1; i++)
        {
            arr[i] = data[i];
        }

        GenerateBlock(prefab, transform, arr);
    }

    public static void GenerateBlock(RawImage prefab, Transform transform, string[] mapData)
    {
        int m = mapData.Length;
        // Row width is taken from the first row, so all rows are expected to be equally long.
        int n = mapData[0].Length;

        map = new int[m, n];

        // Fits the larger side into 1000 units; a 5x8 grid gives 125 per cell.
        var blockWidth = 1000f / System.Math.Max(m, n);

        for (var i = 0; i < m; i++)
        {
            for (var j = 0; j < n; j++)
            {
                // Converts a digit character to its value, e.g. '3' to 3, and that value then
                // indexes blockColor.
                map[i, j] = mapData[i][j] - '0';

                var block = Instantiate(prefab, transform);
                // Centers the grid on (960, 540) with row 0 at the top. For a 5x5 grid (width
                // 200), column 0 sits at x = 960 - 500 + 100 = 560 and row 0 at y = 540 + 500 -
                // 100 = 940.
                block.transform.position = new Vector3(960 - blockWidth * n / 2 + blockWidth / 2 + blockWidth * j, 540 + blockWidth * m / 2 - blockWidth / 2 - blockWidth * i);
                // Shrinking each cell by 5 units leaves a gap between neighbors.
                block.rectTransform.sizeDelta = new Vector2(blockWidth - 5, blockWidth - 5);
                block.color = blockColor[map[i, j]];
                block.GetComponent<BlockManager>().position = new int[2] { i, j };
            }
        }
    }

    public void Save()
    {
        var mapName = inputField.text;
        // An empty name focuses the field and saves nothing.
        if (mapName.Length == 0)
        {
            inputField.Select();
            return;
        }

        if (!mapName.EndsWith(".txt")) mapName += ".txt";

        var data = "";

        // Writes one digit per cell and a newline after each row, the format LoadMap reads.
        for (var i = 0; i < map.GetLength(0); i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                data += map[i, j].ToString();
            }
            data += "\n";
        }

        var stream = new System.IO.StreamWriter(Application.dataPath + "/Data/" + mapName);
        stream.Write(data);
        stream.Close();
    }

    public void AddTop()
    {
        // Rebuilds the rows as strings with a new row of zeros at index 0; a 2x3 grid becomes 3x3
        // with the old rows at 1 and 2.
        var arr = new string[map.GetLength(0) + 1];

        for (var i = 0; i < map.GetLength(1); i++)
        {
            arr[0] += "0";
        }

        for (var i = 0; i < map.GetLength(0); i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                arr[i + 1] += map[i, j].ToString();
            }
        }

        // Old cells are destroyed before GenerateBlock creates a full new set, since cells are not
        // reused.
        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void AddRight()
    {
        // Each row gains a trailing "0", which adds a column of block 0 on the right.
        var arr = new string[map.GetLength(0)];

        for (var i = 0; i < map.GetLength(0); i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                arr[i] += map[i, j].ToString();
            }
            arr[i] += "0";
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void AddBottom()
    {
        var arr = new string[map.GetLength(0) + 1];

        for (var i = 0; i < map.GetLength(0); i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                arr[i] += map[i, j].ToString();
            }
        }

        // Fills the last row, empty until now, with one zero per column.
        for (var i = 0; i < map.GetLength(1); i++)
        {
            arr[arr.GetLength(0) - 1] += "0";
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void AddLeft()
    {
        var arr = new string[map.GetLength(0)];

        for (var i = 0; i < map.GetLength(0); i++)
        {
            // The "0" goes first in each row, shifting the existing columns right by one.
            arr[i] += "0";
            for (var j = 0; j < map.GetLength(1); j++)
            {
                arr[i] += map[i, j].ToString();
            }
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void RemoveTop()
    {
        // A grid keeps at least one row, so removal at one row does nothing.
        if (map.GetLength(0) == 1)
            return;

        var arr = new string[map.GetLength(0) - 1];

        for (var i = 0; i < map.GetLength(0) - 1; i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                // Copies rows 1 onward, dropping row 0.
                arr[i] += map[i + 1, j].ToString();
            }
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void RemoveRight()
    {
        // The same one-column minimum applies to column removal.
        if (map.GetLength(1) == 1)
            return;

        var arr = new string[map.GetLength(0)];

        for (var i = 0; i < map.GetLength(0); i++)
        {
            // Stops one column short, dropping the last column.
            for (var j = 0; j < map.GetLength(1) - 1; j++)
            {
                arr[i] += map[i, j].ToString();
            }
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void RemoveBottom()
    {
        if (map.GetLength(0) == 1)
            return;

        var arr = new string[map.GetLength(0) - 1];

        // Copies all but the last row.
        for (var i = 0; i < map.GetLength(0) - 1; i++)
        {
            for (var j = 0; j < map.GetLength(1); j++)
            {
                arr[i] += map[i, j].ToString();
            }
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }

    public void RemoveLeft()
    {
        if (map.GetLength(1) == 1)
            return;

        var arr = new string[map.GetLength(0)];

        for (var i = 0; i < map.GetLength(0); i++)
        {
            // Starting at column 1 drops column 0.
            for (var j = 1; j < map.GetLength(1); j++)
            {
                arr[i] += map[i, j].ToString();
            }
        }

        foreach (Transform child in mapContainer.transform)
        {
            Destroy(child.gameObject);
        }

        GenerateBlock(block, mapContainer.transform, arr);
    }
}

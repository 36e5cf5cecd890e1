// The example's commands and its text screen: the scene's name, the text of each active Text, and
// the board as a grid (@ box, & second box, o trail, . ground, X blockade, # border, 1-6 warps).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Shell
{
    /// <summary>
    /// A swipe moves the touch 300 screen pixels from the centre in the chosen direction.
    /// </summary>
    const float SwipeLength = 300;
    /// <summary>
    /// The order gives priority when two objects round to one cell: a later character wins, so a
    /// box (@) shows over ground (.) and a trail (o) over a blockade (X).
    /// </summary>
    const string Cells = "#.Xo123456&@";

    public const string Usage = "commands: swipe up|down|left|right, key w|a|s|d, tap X Y, click NAME, wait SECONDS, show, help, quit";

    static readonly Dictionary<string, Vector2> directions = new Dictionary<string, Vector2>
    {
        { "up", Vector2.up }, { "down", Vector2.down }, { "left", Vector2.left }, { "right", Vector2.right },
    };

    public static string Boot(string savePath)
    {
        Host.Reset();
        Host.persistentDataPath = savePath;
        Scenes.Register();
        Host.Boot();
        return Screen();
    }

    /// <summary>Runs one command; input commands then run one second of frames. Returns the screen.</summary>
    public static string Run(string line)
    {
        // An empty line leaves words empty, so words[0] throws IndexOutOfRangeException and the
        // catch returns Usage.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Only the input commands (swipe, key, tap, click) fall through to the one-second run
            // below. wait, show and help return at once.
            switch (words[0])
            {
                case "swipe":
                    float x = UnityEngine.Screen.width / 2f, y = UnityEngine.Screen.height / 2f;
                    Vector2 d = directions[words[1]] * SwipeLength;
                    Host.FeedTouch(TouchPhase.Began, x, y);
                    Host.FeedTouch(TouchPhase.Moved, x + d.x, y + d.y);
                    Host.FeedTouch(TouchPhase.Ended, x + d.x, y + d.y);
                    break;
                case "key":
                    Host.FeedKey(words[1]);
                    break;
                case "tap":
                    float tx = float.Parse(words[1], CultureInfo.InvariantCulture), ty = float.Parse(words[2], CultureInfo.InvariantCulture);
                    Host.FeedTouch(TouchPhase.Began, tx, ty);
                    Host.FeedTouch(TouchPhase.Ended, tx, ty);
                    break;
                case "click":
                    if (!Scenes.buttons.TryGetValue(words[1], out var b)) return "no button " + words[1] + " here\n" + Help();
                    // Clicks on a button that is not interactable or lies under an inactive parent
                    // are refused without running any frames.
                    if (!b.button.interactable || !b.button.gameObject.activeInHierarchy) return words[1] + " can't be pressed now\n" + Screen();
                    b.press();
                    break;
                case "wait":
                    Host.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return Screen();
                case "show":
                    return Screen();
                case "help":
                    return Help();
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is KeyNotFoundException || e is FormatException)
        {
            return Usage;
        }
        Host.RunSeconds(1);
        return Screen();
    }

    static string Help()
    {
        // Buttons that cannot be pressed now are shown in parentheses.
        return Usage + "\nbuttons: " + string.Join(" ", Scenes.buttons.Select(p =>
            p.Value.button.interactable && p.Value.button.gameObject.activeInHierarchy ? p.Key : "(" + p.Key + ")"));
    }

    public static string Screen()
    {
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        var cells = new Dictionary<(int x, int y), char>();
        string last = null;
        foreach (GameObject go in Host.SceneObjects())
        {
            // Texts of one name in a row (the level buttons' numbers) share a line.
            if (go.GetComponent<Text>() is Text text && text.text.Length > 0)
            {
                // The first text starts without a newline, a new name starts a new line, and
                // repeats of the same name are joined by spaces.
                screen.Append(go.name == last ? " " : (last == null ? "" : "\n") + go.name + ": ").Append(text.text.Replace("\n", " / "));
                last = go.name;
            }
            char cell = Cell(go);
            if (cell == ' ') continue;
            // World positions are rounded to whole cells, so a box mid-slide at x = 0.6 shows at x
            // = 1.
            var key = ((int)Math.Round(go.transform.position.x), (int)Math.Round(go.transform.position.y));
            if (!cells.TryGetValue(key, out char old) || Cells.IndexOf(cell) > Cells.IndexOf(old)) cells[key] = cell;
        }
        if (last != null) screen.Append('\n');
        if (cells.Count == 0) return screen.ToString();
        int left = cells.Keys.Min(k => k.x), right = cells.Keys.Max(k => k.x);
        // Rows run from the highest y down, so up on screen is up in the world. Gaps between cells
        // print as spaces.
        for (int y = cells.Keys.Max(k => k.y); y >= cells.Keys.Min(k => k.y); y--)
        {
            for (int x = left; x <= right; x++)
                screen.Append(cells.TryGetValue((x, y), out char c) ? c : ' ');
            screen.Append('\n');
        }
        return screen.ToString();
    }

    static char Cell(GameObject go)
    {
        // Any object with a Rigidbody2D counts as a box: tag "Box" gives @, every other tag gives
        // &.
        if (go.GetComponent<Rigidbody2D>() != null) return go.tag == "Box" ? '@' : '&';
        // Only the five-character tags Warp1–Warp6 qualify, and their last character is the digit
        // printed.
        if (go.tag.StartsWith("Warp") && go.tag.Length == 5) return go.tag[4];
        // Names are matched by prefix, so a name that only begins with one of these still counts.
        foreach (var (prefix, cell) in new[] { ("TrailBox", 'o'), ("BlockadeTile", 'X'), ("GroundTile", '.'), ("BoarderTile", '#') })
            if (go.name.StartsWith(prefix)) return cell;
        return ' ';
    }
}

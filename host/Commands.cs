// The start's typed commands, turned into button presses, touches and frames, and the screen
// printed after each.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.UI;

static class Commands
{
    const string Usage = "commands: click <Class>.<method> [number] | drag <column>,<row> ... | key escape | wait <seconds>"
        + " | pause | resume | opponent join|fail|send <code> <value>|leave";

    /// <summary>
    /// Splits the line into words and dispatches on the first word. Every recognised command ends
    /// with a 0.1 second wait, so the printed screen shows its effects. A blank or unknown line
    /// prints Usage and returns without running a frame. A bad number makes int.Parse or
    /// float.Parse throw; Program catches that and prints the message.
    /// </summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. An empty line gives no words, so the
        // switch sees "" and falls to default.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The four opponent cases call the other player's methods on this multiplayer client of
        // the Play Games platform instance.
        RealTimeMultiplayerClient other = PlayGamesPlatform.Instance.RealTime;
        switch (w.Length > 0 ? w[0] : "")
        {
            // For "click A.b 3 4", only the first MonoBehaviour of each active object is matched
            // against type name A, and the first match gets b(3, 4). Extra words must be integers.
            // Any text after a second dot is ignored. Engine.Send does nothing if no method b
            // exists.
            case "click" when w.Length > 1 && w[1].Contains('.'):
                string[] target = w[1].Split('.');
                MonoBehaviour script = Engine.Active().Select(g => g.GetComponent<MonoBehaviour>())
                    .FirstOrDefault(s => s != null && s.GetType().Name == target[0]);
                if (script == null) Console.WriteLine("no active " + target[0]);
                else Engine.Send(script, target[1], w.Skip(2).Select(a => (object)int.Parse(a)).ToArray());
                break;
            // Each word is a 1-based "column,row" pair, turned into a world point by start +
            // (index - 1) * blocksize. For example, with blocksize 0.1, "3,1" gives (start.x +
            // 0.2, start.y). The points become one touch that slides through them in order.
            case "drag" when w.Length > 1:
                GameController game = GameController.i;
                Engine.Drag(w.Skip(1).Select(c => c.Split(',').Select(int.Parse).ToArray())
                    .Select(c => (Vector3)new Vector2(game.start.x + (c[0] - 1) * game.blocksize.x, game.start.y + (c[1] - 1) * game.blocksize.y)).ToArray());
                break;
            case "key" when w.Length == 2 && w[1] == "escape": Engine.Key(KeyCode.Escape); break;
            // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale.
            case "wait" when w.Length == 2: Engine.Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "opponent" when w.Length == 2 && w[1] == "join": other.OpponentJoins(); break;
            case "opponent" when w.Length == 2 && w[1] == "fail": other.OpponentFails(); break;
            case "opponent" when w.Length == 4 && w[1] == "send": other.OpponentSends(int.Parse(w[2]), int.Parse(w[3])); break;
            case "opponent" when w.Length == 2 && w[1] == "leave": other.OpponentLeaves(); break;
            // The return skips the wait below, so a wrong command runs no frames.
            default: Console.WriteLine(Usage); return;
        }
        // Engine.Wait stops half a frame early to absorb float drift. From time t it runs frames
        // until time reaches t + 0.075, which is exactly two 0.05 frames.
        Engine.Wait(0.1f);
    }

    /// <summary>The scene, every active object that shows something, and the grid with lit cells in brackets.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder("== " + Engine.scene + " ==\n");
        // Blocks are listed only as the grid below, so they are taken out of the per-object lines.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("block");
        foreach (GameObject g in Engine.Active().Except(blocks))
        {
            Text text = g.GetComponent<Text>();
            SpriteRenderer picture = g.GetComponent<SpriteRenderer>();
            Toggle toggle = g.GetComponent<Toggle>();
            // Text wins over a sprite, and a sprite wins over a toggle. Newlines are flattened so
            // each object stays on one line. Objects that show only blanks, such as an empty label
            // or a sprite named "", are skipped.
            string shows = text != null ? text.text.Replace("\n", " ") : picture != null ? picture.sprite.name
                : toggle != null ? (toggle.isOn ? "[x]" : "[ ]") : "";
            if (shows.Trim() != "") s.Append(g.name + ": " + shows + "\n");
        }
        // Scenes without active blocks, such as Menu, print no grid.
        if (blocks.Length == 0) return s.ToString();
        GameController game = GameController.i;
        // A cell that no block covers stays null. string.Concat treats null as empty, so that row
        // comes out shorter.
        string[,] cells = new string[game.n, game.n];
        // Only these two colours count as unlit; any other sprite colour puts the cell's text in
        // brackets.
        Color white = new Color32(255, 255, 255, 255), grey = new Color32(245, 245, 245, 255);
        foreach (blockcontroll b in blocks.Select(g => g.GetComponent<blockcontroll>()))
        {
            // This inverts the drag formula but stays 0-based: x = start.x + 0.2 with blocksize
            // 0.1 rounds to 2, which prints under column 3. Blocks must lie inside the n by n
            // grid, or the array index throws.
            int column = (int)Math.Round((b.transform.position.x - game.start.x) / game.blocksize.x);
            int row = (int)Math.Round((b.transform.position.y - game.start.y) / game.blocksize.y);
            bool lit = !b.blocksprite.color.Equals(white) && !b.blocksprite.color.Equals(grey);
            // A one-character text fills three characters, the same width as each header column
            // built below (the number padded to 2, then a space).
            cells[row, column] = lit ? "[" + b.blocktext.text + "]" : " " + b.blocktext.text + " ";
        }
        s.Append("   " + string.Concat(Enumerable.Range(1, game.n).Select(c => c.ToString().PadLeft(2) + " ")) + "\n");
        for (int row = 0; row < game.n; row++)
            s.Append((row + 1).ToString().PadLeft(3) + string.Concat(Enumerable.Range(0, game.n).Select(c => cells[row, c])) + "\n");
        return s.ToString();
    }
}

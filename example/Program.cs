// The host's device and player: starts the scene, then reads one command a line from standard
// input and runs frames after each (see README.md for the commands).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the built scene and turns each text command into simulated input or engine calls, followed
/// by a fixed number of engine frames, so every command leaves the scene in a settled, observable
/// state.
/// </summary>
public class Host
{
    public readonly Scene Scene;

    public Host(string dataPath)
    {
        // Makes sure the data folder exists before Scene.Build points
        // Application.persistentDataPath at it; if the folder already exists, the call does
        // nothing.
        Directory.CreateDirectory(dataPath);
        Scene = Scene.Build(dataPath);
        // Two frames run before the first command is read, so that command meets a scene that has
        // already been stepped since activation.
        Frames(2);
    }

    /// <summary>
    /// Each iteration steps the engine once; a count of zero or less runs no frame at all.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; ++i) EngineLoop.RunFrame();
    }

    /// <summary>
    /// Parses with the invariant culture so "0.5" reads the same whatever the machine's locale;
    /// malformed text throws FormatException, which Run does not catch.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        // A null separator splits on any whitespace, and RemoveEmptyEntries collapses runs of it,
        // so "  touch  10 20 " gives exactly three words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // A blank line is a no-op that keeps the read loop going, without checking whether a quit
        // was requested.
        if (words.Length == 0) return true;
        switch (words[0])
        {
            // A tap is Began then Ended at the same point, each in its own frame; any other word
            // count falls through to the unknown-command message.
            case "touch" when words.Length == 3:
                Touch(TouchPhase.Began, Number(words[1]), Number(words[2]));
                Touch(TouchPhase.Ended, Number(words[1]), Number(words[2]));
                break;
            // The last two numbers are an offset, not an end point: "drag 100 200 50 -20" begins
            // at (100,200), then moves and ends at (150,180), over three frames.
            case "drag" when words.Length == 5:
                float x = Number(words[1]), y = Number(words[2]);
                Touch(TouchPhase.Began, x, y);
                Touch(TouchPhase.Moved, x + Number(words[3]), y + Number(words[4]));
                Touch(TouchPhase.Ended, x + Number(words[3]), y + Number(words[4]));
                break;
            case "click" when words.Length >= 2:
                // The name is the rest of the line, so names with spaces work: "click  Option Tab"
                // trims to "click  Option Tab", Substring(6) gives " Option Tab", and the final
                // Trim gives "Option Tab".
                Click(line.Trim().Substring(6).Trim());
                Frames(1);
                break;
            // Only F1 and F2 match here; any other key, or a missing key, falls through to the
            // unknown-command message.
            case "key" when words.Length == 2 && (words[1] == "F1" || words[1] == "F2"):
                Input.SetKeyDown(words[1] == "F1" ? KeyCode.F1 : KeyCode.F2);
                Frames(1);
                break;
            case "wait" when words.Length == 2:
                // Converts seconds to a frame count at the fixed timestep: with a fixedDeltaTime
                // of 0.02, "wait 1" runs 50 frames; a negative time runs none.
                Frames((int)Math.Round(Number(words[1]) / Time.fixedDeltaTime));
                break;
            case "pause":
            case "resume":
                EngineLoop.ApplicationPause(words[0] == "pause");
                Frames(1);
                break;
            case "quit":
                EngineLoop.ApplicationQuit();
                return false;
            // Prints the current scene without running a frame, so the output reflects the state
            // left by the previous command.
            case "screen":
                Console.Write(Screen());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        // After the frames a command ran, reports whether the game itself asked to quit during
        // them.
        return !Application.QuitRequested;
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        // Sets one touch phase and steps one frame, so each phase is seen by the game in its own
        // update.
        Input.SetTouch(phase, new Vector2(x, y));
        Frames(1);
    }

    /// <summary>The UI's click: a Button's onClick, or a Toggle flipped, when active and interactable.</summary>
    static void Click(string name)
    {
        // GameObject.Find only returns an active object, so a hidden button counts as nothing to
        // click; if several objects share the name, only one of them is used.
        GameObject target = GameObject.Find(name);
        Selectable selectable = target != null ? target.GetComponent<Selectable>() : null;
        // A Toggle is flipped by setting isOn, which raises its onValueChanged listeners as a real
        // click would.
        if (selectable == null || !selectable.interactable)
            Console.WriteLine("nothing to click: " + name);
        else if (selectable is Button button)
            button.onClick.Invoke();
        else if (selectable is Toggle toggle)
            toggle.isOn = !toggle.isOn;
    }

    /// <summary>Every active object in hierarchy order with what a player would see of it.</summary>
    public string Screen()
    {
        var text = new StringBuilder();
        // Starts from the camera's parent, which is the scene root built by Scene.Create; the
        // particle prefabs are detached from that root and so never appear.
        Describe(Scene.Camera.transform.parent, 0, text);
        return text.ToString();
    }

    void Describe(Transform t, int depth, StringBuilder text)
    {
        // An inactive object is skipped together with its whole subtree, matching what a player
        // can see.
        if (!t.gameObject.activeInHierarchy) return;
        // Each level of depth indents by two spaces, so the printout mirrors the hierarchy.
        text.Append(' ', 2 * depth).Append(t.gameObject.name);
        if (t.GetComponent<Text>() is Text label) text.Append(" text \"").Append(label.text).Append('"');
        // Images without a sprite are left out; the scale prints with up to two decimals, so 1
        // prints "1" and 0.5 prints "0.5".
        if (t.GetComponent<Image>() is Image image && image.sprite != null)
            text.Append(" image ").Append(image.sprite.name).Append(" scale ").Append(t.localScale.x.ToString("0.##")).Append('x').Append(t.localScale.y.ToString("0.##"));
        if (t.GetComponent<Button>() is Button button) text.Append(button.interactable ? " button" : " button locked");
        if (t.GetComponent<Toggle>() is Toggle toggle) text.Append(toggle.isOn ? " toggle on" : " toggle off");
        if (t.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite.enabled) text.Append(" sprite ").Append(sprite.sprite.name);
        if (t.GetComponent<Scr_Block>() != null)
        {
            // Blocks are reported at their screen position, rounded to whole pixels, so the
            // coordinates can be passed straight back to "touch" or "drag".
            Vector3 p = Scene.Camera.WorldToScreenPoint(t.position);
            text.Append(" block at (").Append(Math.Round(p.x)).Append(", ").Append(Math.Round(p.y)).Append(") material ")
                .Append(t.GetComponent<MeshRenderer>().sharedMaterial.name);
        }
        text.AppendLine();
        // Recursion is depth-first in sibling order, which is the hierarchy order that Screen
        // promises.
        for (int i = 0; i < t.childCount; ++i) Describe(t.GetChild(i), depth + 1, text);
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        // Without an argument, the save data lives in a "save" folder relative to the working
        // directory.
        var host = new Host(args.Length > 0 ? args[0] : "save");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoes each command before its output, so a transcript pairs every result with the
            // line that caused it.
            Console.WriteLine("> " + line);
            if (!host.Run(line)) return;
        }
        // Reaching the end of input without a "quit" still tells the engine the application is
        // quitting.
        EngineLoop.ApplicationQuit();
    }
}

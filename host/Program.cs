// The host example: does the engine's part for the game. It loads the game through the start
// (GameScene), steps frames at 1/45 s, feeds the player's input typed on stdin and prints what
// happens (the engine's log, opened URLs, ads, purchases and sign-in reports come out as they occur).
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Program
{
    /// <summary>
    /// One frame lasts 1/45 s, about 0.022 s, and "wait" divides seconds by it. So "wait 2" runs 90
    /// frames.
    /// </summary>
    const float FrameTime = 1f / 45f;

    public static int Main(string[] args)
    {
        // Each flag reads the word after it, and ++i skips that word. Stopping at i + 1 < Length
        // ignores a trailing flag that has no value, and unknown words are skipped.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") Application.persistentDataPath = args[++i];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
        }

        GameScene.Load();
        // Runs one frame after loading so the scene has stepped once before the first command is
        // read.
        Frames(1);

        string line;
        // The loop ends when the game quits during a frame or when stdin runs out. The quit check
        // comes first, so no further line is read after quitting.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without being echoed.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            // The echo rejoins the words, so repeated spaces in the input show as single spaces.
            Console.WriteLine("> " + string.Join(" ", words));
            if (words[0] == "quit") break;
            // A failing command, such as one with a missing argument (index out of range) or a bad
            // number (format error), prints its message and the loop goes on to the next line.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        return 0;
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Frames((int)Math.Round(Number(words[1]) / FrameTime));
                break;
            case "tap":
                // Coordinates are fractions of the screen, so "tap 0.5 0.5" hits the centre.
                Input.Tap(new Vector3(Number(words[1]) * Screen.width, Number(words[2]) * Screen.height));
                Frames(1);
                break;
            case "click":
                // N is 1-based and defaults to the first match. Matches follow the order
                // FindObjectsOfType returns, and a name matches any button whose path ends with
                // it.
                int nth = words.Length > 2 ? int.Parse(words[2]) : 1;
                Button button = Buttons().Where(b => Path(b.transform).EndsWith(words[1])).Skip(nth - 1).FirstOrDefault();
                if (button == null) { Console.WriteLine("no active button " + words[1]); return; }
                button.Tap();
                Frames(1);
                break;
            case "back":
                Input.PressEscape();
                Frames(1);
                break;
            case "swipe":
                // Uses the first scroll snap found. If there is none, First throws and Main prints
                // the error.
                UnityEngine.Object.FindObjectsOfType<HorizontalScrollSnap>().First().GoToScreen(int.Parse(words[1]));
                Frames(1);
                break;
            case "focus":
                Engine.SendFocus(words[1] == "on");
                Frames(1);
                break;
            case "screen":
                PrintScreen();
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, tap X Y, click NAME [N], back, swipe PAGE, focus on|off, screen, quit");
                break;
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Frames(int count)
    {
        for (int i = 0; i < count && !Application.isQuitting; i++) Engine.Step(FrameTime);
    }

    static void PrintScreen()
    {
        Console.WriteLine($"state: ui {UIManager.instance.curUIState}, game {LevelManager.instance.gameState}, score {(int)PlayerManager.instance.curScore}, coins {PlayerManager.instance.playerCoins}");
        var panels = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.transform.parent == UIManager.instance.transform);
        Console.WriteLine("panels: " + string.Join(", ", panels.Select(p => p.name)));
        Console.WriteLine("buttons: " + string.Join(", ", Buttons().Select(b => b.name).Distinct()));
        foreach (TMP_Text text in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            // Skips empty texts and texts faded to alpha 0.01 or below, such as a text set to
            // alpha 0 only for measuring.
            if (text.color.a > 0.01f && !string.IsNullOrEmpty(text.text))
                Console.WriteLine("  " + Path(text.transform) + ": " + text.text.Replace("\n", " / "));
        }
    }

    /// <summary>The buttons a finger can hit: active and not scaled to nothing.</summary>
    static Button[] Buttons() => UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.transform.lossyScale.x != 0).ToArray();

    /// <summary>
    /// The root object's own name is left out. An object C under B under root A gets the path
    /// "B/C".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? "" : Path(t.parent) is var p && p.Length > 0 ? p + "/" + t.name : t.name;
}

/*
 * Drives the game from a text script instead of a player. Optional "--user name" arguments set the
 * local player name. Then the scenes are registered, Main_Menu is loaded and one frame runs. After
 * that, each non-blank line of standard input that does not start with # is echoed and passed to
 * Run. Run maps a few fixed verbs to Engine calls and treats any other first word as Type.Method,
 * which Click resolves by reflection. A failing command prints its message and the loop carries
 * on, until input ends or Engine.quit becomes true.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part. Loads Main_Menu, then reads one command a line from
/// standard input until its end.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 2 && args[0] == "--user")
        {
            PlayGamesPlatform.localPlayerName = args[1];
        }
        Scenes.Register();
        // Every scene load prints the scene name and draws gizmos, so the output shows scene
        // changes caused by any command.
        Engine.sceneLoaded += scene =>
        {
            Console.WriteLine("[scene " + scene + " loaded]");
            Engine.DrawGizmos();
        };
        Engine.Load("Main_Menu");
        // Advancing one frame after Load lets the new scene run once before the first command is
        // read.
        Engine.Frame();

        string line;
        // Engine.quit is tested before ReadLine, so a command that quits the game stops the loop
        // without reading another line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries drops the empty words that repeated spaces would give, so "key
            // Space" becomes ["key", "Space"].
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                // MethodInfo.Invoke wraps exceptions thrown by the game in
                // TargetInvocationException, so the inner exception holds the game's own message.
                Console.WriteLine("Command failed: " + (e.InnerException ?? e).Message);
            }
        }
        if (!Engine.quit)
        {
            Application.Quit();
        }
    }

    static void Run(string[] words)
    {
        // A verb given too few words throws IndexOutOfRangeException, which Main reports. Number
        // words use the invariant culture, so "0.5" parses the same under any locale.
        switch (words[0])
        {
            case "key":
                // Enum.Parse is case-sensitive here, so the key name must match the KeyCode member
                // exactly.
                Engine.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Frame();
                break;
            case "axis":
                Engine.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "tilt":
                Engine.Tilt(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "load":
                Engine.Load(words[1]);
                Engine.Frame();
                break;
            case "show":
                // GameObject.Find returns null when no active Canvas exists, and the ".transform"
                // access then throws, which Main reports.
                Show(GameObject.Find("Canvas").transform, 0);
                break;
            case "prefs":
                foreach (var p in Engine.Prefs())
                    Console.WriteLine("  " + p.Key + " = " + p.Value);
                break;
            default:
                // For example, "A.B 3" calls B with 3 on the first active A, while "A.B" alone
                // calls the parameterless B.
                Click(words[0], words.Length > 1 ? words[1] : null);
                Engine.Frame();
                break;
        }
    }

    /// <summary>
    /// A button: calls Type.Method on the first active behaviour of that type.
    /// </summary>
    public static void Click(string command, string arg)
    {
        string[] parts = command.Split('.');
        // The type is looked up by simple name in the assembly that holds Menu_Manager; First
        // throws if none matches, so an unknown type fails the command.
        Type type = typeof(Menu_Manager).Assembly.GetTypes().First(t => t.Name == parts[0]);
        // FindObjectOfType finds only an active object, so a behaviour whose GameObject is
        // inactive counts as absent.
        UnityEngine.Object target = UnityEngine.Object.FindObjectOfType(type);
        if (target == null)
            throw new InvalidOperationException("no active " + parts[0]);
        // The overload is chosen by name and by parameter count, zero or one. A command word with
        // no dot makes parts[1] throw.
        MethodInfo method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length == (arg == null ? 0 : 1));
        // The argument text is converted to the parameter's type with the invariant culture, e.g.
        // "2" becomes int 2 for an int parameter.
        object[] values = arg == null ? null : new object[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        method.Invoke(target, values);
    }

    static void Show(Transform t, int depth)
    {
        foreach (Transform child in t)
        {
            // activeSelf tests only the child's own flag; skipping an inactive child also skips
            // its whole subtree.
            if (!child.gameObject.activeSelf)
                continue;
            Text text = child.GetComponent<Text>();
            Button button = child.GetComponent<Button>();
            // Each level indents two more spaces, starting at two. Text content follows a colon,
            // and disabled buttons are marked.
            Console.WriteLine(new string(' ', 2 * depth + 2) + child.name + (text != null ? ": " + text.text : "") + (button != null && !button.interactable ? " (not interactable)" : ""));
            Show(child, depth + 1);
        }
    }
}

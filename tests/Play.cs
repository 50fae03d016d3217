/*
 * Runs the game the way a player would: it resets the engine, loads scenes, clicks named commands,
 * and advances frames or seconds. It also reads back objects, texts, preferences and log lines for
 * the tests. New must come before any preference is seeded, and Load must follow, so that start-up
 * code sees the seeded values.
 */
using System.Linq;
using System.Reflection;
using FENLANO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the start does: its scenes, the player's clicks, keys and frames.
/// </summary>
static class Play
{
    /// <summary>
    /// Registers the scenes once, before any helper can load one.
    /// </summary>
    static Play()
    {
        Scenes.Register();
    }

    public static void New(string user = null)
    {
        Engine.Reset();
        PlayGamesPlatform.localPlayerName = user;
        PlayGamesPlatform.reported.Clear();
        // The private static store controller is cleared through reflection. A store set up by an
        // earlier test therefore cannot carry over into the next one.
        typeof(In_App_Purchase_Manager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    public static void Load(string scene = "Main_Menu")
    {
        Engine.Load(scene);
        // One frame after the load lets start-up code run before a test asserts anything.
        Engine.Frame();
    }

    public static void Start(string scene = "Main_Menu")
    {
        New();
        Load(scene);
    }

    public static void Click(string command, object arg = null)
    {
        // Arguments are passed as text, so 1 becomes "1" and true becomes "True".
        Program.Click(command, arg == null ? null : arg.ToString());
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    public static T Get<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    public static GameObject Obj(string name)
    {
        // Last picks the newest object with that name, which matters when a reload leaves earlier
        // objects of the same name in the list.
        return Engine.objects.Last(g => g.name == name);
    }

    public static bool Shown(string name)
    {
        return Obj(name).activeInHierarchy;
    }

    public static string Text(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    public static int Pref(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static bool Logged(string line)
    {
        return Engine.log.Any(l => l.Contains(line));
    }

    /// <summary>
    /// From the menu through the garage to a level, as far as GO.
    /// </summary>
    public static void ToRace(int level)
    {
        New();
        // The level's unlock key is set before the load, so ApplyLevel accepts any level number.
        PlayerPrefs.SetInt("LV" + level + "_UL", 1);
        Load();
        Click("Main_Menu_Manger.Play");
        Click("Garage_Manager.GoNextToCharacterSelection");
        Click("Garage_Manager.GoNextToCharacterSelection");
        Click("Level_Manager.ApplyLevel", level);
        // 3.2 seconds covers the countdown, so the race is at GO when the helper returns.
        Wait(3.2f);
    }
}

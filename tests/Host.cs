using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the engine's part for the tests: a fresh engine and save folder, and scenes built from a lambda.</summary>
static class Host
{
    /// <summary>Resets the engine and the scripts' static state, and points persistentDataPath at an empty folder.</summary>
    public static string Fresh()
    {
        Engine.Reset();
        StaticVariables.princessShown = false;
        Screen.height = 480;
        string dir = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = dir;
        return dir;
    }

    /// <summary>Builds a scene the way a scene load does and returns it loaded.</summary>
    public static void Load(string name, Action build)
    {
        Engine.Scenes[name] = build;
        Application.LoadLevel(name);
    }
}

static class Scene
{
    /// <summary>The game's first scene (the kept managers) and one frame, then the named scene.</summary>
    public static void Open(string name, Action build)
    {
        Engine.Scenes["start"] = Level.Managers;
        Application.LoadLevel("start");
        Engine.Frame();
        Host.Load(name, build);
    }

    public static T Make<T>(string name, GameObject parent = null, float x = 0, float y = 0) where T : Component
    {
        return Level.Make(name, "Untagged", parent, x, y, typeof(T)).GetComponent<T>();
    }

    /// <summary>A tap on a collider, as the engine sends it.</summary>
    public static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The save file as it is on disk now.</summary>
    public static PlayerSaveData Saved() { return PlayerSave.PlayerPrefsSerializer.Load(Path.Combine(Application.persistentDataPath, "data.xml")); }

    public static Collider2D Hit(string name) { return GameObject.Find(name).GetComponent<BoxCollider2D>(); }
    public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
    public static bool Trigger(string name, string trigger) { return GameObject.Find(name).GetComponent<Animator>().GetBool(trigger); }
}

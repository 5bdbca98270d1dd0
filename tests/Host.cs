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

    public static T Add<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent != null) go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    public static GameObject Save()
    {
        return Add<PlayerSave>("PlayerSave", "PlayerSave").gameObject;
    }
}

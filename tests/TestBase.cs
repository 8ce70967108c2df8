using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine and its own persistentDataPath.</summary>
public abstract class TestBase : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected TestBase()
    {
        Engine.Reset();
        Application.persistentDataPath = dir;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dir))
            Directory.Delete(dir, true);
    }

    protected Host host;

    /// <summary>Starts the example's host (scene 0) in this test's data folder.</summary>
    protected Host Start()
    {
        return host = new Host(dir);
    }

    /// <summary>Sends input lines to the host, as a user would type them.</summary>
    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
            host.Run(line);
    }

    protected string Profil(int i, string file) => Path.Combine(dir, "Saves", "Profil" + i, file);

    /// <summary>A component on its own object; an inactive object keeps it from waking.</summary>
    protected static T Make<T>(bool active = true) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(active);
        return go.AddComponent<T>();
    }
}

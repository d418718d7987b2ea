/*
 * Gives each test one isolated game run: a uniquely named temporary save folder handed to
 * Play.Game.Setup with a callback that appends every output line to a buffer, an optional first
 * scene, and helpers to run steps, write and read save files and look up scene objects. Dispose
 * resets the engine and then deletes the folder.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One game run for a test: a fresh save folder, the example's scenes, the output kept.</summary>
public sealed class Run : IDisposable
{
    readonly StringBuilder output = new StringBuilder();
    public readonly string Save = Path.Combine(Path.GetTempPath(), "hockey-test-" + Guid.NewGuid().ToString("N"));

    public Run(string scene = null)
    {
        Play.Game.Setup(Save, line => output.AppendLine(line));
        if (scene != null) Play.Game.Load(scene);
    }

    public string Output => output.ToString();
    public void Steps(string steps) => Play.Game.Run(steps);
    public void Load(string scene) => Play.Game.Load(scene);
    public void File(string name, string content) => System.IO.File.WriteAllText(Path.Combine(Save, name), content);
    /// <summary>
    /// Returns null when the file is absent, so tests can assert that a value was never saved.
    /// </summary>
    public string Read(string name) => System.IO.File.Exists(Path.Combine(Save, name)) ? System.IO.File.ReadAllText(Path.Combine(Save, name)) : null;
    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    public void Dispose()
    {
        Engine.Reset();
        // DirectoryNotFoundException derives from IOException, so a folder that was never written
        // is ignored as well.
        try { Directory.Delete(Save, true); } catch (IOException) { }
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh, as the example host does, with its own save folder, and ends
/// with no exception thrown by the game's code.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "racing-tests", Path.GetRandomFileName());

    protected GameTest()
    {
        Host.Boot(SaveDir);
    }

    protected static DataManager Data { get { return DataManager.Instance; } }

    protected static void Wait(float seconds) { Host.Wait(seconds); }

    protected static void Click(string name) { Assert.True(Host.Click(name), "no active button " + name); }

    protected static string Text(string name) { return Host.Text(name); }

    public void Dispose()
    {
        if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        Assert.Empty(Engine.Exceptions);
    }
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine world and data folder per test; the game boots as the player loads its first scene.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "hoopsmash-test-" + Guid.NewGuid().ToString("N"));

    protected readonly EvrarioServer.Backend m_backend = new EvrarioServer.Backend();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("HOOPSMASH_DATA", m_dataPath);
        EngineHost.Reset();
        m_backend.Start();
    }

    /// <summary>
    /// Ends the running game (as quitting does) and loads the first scene again on the same save data,
    /// the game's server setting pointing at this test's backend or at the URL given.
    /// </summary>
    protected void Boot(string url = null)
    {
        EngineHost.Reset();
        Resources.Load<Evrario.ServerSettings>("Settings/Server").url = url ?? m_backend.Url;
        EngineHost.LoadScene("Main");
        EngineHost.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds; the backend answers on other threads, so this waits up to ten seconds.
    /// </summary>
    protected static void RunUntil(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!condition() && DateTime.Now < end)
        {
            EngineHost.Frame();
            System.Threading.Thread.Sleep(2);
        }
        Assert.True(condition());
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        m_backend.Stop();
        if (Directory.Exists(m_dataPath))
        {
            Directory.Delete(m_dataPath, true);
        }
    }
}

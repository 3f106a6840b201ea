using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine world and data folder per test; the game boots as the player loads its first scene.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "hoopsmash-test-" + Guid.NewGuid().ToString("N"));

    protected readonly EvrarioServer.Backend m_backend = new EvrarioServer.Backend();

    // On level 1 the rings' smashable parts all pass under the ball between 1.75 and 1.97 seconds
    // of spin; before 0.3 seconds every ring after the full-smash one is solid there.
    protected const float ALL_SMASHABLE_TIME = 1.85f;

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
        // A new process starts with no quest on a mission card.
        typeof(Evrario.QuestSystemEvrario).GetField("s_currentQuest", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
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

    protected static void Tap(string name)
    {
        GameObject.Find(name).GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
    }

    /// <summary>
    /// Taps play and smashes level 1 to its finish in one hold (9 rings in one combo, 250 points).
    /// </summary>
    protected static void CompleteLevelOne()
    {
        Tap("PlayButton");
        RunUntil(() => RingTimer.Instance.GetTime() >= ALL_SMASHABLE_TIME);
        EngineHost.SetHeld(true);
        RunUntil(() => UnityEngine.Object.FindObjectOfType<LevelCompleteUI>() != null);
        EngineHost.SetHeld(false);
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

/*
 * Covers the game's traffic with the test backend: player creation and game settings, the
 * forced-upgrade popup, level and palette caching, cached answers before live ones, and
 * network-loss tracking. m_backend logs each request as a line, and the tests search those lines
 * to see what was sent.
 */
using System.Collections;
using System.Linq;
using Core.Utils;
using Evrario;
using EvrarioRequests;
using HoopSmashRequest;
using HoopSmashServerObject;
using UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : GameTest
{
    [Fact]
    public void ANewPlayerIsCreatedAndGetsTheGameSettings()
    {
        Boot();
        // The new player gets id p1, and the settings request is sent with it.
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings());

        HoopSmashGameSettings settings = (HoopSmashGameSettings)HoopSmashGameSettingsManager.Instance.GetGameSettings();
        Assert.Equal(20, settings.levelSettings.excessLevelsNumHoops);
        Assert.Equal(1500, settings.gameplaySettings.shieldSettings.appearDelay);
        Assert.Equal("p1", MonoSingleton<PlayerHandler>.Instance.GetPlayerID());
        Assert.Contains("GET game/settings player=p1 -> 200", m_backend.Log);

        // A returning player keeps the saved id and is not created again.
        int linesBefore = m_backend.Log.Count;
        Boot();
        // The second boot reuses the saved player id, so player/new appears only once across both
        // boots.
        HoopSmashGameSettingsManager.Instance.GetGameSettings();
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings());
        Assert.Contains("GET game/settings player=p1 -> 200", m_backend.Log.Skip(linesBefore));
        Assert.Equal(1, m_backend.Log.Count(line => line.Contains("player/new")));
    }

    [Fact]
    public void ANewerRequiredVersionShowsTheForceUpgradePopupOnceAndItOpensTheStore()
    {
        // A required version of 9.0 is newer than the client, so the popup shows and its button
        // opens the store address.
        m_backend.RequiredClientVersion = "9.0";
        Boot();
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings());

        Assert.Single(Object.FindObjectsOfType<PopupForceUpgrade>());
        GameObject.Find("UpgradeButton").GetComponent<Button>().onClick.Invoke();
        Assert.Contains("market://details?id=com.samplegames.hoopsmash", EngineHost.OpenedUrls);
    }

    [Fact]
    public void LevelsAndPalettesAreFetchedAtBootAndTheNextStartWithoutTheBackendUsesTheCache()
    {
        Boot();
        RunUntil(() => LevelManager.Instance.GetLevelDataForCurrentLevel() != null);
        Level first = LevelManager.Instance.GetLevelDataForCurrentLevel();
        Assert.Equal("level_1", first.objectID);
        Assert.Equal(4, LevelManager.Instance.GetChunkFromID("chunk_hard_1").hoops.Length);
        // Waiting for the palettes request and one more frame lets the fetched data settle before
        // the backend is stopped.
        RunUntil(() => m_backend.Log.Any(line => line.Contains("GET hoopsmash/palettes")));
        EngineHost.Frame();

        m_backend.Stop();
        Boot();
        // With the backend stopped, the level comes from the cache at once, and the failing
        // requests set NetworkLoss.
        Assert.Equal("level_1", LevelManager.Instance.GetLevelDataForCurrentLevel().objectID);
        RunUntil(() => HoopSmashServer.Instance.NetworkLoss);
    }

    [Fact]
    public void ACachedAnswerComesBeforeTheLiveOneOnlyWhileYoungerThanTheTimeout()
    {
        Boot();
        RunUntil(() => LevelManager.Instance.GetLevelDataForCurrentLevel() != null);

        ResponseObjectHandler cached = null;
        int live = 0;
        // A cache timeout of 0 gives no cached answer. With 60000 the cached levels come back
        // synchronously, before the live answer, and both calls still get a live answer.
        LevelRequest.GetLevels(new BaseOptions { cacheTimeOut = 0 }, null, null, null, answer => live++, answer => cached = answer);
        Assert.Null(cached);
        LevelRequest.GetLevels(new BaseOptions { cacheTimeOut = 60000 }, null, null, null, answer => live++, answer => cached = answer);
        Assert.Equal("level_1", cached.GetHitFromIndex<Level>(0).objectID);
        RunUntil(() => live == 2);
    }

    [Fact]
    public void AnUnreachableBackendIsANetworkLossUntilItAnswersAgainAndOfflineFailsAtOnce()
    {
        Hashtable error = null;
        // Port 1 on the loopback address gets no answer, so the error code is 0 and NetworkLoss is
        // set.
        Boot("http://127.0.0.1:1");
        LevelRequest.GetLevels(new BaseOptions(), null, null, answer => error = answer, null, null);
        RunUntil(() => error != null);
        Assert.Equal(0, error["code"]);
        Assert.True(HoopSmashServer.Instance.NetworkLoss);

        // Points the server settings at the live backend, and one answered request then clears
        // NetworkLoss.
        Resources.Load<ServerSettings>("Settings/Server").url = m_backend.Url;
        bool answered = false;
        LevelRequest.GetLevels(new BaseOptions(), null, null, null, answer => answered = true, null);
        RunUntil(() => answered);
        Assert.False(HoopSmashServer.Instance.NetworkLoss);

        error = null;
        EngineHost.Reachability = NetworkReachability.NotReachable;
        // With no reachability the request fails synchronously, without waiting for frames.
        LevelRequest.GetLevels(new BaseOptions(), null, null, answer => error = answer, null, null);
        Assert.Equal(0, error["code"]);
    }

}

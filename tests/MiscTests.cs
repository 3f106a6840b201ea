/*
 * Exercises game parts that are reached only by direct calls: the share-moment popup, the postcard
 * and upgrade servers, saved analytics pages, the asset download manager, the world capture
 * camera, the Arabic text fixer, threaded waits, text file reading, the mini debug console and the
 * flare rotator. Most tests first call Boot from the GameTest base. They then move time forward
 * with EngineHost frames or wait with RunUntil. The base's m_backend answers the requests and
 * records analytics events and log lines, which the tests compare. Receiver turns delegate
 * callbacks into strings, so the order of answers can be asserted as one list.
 */
#define CANDIDATE_DEBUG
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArabicSupport;
using Core.AssetDownload;
using Evrario;
using Evrario.Utils;
using LanneVik;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utils_Project;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The first commit's parts that no screen reaches, each through a direct call.
/// </summary>
public class MiscTests : GameTest
{
    /// <summary>
    /// Implements both server delegates and records each callback as a string, so the kind and
    /// order of answers can be checked as plain lists.
    /// </summary>
    private class Receiver : PostcardServer.IDelegate, UpgradesServer.IDelegate
    {
        public List<string> postcards = new List<string>();
        public List<string> upgrades = new List<string>();

        public void GetPostcardsSuccess(ResponseObjectHandler objHandler)
        {
            // Records the objectID of the first hit in a successful postcard answer.
            postcards.Add(objHandler.GetHitFromIndex<PostcardData>(0).objectID);
        }

        public void GetPostcardsFail(Hashtable error)
        {
            postcards.Add("failed");
        }

        public void GotUpgrades(EvrarioUpgrade[] upgrades, bool cached)
        {
            // A null array marks a failed request. Otherwise the client IDs are joined with commas
            // and tagged by the cached flag: shield and combo from the cache give "shield,combo
            // cached".
            this.upgrades.Add(upgrades == null ? "failed" : string.Join(",", upgrades.Select(upgrade => upgrade.clientID)) + (cached ? " cached" : " live"));
        }
    }

    [Fact]
    public void TheShareMomentSnapsToTheNearestCellSharesItsPictureAndClosesOnAnOutsideTap()
    {
        Boot();
        AndroidNativeShare.Shares.Clear();
        // Shows the popup for a score of 120. The second ShareCell is the one whose text carries
        // the score.
        PopupShareMoment popup = PopupShareMoment.ShowPopup(120, "https://hoopsmash.example/share");
        Assert.Equal("120", popup.GetComponentsInChildren<ShareCell>()[1].GetComponentInChildren<Text>().text);

        // Dragged 500 left: the second cell (600 wide, 40 apart) is nearer.
        Transform content = popup.transform.Find("ScrollView/Viewport/Content");
        content.localPosition = new Vector3(-500f, 0f, 0f);
        // Cell n sits at -640n because cells are 600 wide with a 40 gap. From -500, cell 0 is 500
        // away and cell 1 is 140 away, so ending the drag snaps to -640.
        popup.GetComponentInChildren<ShareMomentScrollView>().OnEndDrag();
        // Fifteen frames give the snap time to settle before the position is checked.
        for (int i = 0; i < 15; i++)
        {
            EngineHost.Frame();
        }
        Assert.Equal(-640f, content.localPosition.x);

        // Sending hands the link and a 600x900 picture to the native share stub, then closes the
        // popup, which RunUntil waits for.
        popup.transform.Find("SendButton").GetComponent<Button>().onClick.Invoke();
        RunUntil(() => popup == null);
        Assert.Equal(new[] { "https://hoopsmash.example/share [image 600x900]" }, AndroidNativeShare.Shares);

        popup = PopupShareMoment.ShowPopup(5, "link");
        popup.transform.Find("OutsideButton").GetComponent<Button>().onClick.Invoke();
        // The popup compares equal to null only after a frame has run, so the check follows
        // EngineHost.Frame.
        EngineHost.Frame();
        Assert.True(popup == null);
    }

    [Fact]
    public void PostcardsAndUpgradesComeFromTheBackendAndACachedAnswerIsMarkedCached()
    {
        Boot();
        Receiver receiver = new Receiver();
        // Both requests go out together, and RunUntil waits for one answer from each.
        new PostcardServer(receiver).GetPostcards();
        UpgradesServer upgradesServer = new UpgradesServer(receiver);
        upgradesServer.RequestUpgrades();
        RunUntil(() => receiver.postcards.Count == 1 && receiver.upgrades.Count == 1);

        // The second upgrades request is answered twice, first from the cache left by the first
        // answer and then live. This takes the list to three entries.
        upgradesServer.RequestUpgrades();
        RunUntil(() => receiver.upgrades.Count == 3);
        Assert.Equal("postcard_welcome", receiver.postcards[0]);
        Assert.Equal(new[] { "shield,combo live", "shield,combo cached", "shield,combo live" }, receiver.upgrades);

        // Offline each delegate hears of the failure, after the cached upgrades.
        EngineHost.Reachability = NetworkReachability.NotReachable;
        new PostcardServer(receiver).GetPostcards();
        upgradesServer.RequestUpgrades();
        RunUntil(() => receiver.postcards.Last() == "failed" && receiver.upgrades.Last() == "failed");
    }

    [Fact]
    public void SavedAnalyticsPagesAreSentWhenTheGameSettingsArriveAndThenDeleted()
    {
        // The two SaveEvents calls leave pages cached_analytics_0 and cached_analytics_1 under
        // m_dataPath, and the test checks for the second.
        AnalyticLocalStorage storage = new AnalyticLocalStorage();
        storage.Init();
        storage.SaveEvents(new ArrayList { "boot" });
        storage.SaveEvents(new ArrayList { "level_start", "level_end" });
        string secondPage = Path.Combine(m_dataPath, "cached_analytics_1");
        Assert.True(File.Exists(secondPage));

        // A page that is gone is skipped.
        File.Delete(Path.Combine(m_dataPath, "cached_analytics_0"));
        Boot();
        // Booting brings in the game settings, which starts sending the saved pages. With page 0
        // gone, only page 1's two events arrive.
        RunUntil(() => m_backend.AnalyticsEvents.Count == 2);
        // Detaches the storage from the static GameSettingsUpdated event, so it no longer reacts
        // to settings that arrive later.
        EvrarioEvents.GameSettingsUpdated -= storage.GotUserID;

        Assert.Equal(new[] { "level_start", "level_end" }, m_backend.AnalyticsEvents.Select(e => (string)e));
        // A page that has been sent is removed from disk.
        Assert.False(File.Exists(secondPage));
    }

    [Fact]
    public void AssetsAndBundlesAreDownloadedKeptPerUrlAndVersionAndDeleted()
    {
        Boot();
        AssetDownloadManager manager = AssetDownloadManager.Instance;
        string url = m_backend.Url + "/bundles/postcards";
        List<string> results = new List<string>();
        Object asset = null;
        // Fetches the asset named Postcard of type POSTCARD with a limit of 10. The success
        // callback keeps the loaded object, and the error callback adds "error".
        manager.FetchAsset(url, "POSTCARD", 10f, "Postcard", (u, loaded) => asset = loaded, u => results.Add("error"));
        RunUntil(() => asset != null);

        // Another button reports its ID and leaves the postcard open; continue closes it with none.
        Postcard postcard = Object.Instantiate((GameObject)asset).GetComponent<Postcard>();
        // Init gets a callback that receives the button ID, or null for continue, which is
        // recorded here as "continue".
        postcard.Init(url, (u, button) => results.Add(button ?? "continue"));
        postcard.transform.Find("ShareButton").GetComponent<Button>().onClick.Invoke();
        postcard.transform.Find("ContinueButton").GetComponent<Button>().onClick.Invoke();
        EngineHost.Frame();
        Assert.True(postcard == null);

        // Kept: the main asset comes at once. A wrong type, an unknown asset, a missing bundle and a missing file fail.
        manager.FetchAsset(url, "POSTCARD", 10f, "", (u, loaded) => results.Add(loaded.name), null);
        // Starts one fetch that must fail and waits until its error entry is added. Each call
        // passes its own version, so none matches the bundle already held.
        Action<string, string, string, int> fail = (failUrl, type, name, version) =>
        {
            int before = results.Count;
            manager.FetchAsset(failUrl, type, 10f, name, null, u => results.Add("error"), version);
            RunUntil(() => results.Count > before);
        };
        fail(url, "BANNER", "Postcard", 2);
        fail(url, "POSTCARD", "Nothing", 3);
        fail(m_backend.Url + "/bundles/none", "POSTCARD", "Postcard", 1);
        // A file URL to a path that does not exist.
        fail("file:///nonexistent/postcards.json", "POSTCARD", "Postcard", 1);
        Assert.Equal(new[] { "SHARE", "continue", "Postcard", "error", "error", "error", "error" }, results);

        // Two fetches of one asset or bundle at once both finish; past the time limit an asset is an error, and a
        // bundle is an error but is kept, so the next fetch has it at once.
        string fileUrl = new Uri(Path.Combine(AppContext.BaseDirectory, "data", "bundles", "postcards.json")).AbsoluteUri;
        int done = 0;
        // Two asset fetches and two bundle fetches of the same URL and version start before any of
        // them finishes. All four callbacks must run for done to reach 4.
        manager.FetchAsset(fileUrl, "POSTCARD", 10f, "Postcard", (u, loaded) => done++, null, 5);
        manager.FetchAsset(fileUrl, "POSTCARD", 10f, "Postcard", (u, loaded) => done++, null, 5);
        manager.FetchAssetBundle(fileUrl, 10f, (u, loaded) => done++, null, 6);
        manager.FetchAssetBundle(fileUrl, 10f, (u, loaded) => done++, null, 6);
        // A limit of 0 makes this fetch time out, so only its error callback runs.
        manager.FetchAsset(fileUrl, "POSTCARD", 0f, "Postcard", null, u => results.Add("late asset"), 7);
        RunUntil(() => done == 4 && results.Last() == "late asset");
        AssetBundle bundle = null;
        // This bundle fetch times out and reports "late", yet the bundle is kept. The next fetch
        // of the same URL gets it synchronously, as the NotNull check right after shows.
        manager.FetchAssetBundle(fileUrl, 0f, (u, loaded) => bundle = loaded, u => results.Add("late"));
        RunUntil(() => results.Last() == "late");
        manager.FetchAssetBundle(fileUrl, 0f, (u, loaded) => bundle = loaded, null);
        Assert.NotNull(bundle);

        // Deleting by URL unloads the postcard bundle, after which the asset loaded from it
        // compares equal to null. A second delete finds nothing and returns false, and deleting by
        // the bundle object follows the same rule.
        Assert.True(manager.DeleteAssetBundle(url));
        Assert.True(asset == null);
        Assert.False(manager.DeleteAssetBundle(url));
        Assert.True(manager.DeleteAssetBundle(bundle));
        Assert.False(manager.DeleteAssetBundle(bundle));
    }

    [Fact]
    public void TheWorldCaptureGivesABlankTextureOfTheAskedSize()
    {
        Boot();
        RenderCameraWorld capture = RenderCameraWorld.Instance;
        Camera camera = capture.GetComponent<Camera>();
        Assert.False(camera.enabled);

        // The 1920 pixel high screen becomes 960: the view is halved.
        capture.StartCoroutine(capture.SetupCapture(540, 960));
        Assert.Equal(2.5f, camera.orthographicSize);
        // Retrieving gives a texture of the asked 540x960 size. It also clears the camera's target
        // texture and puts the size back to the main camera's.
        Texture2D texture = capture.RetrieveTexture();
        Assert.Equal(new[] { 540, 960 }, new[] { texture.width, texture.height });
        Assert.Null(camera.targetTexture);
        Assert.Equal(Camera.main.orthographicSize, camera.orthographicSize);
    }

    [Fact]
    public void ArabicFixerShapesEachLineAloneWithItsDefaultsAndKeepsLatinWordsAfterTheArabicBeforeThem()
    {
        // A newline splits the input. Each line is fixed alone, and the results are joined with
        // Environment.NewLine.
        Assert.Equal(ArabicFixer.Fix("ب") + Environment.NewLine + ArabicFixer.Fix("بيت 12"), ArabicFixer.Fix("ب\nبيت 12"));
        // By default tashkeel is hidden and the digits are Hindu; with rtl the whole string is one run.
        Assert.Equal(ArabicFixer.Fix("بَيت 12", false, true), ArabicFixer.Fix("بَيت 12"));
        // The second argument defaults to true.
        Assert.Equal(ArabicFixer.Fix("بيت Hello"), ArabicFixer.Fix("بيت Hello", true));
        // With false, the Latin word follows the fixed Arabic part and gets a trailing space.
        Assert.Equal(ArabicFixer.Fix("بيت ") + "Hello ", ArabicFixer.Fix("بيت Hello", false));
        // A double space keeps its empty word in the Arabic run.
        Assert.Equal(ArabicFixer.Fix("بيت  ") + "Hello ", ArabicFixer.Fix("بيت  Hello", false));
    }

    [Fact]
    public void AThreadedTaskIsWaitedForUntilItEndsEvenWhenItThrows()
    {
        int result = 0;
        WaitForThreadedTask task = new WaitForThreadedTask(() => result = 42);
        // SpinUntil returns false if the task is still waiting after 5000 ms, so a hang fails the
        // assert.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => !task.keepWaiting, 5000));
        Assert.Equal(42, result);

        WaitForThreadedTask failing = new WaitForThreadedTask(() => throw new InvalidOperationException("task failed"));
        // A throwing action must still end the wait rather than leave keepWaiting true.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => !failing.keepWaiting, 5000));
    }

    [Fact]
    public void FileUtilsReadsTheTxtFileOfANameWithoutItAndAMissingFileAsNull()
    {
        string file = Path.Combine(m_dataPath, "notes");
        Directory.CreateDirectory(m_dataPath);
        // ReadTextFile adds .txt to the name and returns the content with a trailing newline, here
        // "hello" plus Environment.NewLine.
        FileUtils.WriteTextFile(file + ".txt", "hello");
        Assert.Equal("hello" + Environment.NewLine, FileUtils.ReadTextFile(file));
        // A missing file reads as null.
        Assert.Null(FileUtils.ReadTextFile(Path.Combine(m_dataPath, "missing")));
    }

    [Fact]
    public void TheMiniConsoleShowsItsLast26LinesNumberedAndColoured()
    {
        Text text = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Debug/MiniDebugConsole")).GetComponentInChildren<Text>();
        // Twenty-seven lines are logged in all and the console keeps 26. The first, numbered 1,
        // drops out, and the last is numbered 27.
        for (int i = 0; i < 26; i++)
        {
            MiniDebugConsole.Log("line");
        }
        // A colour wraps the message in a rich-text color tag placed after the number prefix.
        MiniDebugConsole.Log("last", MiniDebugConsole.DebugColor.red);
        string[] lines = text.text.Split('\n');
        Assert.Equal(26, lines.Length);
        Assert.DoesNotContain("1>line", lines);
        Assert.Contains("27><color=red>last</color>", lines);
    }

    [Fact]
    public void AFlareHolderTurnsAsFramesPass()
    {
        Transform flare = new GameObject("Flare").AddComponent<RotateFlareHolder>().transform;
        // Half a second of frame time is enough for the holder to rotate away from identity.
        EngineHost.Frame(0.5f);
        Assert.NotEqual(Quaternion.identity, flare.rotation);
    }
}

/*
 * Drives the ball shop, purchases and the bank's mutation history against the test backend and the
 * billing stub. BootToStartScreen boots twice so the saved tutorial flag takes effect, then waits
 * for settings, products and the starting ball in the inventory. Coin spends and gains are kept as
 * transhist_transaction_ entries in PlayerPrefs until the backend applies them. The tests watch
 * those keys and the backend log. AppStore.Billing.Pays decides whether the store stub pays and is
 * reset after each test.
 */
using System.Linq;
using Core.Utils;
using Core.XP;
using Evrario;
using Evrario.Market;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    /// <summary>
    /// Holds the last purchase result passed to a callback, NONE until one arrives.
    /// </summary>
    private ProductManager.PurchaseResult m_result = ProductManager.PurchaseResult.NONE;

    public override void Dispose()
    {
        base.Dispose();
        // Stops the backend and sets billing back to unpaid, since Pays is static and would carry
        // into the next test.
        m_backend.Stop();
        AppStore.Billing.Pays = false;
    }

    /// <summary>
    /// Boots with the tutorial done until the products, the catalogue and the new player's inventory are in.
    /// </summary>
    private void BootToStartScreen()
    {
        Boot();
        SaveDataManager.SetBool(BucketXP.HAS_SEEN_FTUE, true);
        // The first boot only sets the tutorial flag, and the second starts with it saved.
        Boot();
        RunUntil(() => HoopSmashGameSettingsManager.Instance.HasSettings() && ProductManager.Instance.HasProducts() && InventoryItemManager.Instance.GetInventoryItem("ball_peelsphere") != null
            && InventoryItemManager.Instance.GetInventoryItemBalance("ball_peelsphere") > 0);
    }

    private static string Cells()
    {
        // Names each cell with its state: equipped if IsCellEquipped, else locked when its Locked
        // child is active, else unlocked.
        return string.Join(" ", Object.FindObjectOfType<HoopSmashCustomiseScreen>().GetComponentsInChildren<HoopSmashCustomiseCell>().Select(cell =>
            cell.name + (cell.IsCellEquipped() ? ":equipped" : cell.transform.Find("Locked").gameObject.activeSelf ? ":locked" : ":unlocked")));
    }

    private static int Coins()
    {
        return BankManager.Instance.GetBalance("coins");
    }

    [Fact]
    public void TheBallsScreenListsTheBallsAVideoUnlocksOneAndTheEquippedOneIsSpawned()
    {
        BootToStartScreen();
        Tap("BallsButton");
        Assert.Equal("PeelSphere:equipped BeachBall:locked DiscoBall:locked LavaBall:locked", Cells());

        Tap("DiscoBall");
        Assert.Equal("DiscoBall", Object.FindObjectOfType<CustomiseScreen3DModel>().GetComponent<Text>().text);
        Assert.Equal("Watch video for Unlock", Object.FindObjectOfType<UnlockRequirement>().transform.Find("Video/Text").GetComponent<Text>().text);
        // Watching the video unlocks DiscoBall, saves it in PlayerPrefs as 1, equips it and closes
        // the screen.
        Tap("WatchVideoButton");
        RunUntil(() => Object.FindObjectOfType<HoopSmashCustomiseScreen>() == null);
        Assert.Equal(1, PlayerPrefs.GetInt("DiscoBall"));

        Tap("BallsButton");
        Assert.Equal("PeelSphere:unlocked BeachBall:locked DiscoBall:equipped LavaBall:locked", Cells());
        // Selecting another ball and then DiscoBall again leaves DiscoBall equipped. Play then
        // spawns a clone of its prefab, and a reboot keeps it equipped.
        Tap("PeelSphere");
        Tap("DiscoBall");
        Tap("BackButton");
        Tap("PlayButton");
        Assert.Equal("DiscoBall(Clone)", Object.FindObjectOfType<PlayerBall>().name);

        Boot();
        Assert.Equal("DiscoBall", HoopSmashThemeUtils.Instance.GetCurrentlyEquippedBall().clientID);
    }

    [Fact]
    public void WithNoVideoToShowTheUnlockShowsTheToastAndTheBallStaysLocked()
    {
        BootToStartScreen();
        Tap("BallsButton");
        Tap("LavaBall");
        // Offline no video is available, so the unlock shows the toast and the ball's PlayerPrefs
        // entry stays 0.
        EngineHost.Reachability = NetworkReachability.NotReachable;
        int toasts = AndroidNativeFunctions.Toasts.Count;
        Tap("WatchVideoButton");
        Assert.Equal("Ads not available! Try again later!", AndroidNativeFunctions.Toasts.Skip(toasts).Single());
        Assert.Equal(0, PlayerPrefs.GetInt("LavaBall"));
    }

    [Fact]
    public void ATrialSkinIsEquippedAndTakenOffAgain()
    {
        BootToStartScreen();
        HoopSmashThemeUtils.Instance.EquipTryTrialSkin("LavaBall");
        Assert.Equal("LavaBall", HoopSmashThemeUtils.Instance.GetCurrentlyEquippedBall().clientID);
        // Taking off the trial skin brings back PeelSphere, the ball equipped before.
        HoopSmashThemeUtils.Instance.TryUnequipFreeTrialSkin();
        Assert.Equal("PeelSphere", HoopSmashThemeUtils.Instance.GetCurrentlyEquippedBall().clientID);
    }

    [Fact]
    public void TheNoAdsButtonEndsUnpaidAndStays()
    {
        BootToStartScreen();
        // Billing does not pay by default, so the purchase ends without no-ads and the button
        // stays.
        Tap("NoAdsButton");
        Assert.NotNull(GameObject.Find("NoAdsButton"));
        Assert.False(ProductManager.Instance.HasPurchasedNoAds());

        // The first purchase has ended, so a second one gets its answer.
        ProductManager.Instance.BuyNoAds((product, result) => m_result = result);
        // The result is ERROR at once, and no purchase reaches the backend.
        Assert.Equal(ProductManager.PurchaseResult.ERROR, m_result);
        Assert.DoesNotContain(m_backend.Log, line => line.Contains("economy/purchase"));
    }

    [Fact]
    public void APaidReceiptIsSavedAsARestoreSentAndDroppedWhenTheBackendRefusesIt()
    {
        BootToStartScreen();
        AppStore.Billing.Pays = true;
        // A paid receipt is stored under products_restore and grants no-ads before the backend
        // answers.
        ProductManager.Instance.BuyNoAds((product, result) => m_result = result);
        Assert.True(PlayerPrefs.HasKey("products_restore"));
        Assert.True(ProductManager.Instance.HasPurchasedNoAds());

        // The backend refuses the receipt with 403. The callback then gets ERROR, the stored
        // receipt is dropped and no-ads is taken back.
        RunUntil(() => m_result == ProductManager.PurchaseResult.ERROR);
        Assert.Contains(m_backend.Log, line => line.Contains("POST economy/purchase") && line.EndsWith("403"));
        Assert.False(PlayerPrefs.HasKey("products_restore"));
        Assert.False(ProductManager.Instance.HasPurchasedNoAds());
    }

    [Fact]
    public void ACoinPurchaseIsPaidSentAndClearedAndOfflineItWaitsForTheBackend()
    {
        BootToStartScreen();
        Assert.Equal(500, Coins());
        // The ball costs 100 of the 500 coins. The spend applies locally at once and is saved as
        // transaction 2 until the backend applies mutation 2 and the entry is cleared. The balance
        // stays 400 after the sync.
        ProductManager.Instance.BuyProduct("ball_beachball", (product, result) => m_result = result);
        Assert.Equal(ProductManager.PurchaseResult.SUCCESS, m_result);
        Assert.Equal(400, Coins());
        Assert.True(PlayerPrefs.HasKey("transhist_transaction_2"));
        RunUntil(() => !PlayerPrefs.HasKey("transhist_transaction_2"));
        Assert.Contains("mutation 2 applied: bank coins -100", m_backend.Log);
        Assert.Equal(400, Coins());
        Assert.True(InventoryItemManager.Instance.GetPlayerOwnsInventoryItem(InventoryItemManager.Instance.GetInventoryItem("ball_beachball")));

        EngineHost.Reachability = NetworkReachability.NotReachable;
        // Offline, a 150 coin spend brings the balance to 250, and the entry stays saved through
        // 30 frames. Once the network is reachable again, the entry is sent and cleared.
        ProductManager.Instance.BuyProduct("ball_discoball", null);
        for (int i = 0; i < 30; i++)
        {
            EngineHost.Frame();
        }
        Assert.Equal(250, Coins());
        Assert.True(PlayerPrefs.HasKey("transhist_transaction_4"));

        EngineHost.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        RunUntil(() => !PlayerPrefs.HasKey("transhist_transaction_4"));
        Assert.Contains("mutation 4 applied: bank coins -150", m_backend.Log);
        Assert.Equal(250, Coins());
    }

    [Fact]
    public void PositiveBankChangesMergeASpendStartsANewEntryAndWhatTheBackendConfirmsIsCleared()
    {
        BootToStartScreen();
        MutationHistoryManager history = MutationHistoryManager.Instance;
        // Entry 2 holds 15 and the spend of 3 is a separate entry, with no entry 4. The balance
        // becomes 500 + 10 + 10 + 5 - 3 = 522.
        history.DoBankTransaction("coins", 10);
        history.DoBankTransaction("coins", 10);
        history.DoBankTransaction("coins", 5);
        history.DoBankTransaction("coins", -3);
        Assert.Equal(15, JsonUtility.FromJson<MutationHistoryManager.Mutation>(PlayerPrefs.GetString("transhist_transaction_2")).amount);
        Assert.False(PlayerPrefs.HasKey("transhist_transaction_4"));

        RunUntil(() => !PlayerPrefs.HasKey("transhist_transaction_3"));
        // last_transhist_transaction_id holds 3 once entry 3 is cleared.
        Assert.Equal(3, PlayerPrefs.GetInt("last_transhist_transaction_id"));
        Assert.Equal(522, Coins());

        // An entry sent by a forced send takes no more: the next gain starts a new one.
        history.DoBankTransaction("coins", 10, "level");
        // The forced send of entry 4, holding the level gain, closes it, so the mission gain opens
        // entry 5. Coins reach 522 + 10 + 5 = 537.
        history.RequestSendToServer(true);
        RunUntil(() => PlayerPrefs.GetInt("last_transhist_transaction_id") == 4);
        history.DoBankTransaction("coins", 5, "mission");
        Assert.Equal(537, Coins());
        Assert.Equal("mission", JsonUtility.FromJson<MutationHistoryManager.Mutation>(PlayerPrefs.GetString("transhist_transaction_5")).description);
    }
}

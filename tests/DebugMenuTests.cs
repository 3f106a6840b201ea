using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.XP;
using Evrario;
using Evrario.Utils;
using LanneVik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The debug menu and its pages, which no screen reaches: built from their views by direct calls.
/// </summary>
public class DebugMenuTests : GameTest
{

    private void BootAgainstBackend()
    {
        Boot();
        RunUntil(() => PlayerHandler.Instance.GetPlayerID() != "" && HoopSmashGameSettingsManager.Instance.HasSettings());
    }

    /// <summary>
    /// As the menu adds a page: the page view cloned, the page component added, Config called.
    /// </summary>
    private static T Page<T>(string title) where T : dradenoDebugPage
    {
        T page = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Debug/DebugPage")).AddComponent<T>();
        page.Config(title);
        return page;
    }

    /// <summary>
    /// The page's shown texts in order, buttons' labels included.
    /// </summary>
    private static string[] Texts(dradenoDebugPage page)
    {
        return page.GetComponentsInChildren<Text>().Select(text => text.text).ToArray();
    }

    private static void Tap(dradenoDebugPage page, string label)
    {
        page.GetComponentsInChildren<Button>().First(button => button.GetComponentInChildren<Text>().text == label).onClick.Invoke();
    }

    private static IEnumerator SendSettingsUpdated(List<Color> colours, Image toggle)
    {
        yield return null;
        GameSettings settings = HoopSmashGameSettingsManager.Instance.GetGameSettings();
        EvrarioEvents.SendGameSettingsUpdatedEvent();
        colours.Add(toggle.color);
        settings.abGroup = "b";
        EvrarioEvents.SendGameSettingsUpdatedEvent();
        colours.Add(toggle.color);
    }

    [Fact]
    public void TheMenuColoursItsToggleByABGroupAndRemovesItselfAtStart()
    {
        BootAgainstBackend();
        HoopSmashDebug menu = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Debug/DebugMenu")).GetComponent<HoopSmashDebug>();
        Image toggle = menu.transform.Find("ToggleButton").GetComponent<Image>();
        Text label = menu.transform.Find("ToggleButton/Text").GetComponent<Text>();

        // Start subscribes and removes the menu at the end of its first frame; the frame's events still reach it.
        List<Color> colours = new List<Color>();
        menu.StartCoroutine(SendSettingsUpdated(colours, toggle));
        EngineHost.Frame();
        Assert.True(menu == null);
        Assert.Equal(new[] { Color.red, Color.green }, colours);
        Assert.Equal("b", label.text);

        // Gone, it hears no more.
        HoopSmashGameSettingsManager.Instance.GetGameSettings().abGroup = "a";
        EvrarioEvents.SendGameSettingsUpdatedEvent();
        Assert.Equal(Color.green, toggle.color);
    }

    [Fact]
    public void EachPageBuildsItsTextsButtonsAndInputFieldsFromThePageView()
    {
        BootAgainstBackend();
        string[] core = { "Version:1.1.1.763", "PlayerID: " + PlayerHandler.Instance.GetPlayerID(), "Editor Version: " + Application.version };
        Assert.Equal(new[] { "Core", "" }.Concat(core), Texts(Page<dradenoDebugPage>("Core")));
        Assert.Equal(new[] { "Evrario", "" }.Concat(core), Texts(Page<EvrarioDebugPage>("Evrario")));

        XPDebugPage xp = Page<XPDebugPage>("XP System");
        Assert.Equal("XP System", xp.name);
        Assert.Equal(new[] { "XP System", "", "Unlock All Items", "Give 100 XP" }, Texts(xp));
        Assert.Equal(new[] { Color.red, Color.green }, xp.GetComponentsInChildren<Button>().Select(button => button.GetComponent<Image>().color));

        HoopSmashDebugPage hoop = Page<HoopSmashDebugPage>("Hoop Smash");
        Assert.Equal(new[] { "Hoop Smash", "", "Doesn't Have Shield", "Hoop Smash Debug Page" }, Texts(hoop));
        Assert.Equal("Go To Level", hoop.GetComponentInChildren<InputField>().text);
        Assert.Equal(InputField.ContentType.IntegerNumber, hoop.GetComponentInChildren<InputField>().contentType);

        // Each frame the FPS title shows the frame time.
        EngineHost.Frame();
        Assert.Equal("1.7 ms (600 fps)", Texts(hoop)[1]);
    }

    [Fact]
    public void TheHoopSmashPageTogglesTheShieldAndGoesToALevel()
    {
        BootAgainstBackend();
        HoopSmashDebugPage page = Page<HoopSmashDebugPage>("Hoop Smash");
        Tap(page, "Doesn't Have Shield");
        Assert.True(LevelManager.Instance.DoesPlayerHaveShield());
        Tap(page, "Has Shield");
        Assert.False(LevelManager.Instance.DoesPlayerHaveShield());
        Assert.Contains("Doesn't Have Shield", Texts(page));

        // The typed level is marked complete; a non-number counts as level 0.
        InputField field = page.GetComponentInChildren<InputField>();
        field.onEndEdit.Invoke("7");
        Assert.Equal(7, LevelManager.Instance.GetLevel());
        field.onEndEdit.Invoke("seven");
        Assert.Equal(0, LevelManager.Instance.GetLevel());
    }

    [Fact]
    public void TheXPPageGivesXPAndUnlocksEveryRewardItem()
    {
        BootAgainstBackend();
        XPDebugPage page = Page<XPDebugPage>("XP System");
        int xp = XPManager.Instance.GetXP();
        Tap(page, "Give 100 XP");
        Assert.Equal(xp + 100, XPManager.Instance.GetXP());

        Assert.False(XPManager.Instance.HasUnlockedAllItems());
        Tap(page, "Unlock All Items");
        RunUntil(() => XPManager.Instance.HasUnlockedAllItems());

        // At the level cap XP is given only while the settings give it forever.
        Assert.True(XPManager.Instance.CanGiveXP());
        HoopSmashGameSettingsManager.Instance.GetGameSettings().xpSystemSettings.giveXpForever = false;
        Assert.False(XPManager.Instance.CanGiveXP());
    }
}

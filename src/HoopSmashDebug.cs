/*
 * Adds a "Hoop Smash" page to the shared debug menu, with a shield toggle and a field for jumping
 * to a level. The toggle flips a static flag that other code reads through HasShield without
 * needing the page.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;
using Core.Utils;

public class HoopSmashDebug : DradeNoDebugMenu
{
    protected override void Start()
    {
        base.Start();
    }

    protected override void AddProjectPages()
    {
        // The page is a copy of the menu's page prefab placed under the page holder, with the
        // project component added at runtime.
        GameObject newObj = Instantiate(m_debugPage, m_pageHolder.transform);
        HoopSmashDebugPage newPage = newObj.AddComponent<HoopSmashDebugPage>();
        newPage.Config("Hoop Smash");

        m_pages.Add(newPage);
    }
}

public class HoopSmashDebugPage : dradenoDebugPage
{
    private static bool m_shield = false;

    private dradenoDebugButton m_shieldButton;

    public static bool HasShield
    {
        get
        {
            return m_shield;
        }
    }

    protected override void AddTextStringsToList()
    {
        m_debugText.Add(new DradeNoDebugMenu.DebugTextConfig("Hoop Smash Debug Page", Color.black, 14, TextAnchor.MiddleCenter));
    }

    protected override void AddFunctionButtonsToList()
    {
        AddShieldButton();
    }

    private void AddShieldButton()
    {
        m_shieldButton = CreateButton(new DradeNoDebugMenu.DebugButtonConfig("Doesn't Have Shield", SetShield, Color.white, Color.black));
    }

    protected override void AddInputFieldsToList()
    {
        m_inputFields.Add(new DradeNoDebugMenu.DebugInputFieldConfig("Go To Level", InputField.ContentType.IntegerNumber, GoToLevel));
    }

    private void GoToLevel(string value)
    {
        int tempLevelNumber = 0;
        // Input that fails to parse leaves 0, which is still passed to SetLevelComplete.
        int.TryParse(value, out tempLevelNumber);

        MonoSingleton<LevelManager>.Instance.SetLevelComplete(tempLevelNumber);
    }

    private void SetShield()
    {
        // The flag is static, so its value outlives any single page.
        m_shield = !m_shield;

        m_shieldButton.SetButtonText(m_shield == false ? "Doesn't Have Shield" : "Has Shield");
    }
}

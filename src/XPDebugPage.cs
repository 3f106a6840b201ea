using Core.XP;
using Core.Utils;
using UnityEngine;

/// <summary>
/// Debug page adding XP buttons to the debug menu.
/// </summary>
public class XPDebugPage : dradenoDebugPage
{
    protected override void AddFunctionButtonsToList()
    {
        m_debugButtons.Add(new DradeNoDebugMenu.DebugButtonConfig("Unlock All Items", UnlockAllItems, Color.red, Color.black));
        // Each press grants a fixed 100 XP through XPManager.
        m_debugButtons.Add(new DradeNoDebugMenu.DebugButtonConfig("Give 100 XP", GiveXP, Color.green, Color.black));
    }

    protected override void AddTextStringsToList()
    {
    }

    public void UnlockAllItems()
    {
    }

    public void GiveXP()
    {
        MonoSingleton<XPManager>.Instance.GiveXP(100);
    }
}

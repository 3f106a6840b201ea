/*
 * Debug menu page with two red and green buttons: one grants every item the XP levels can award,
 * and the other adds 100 XP through XPManager. UnlockAllItems walks each level's category chances
 * in the game settings and asks XPManager for the reward items of each category. Items that are
 * already unlocked are skipped, and every other item gets a single inventory transaction of 1.
 */
using Core.XP;
using Core.Utils;
using UnityEngine;

public class XPDebugPage : dradenoDebugPage
{
    protected override void AddFunctionButtonsToList()
    {
        m_debugButtons.Add(new DradeNoDebugMenu.DebugButtonConfig("Unlock All Items", UnlockAllItems, Color.red, Color.black));
        m_debugButtons.Add(new DradeNoDebugMenu.DebugButtonConfig("Give 100 XP", GiveXP, Color.green, Color.black));
    }

    /// <summary>
    /// This page adds no text strings, so the override is left empty.
    /// </summary>
    protected override void AddTextStringsToList()
    {
    }

    /// <summary>
    /// Gives the player every item that the XP levels can award.
    /// </summary>
    public void UnlockAllItems()
    {
        XPManager xpManager = MonoSingleton<XPManager>.Instance;
        foreach (LanneVik.GameSettings.XPLevelSettings levelSettings in MonoSingleton<Evrario.GameSettingsManager>.Instance.GetGameSettings().xpSystemSettings.xpLevelSettings)
        {
            foreach (LanneVik.GameSettings.CategoryChance categoryChance in levelSettings.categoryChance)
            {
                foreach (LanneVik.InventoryItem item in xpManager.GetAllInventoryItemsForReward(categoryChance.category))
                {
                    // The unlocked check runs for each item in each category of each level, so an
                    // item that appears again is skipped if its earlier grant already counts as
                    // unlocked.
                    if (xpManager.HasUnlockedThisItem(item) == false)
                    {
                        MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction(item.code, 1);
                    }
                }
            }
        }
    }

    public void GiveXP()
    {
        MonoSingleton<XPManager>.Instance.GiveXP(100);
    }
}

using System;
using Core.Utils;
using Core.XP;
using LanneVik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level-up reward screen: a reward box in a colour holding the item the new level unlocks,
/// which the player gets as the screen is configured, and a callback for when the player is done
/// with it.
/// </summary>
public class XPRewardScreen : UI.Screen
{
    public enum BoxColours
    {
        YELLOW
    }

    [SerializeField]
    private Text m_itemName = null;

    [SerializeField]
    private Image m_itemImage = null;

    private BoxColours m_boxColour;

    private Action m_closedCallback;

    public void SetBoxColour(BoxColours colour)
    {
        m_boxColour = colour;
    }

    public void Config(Action closedCallback)
    {
        m_closedCallback = closedCallback;

        // With every item unlocked there is nothing to give and the box shows no item.
        InventoryItem item = MonoSingleton<XPManager>.Instance.CalculateItemToUnlock();
        if (item != null)
        {
            MonoSingleton<Evrario.MutationHistoryManager>.Instance.DoInventoryTransaction(item.code, 1);
            InventoryItemAccessor accessor = MonoSingleton<InventoryItemThemeManager>.Instance.GetItemInformation(item);
            m_itemImage.sprite = accessor != null ? accessor.displayImage : null;
        }
        m_itemName.text = item != null ? item.clientID : string.Empty;
    }

    public void OnClosePressed()
    {
        UIEvents.SendXPRewardClosed();

        if (m_closedCallback != null)
        {
            m_closedCallback();
        }
    }
}

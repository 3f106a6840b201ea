/*
 * Tracks one equipped item per category through each inventory asset's isDefault flag. Init
 * restores the saved choice for each category and subscribes to UIEvents.ItemEquipped, so every
 * equip raised through that event is saved. Init then raises the event for the ball category so
 * listeners learn the current ball. EquipItem clears the category's flags, sets the chosen item
 * and saves it directly. IsDefaultCellState records owned balls in PlayerPrefs so the customise
 * screen treats them as unlocked.
 */
using System;
using System.Collections.Generic;
using Core.Utils;
using LanneVik;
using UnityEngine;

/// <summary>
/// Links inventory items to their client-side assets and keeps which item is equipped in each
/// category: the asset flagged as default, saved per category.
/// </summary>
public class InventoryItemThemeManager : MonoSingleton<InventoryItemThemeManager>
{
    /// <summary>
    /// The category is appended to this prefix, giving one saved entry per category; category
    /// "balls" would be saved under EQUIPPED_ITEM_balls.
    /// </summary>
    private const string EQUIPPED_KEY = "EQUIPPED_ITEM_";

    [SerializeField]
    private List<InventoryItemAccessor> m_items = new List<InventoryItemAccessor>();

    protected override void Init()
    {
        foreach (InventoryItemAccessor item in m_items)
        {
            string equipped = SaveDataManager.GetString(EQUIPPED_KEY + item.category, string.Empty);
            // With nothing saved, the asset keeps its own isDefault flag. With a saved id, each
            // item in that category is flagged by whether its clientID matches the saved id.
            if (!string.IsNullOrEmpty(equipped))
            {
                item.isDefault = item.clientID == equipped;
            }
        }

        UIEvents.ItemEquipped += HandleItemEquipped;
        // The subscription comes first, so this call also saves the current ball again. If no ball
        // is flagged, null is sent and the handler ignores it.
        UIEvents.SendItemEquipped(GetCurrentlyEquippeditemFromCatagory(HoopSmashThemeUtils.BALL_CATEGORY_ID));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        UIEvents.ItemEquipped -= HandleItemEquipped;
    }

    private void HandleItemEquipped(InventoryItemAccessor item)
    {
        if (item != null)
        {
            SaveDataManager.SetString(EQUIPPED_KEY + item.category, item.clientID);
        }
    }

    public bool DoesCatagoryExist(string category)
    {
        return m_items.Exists(item => item.category == category);
    }

    public InventoryItemAccessor GetItemInformation(string clientID)
    {
        return m_items.Find(item => item.clientID == clientID);
    }

    public InventoryItemAccessor GetItemInformation(InventoryItem item)
    {
        return item != null ? GetItemInformation(item.clientID) : null;
    }

    public InventoryItemAccessor GetCurrentlyEquippeditemFromCatagory(string category)
    {
        return m_items.Find(item => item.category == category && item.isDefault);
    }

    public bool IsItemEquipped(InventoryItem item)
    {
        InventoryItemAccessor accessor = GetItemInformation(item);
        return accessor != null && accessor.isDefault;
    }

    public void EquipItem(InventoryItem item, Action callback)
    {
        InventoryItemAccessor accessor = GetItemInformation(item);
        if (accessor != null)
        {
            // Clearing the whole category first keeps at most one default per category. An item
            // with no matching asset changes nothing, but the callback still runs.
            RemoveAllDefaults(accessor.category);
            accessor.isDefault = true;
            // Saves directly without raising ItemEquipped.
            HandleItemEquipped(accessor);
        }

        if (callback != null)
        {
            callback();
        }
    }

    public void RemoveAllDefaultBall()
    {
        RemoveAllDefaults(HoopSmashThemeUtils.BALL_CATEGORY_ID);
    }

    private void RemoveAllDefaults(string category)
    {
        foreach (InventoryItemAccessor item in m_items)
        {
            if (item.category == category)
            {
                item.isDefault = false;
            }
        }
    }

    /// <summary>
    /// A ball the player owns counts as unlocked, as one unlocked by video does (its product name
    /// in PlayerPrefs); an unlocked default ball is the equipped one.
    /// </summary>
    public HoopSmashCustomiseCell.CellState IsDefaultCellState(HoopSmashCustomiseCell.CellData data)
    {
        if (MonoSingleton<HoopSmashThemeUtils>.Instance.IsItemUnlocked(data.itemAccessor))
        {
            // Owning the item writes the product-name key, so the check below passes for owned
            // balls and video-unlocked balls alike. The key is never removed here.
            PlayerPrefs.SetInt(data.product.name, 1);
        }

        if (!PlayerPrefs.HasKey(data.product.name))
        {
            return HoopSmashCustomiseCell.CellState.LOCKED;
        }

        return data.itemAccessor.isDefault ? HoopSmashCustomiseCell.CellState.EQUIPPED : HoopSmashCustomiseCell.CellState.UNLOCKED;
    }

    public InventoryItemAccessor GetBallInventoryItemAccessor(HoopSmashCustomiseCell.CellData data)
    {
        return data.itemAccessor;
    }
}

using System;
using Core.Utils;
using LanneVik;

/// <summary>
/// Links inventory items to their client-side assets and keeps which item is equipped in each
/// category.
/// </summary>
public class InventoryItemThemeManager : MonoSingleton<InventoryItemThemeManager>
{
    public bool DoesCatagoryExist(string category)
    {
        return false;
    }

    public InventoryItemAccessor GetItemInformation(string clientID)
    {
        return null;
    }

    public InventoryItemAccessor GetItemInformation(InventoryItem item)
    {
        return null;
    }

    public InventoryItemAccessor GetCurrentlyEquippeditemFromCatagory(string category)
    {
        return null;
    }

    public bool IsItemEquipped(InventoryItem item)
    {
        return false;
    }

    public void EquipItem(InventoryItem item, Action callback)
    {
    }

    public void RemoveAllDefaultBall()
    {
    }

    public HoopSmashCustomiseCell.CellState IsDefaultCellState(HoopSmashCustomiseCell.CellData data)
    {
        return HoopSmashCustomiseCell.CellState.LOCKED;
    }

    public InventoryItemAccessor GetBallInventoryItemAccessor(HoopSmashCustomiseCell.CellData data)
    {
        return data.itemAccessor;
    }
}

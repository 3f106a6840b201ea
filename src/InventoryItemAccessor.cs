using UnityEngine;

/// <summary>
/// The client-side asset of an inventory item: what the game shows for it.
/// </summary>
public class InventoryItemAccessor : ScriptableObject
{
    public string clientID;
    public string category;
    public Sprite displayImage;
    public bool isDefault;
}

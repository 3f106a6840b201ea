using UnityEngine;

/// <summary>
/// The model of the selected item at the top of the customise screen.
/// </summary>
public class CustomiseScreen3DModel : MonoBehaviour
{
    public void Config(InventoryItemAccessor item)
    {
    }
}

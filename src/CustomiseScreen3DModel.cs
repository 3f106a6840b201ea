using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The model of the selected item at the top of the customise screen.
/// </summary>
public class CustomiseScreen3DModel : MonoBehaviour
{
    [SerializeField]
    private Text m_name;

    public void Config(InventoryItemAccessor item)
    {
        m_name.text = item.clientID;
    }
}

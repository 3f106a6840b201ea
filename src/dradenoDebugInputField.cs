/*
 * Applies a DebugInputFieldConfig to an InputField and passes the text to the config's m_onEndEdit
 * each time editing ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class dradenoDebugInputField : MonoBehaviour
{
    [SerializeField] private InputField m_inputField = null;

    private DradeNoDebugMenu.DebugInputFieldConfig m_config;

    // BUTTON FUNCTIONS
    public void Config(DradeNoDebugMenu.DebugInputFieldConfig settings)
    {
        // OnEndEdit reads this, so Config must run before any edit ends.
        m_config = settings;
        m_inputField.text = settings.m_defaultText;
        m_inputField.contentType = settings.m_contentType;
        m_inputField.onEndEdit.AddListener(OnEndEdit);
    }

    private void OnEndEdit(string value)
    {
        m_config.m_onEndEdit(value);
    }
}

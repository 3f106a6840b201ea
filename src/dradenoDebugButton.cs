/*
 * Turns a DebugButtonConfig into a live button: Config copies the label and colours into the UI
 * and hooks the click to the config's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class dradenoDebugButton : MonoBehaviour
{
    [SerializeField] private Text  m_buttonDesc = null;
    [SerializeField] private Button m_button    = null;
    [SerializeField] private Image  m_buttonImage = null;

    private DradeNoDebugMenu.DebugButtonConfig m_config;

    // BUTTON FUNCTIONS
    public void Config(DradeNoDebugMenu.DebugButtonConfig settings)
    {
        m_config = settings;

        // Each Config call adds another listener, so configuring twice makes one click run the
        // callback twice.
        m_button.onClick.AddListener(OnButtonClicked);

        m_buttonDesc.text = settings.m_buttonDesc;
        m_buttonImage.color = settings.m_buttonColour;
        m_buttonDesc.color = settings.m_textColour;
    }

    private void OnButtonClicked()
    {
        m_config.m_callBack();
    }

    public void SetButtonText(string text)
    {
        m_buttonDesc.text = text;
    }
}

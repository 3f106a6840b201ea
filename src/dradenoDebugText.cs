/*
 * Copies a DebugTextConfig's string, colour, font size and alignment onto the Text, overwriting
 * what the template held.
 */
using UnityEngine;
using UnityEngine.UI;

public class dradenoDebugText : MonoBehaviour
{
    [SerializeField] private Text m_text = null;

    public void Config(DradeNoDebugMenu.DebugTextConfig settings)
    {
        m_text.text = settings.m_textString;
        m_text.color = settings.m_colour;
        m_text.fontSize = settings.m_fontSize;
        m_text.alignment = settings.m_alignment;
    }
}

/*
 * Shows a floating "+N" label for points scored at a hoop and then removes itself. Config writes
 * the text and plays the "HoopPoint" animation, and the animation's completion callback destroys
 * the whole GameObject.
 */
using Core.Utils;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the logic and functionality for the hoop points display
/// </summary>
public class HoopPoint : MonoBehaviour
{
    #region --- CONSTANTS ---

    private const string ANIM_HOOPPOINT = "HoopPoint";

    #endregion

    #region --- VARIABLES ---

    [SerializeField]
    private UIAnimator m_anim;

    [SerializeField]
    private Text m_pointText;

    #endregion
    
    #region --- PUBLIC METHODS ---

    public void Config(int points)
    {
        m_pointText.text = "+" + points.ToString();

        m_anim.PlayAnimation(ANIM_HOOPPOINT, () =>
        {
            Destroy(this.gameObject);

        }, 0.0f, false);
    }

    #endregion
}

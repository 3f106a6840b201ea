using Core.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One shareable card of the share-moment popup, built from the score, the share link and the
/// character pictures.
/// </summary>
public class ShareCell : BaseBehaviour
{
    [SerializeField]
    private Text m_scoreText;

    private PopupShareMoment m_popup;
    private int m_index;

    public void Init(PopupShareMoment popup, int index, Texture2D inGameScreenShot, Texture2D characterImage, Texture2D unlockedCharacterImage, string characterName, string unlockedCharacterName, int score, string shareLink)
    {
        m_popup = popup;
        m_index = index;
        m_scoreText.text = score.ToString();
    }

    /// <summary>
    /// The cell's button: shares this cell.
    /// </summary>
    public void OnPressed()
    {
        m_popup.PressedCell(m_index);
    }

    /// <summary>
    /// The whole cell is rendered.
    /// </summary>
    public RectTransform PartOfCellToBeRendered()
    {
        return transform as RectTransform;
    }
}

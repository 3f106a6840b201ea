using Core.Utils;
using UnityEngine;

/// <summary>
/// One shareable card of the share-moment popup, built from the score, the share link and the
/// character pictures.
/// </summary>
public class ShareCell : BaseBehaviour
{
    public void Init(PopupShareMoment popup, int index, Texture2D inGameScreenShot, Texture2D characterImage, Texture2D unlockedCharacterImage, string characterName, string unlockedCharacterName, int score, string shareLink)
    {
    }

    /// <summary>
    /// The whole cell is rendered.
    /// </summary>
    public RectTransform PartOfCellToBeRendered()
    {
        return transform as RectTransform;
    }
}

using System;
using Core.Utils;

/// <summary>
/// Tells the share-moment popup when the player stops dragging its scroll view.
/// </summary>
public class ShareMomentScrollView : BaseBehaviour
{
    private Action m_endDragCallback;

    public void Init(Action endDragCallback)
    {
        m_endDragCallback = endDragCallback;
    }

    /// <summary>
    /// The end of a drag on the scroll view.
    /// </summary>
    public void OnEndDrag()
    {
        if (m_endDragCallback != null)
        {
            m_endDragCallback();
        }
    }
}

using Core.Utils;
using UnityEngine;

/// <summary>
/// Renders a UI object into a texture of the given size.
/// </summary>
public class RenderTextureRig : BaseBehaviour
{
    private int m_width;
    private int m_height;

    public void Init(GameObject target, int width, int height)
    {
        m_width = width;
        m_height = height;
    }

    /// <summary>
    /// A blank texture of the size given to Init: nothing draws pixels here.
    /// </summary>
    public Texture2D Render()
    {
        return new Texture2D(m_width, m_height, TextureFormat.ARGB32, false);
    }
}

// Stand-in for the Unity UI module (UnityEngine.UI, with UnityEngine's Canvas, TextAnchor and RectOffset): UI components as plain state, no layout or drawing.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4
    }

    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
    }

    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear()
        {
            // No mesh is built.
        }
    }

    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_color = Color.white;

        public virtual Color color { get { return m_color; } set { m_color = value; } }

        public virtual void SetMaterialDirty()
        {
            // Nothing is drawn, so there is nothing to rebuild.
        }

        public virtual void SetVerticesDirty()
        {
            // Nothing is drawn, so there is nothing to rebuild.
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_text = "";
        [SerializeField] private int m_fontSize = 14;
        [SerializeField] private TextAnchor m_alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_text; } set { m_text = value; } }
        public int fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public TextAnchor alignment { get { return m_alignment; } set { m_alignment = value; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_sprite;

        public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] private bool m_interactable = true;

        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_onClick; } set { m_onClick = value; } }
    }

    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard = 0,
            IntegerNumber = 2
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string m_text = "";
        [SerializeField] private ContentType m_contentType = ContentType.Standard;
        [SerializeField] private SubmitEvent m_onEndEdit = new SubmitEvent();

        /// <summary>
        /// This stub stores any string as given. Setting text on Unity's InputField filters it
        /// through the content type's validation (an IntegerNumber field keeps only digits and a
        /// leading minus) and raises onValueChanged.
        /// </summary>
        public string text { get { return m_text; } set { m_text = value; } }
        public ContentType contentType { get { return m_contentType; } set { m_contentType = value; } }
        public SubmitEvent onEndEdit { get { return m_onEndEdit; } set { m_onEndEdit = value; } }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] private RectTransform m_content;
        [SerializeField] private RectTransform m_viewport;
        private float m_verticalNormalizedPosition = 1f;
        private Vector2 m_velocity;

        public RectTransform content { get { return m_content; } set { m_content = value; } }
        public RectTransform viewport { get { return m_viewport; } set { m_viewport = value; } }
        public float verticalNormalizedPosition { get { return m_verticalNormalizedPosition; } set { m_verticalNormalizedPosition = value; } }
        public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; } }
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        [SerializeField] private RectOffset m_padding = new RectOffset();
        [SerializeField] private float m_spacing;

        public RectOffset padding { get { return m_padding; } set { m_padding = value; } }
        public float spacing { get { return m_spacing; } set { m_spacing = value; } }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField] private Vector2 m_cellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_spacing;
        [SerializeField] private int m_constraintCount = 2;

        public Vector2 cellSize { get { return m_cellSize; } set { m_cellSize = value; } }
        public Vector2 spacing { get { return m_spacing; } set { m_spacing = value; } }
        public int constraintCount { get { return m_constraintCount; } set { m_constraintCount = value; } }
    }
}

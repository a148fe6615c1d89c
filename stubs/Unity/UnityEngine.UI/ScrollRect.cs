// Stand-in for Unity's UnityEngine.UI.ScrollRect: holds its parts and scrolls by normalized position (no dragging).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] Scrollbar m_HorizontalScrollbar;
        [SerializeField] Scrollbar m_VerticalScrollbar;

        public RectTransform content
        {
            get { return m_Content; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
        }

        public Scrollbar verticalScrollbar
        {
            get { return m_VerticalScrollbar; }
        }

        // 1 shows the top of the content, 0 its bottom; the content's anchoredPosition.y is the
        // scrolled distance from the top (content anchored at the viewport's top, as usual).
        public float verticalNormalizedPosition
        {
            get
            {
                float hidden = HiddenHeight();
                // When the content fits the view, this stub always gives 1. Unity's ScrollRect
                // gives 1 or 0, depending on where the view's bottom sits against the content's.
                return hidden > 0 ? 1 - m_Content.anchoredPosition.y / hidden : 1;
            }
            set
            {
                float hidden = HiddenHeight();
                if (m_Content != null)
                {
                    Vector2 p = m_Content.anchoredPosition;
                    p.y = hidden > 0 ? (1 - Mathf.Clamp01(value)) * hidden : 0;
                    m_Content.anchoredPosition = p;
                }
            }
        }

        float HiddenHeight()
        {
            RectTransform view = m_Viewport != null ? m_Viewport : transform as RectTransform;
            return m_Content == null || view == null ? 0 : m_Content.rect.height - view.rect.height;
        }

        /// <summary>
        /// These three handlers are empty, so dragging never scrolls here. Unity's ScrollRect moves
        /// the content with the pointer.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}

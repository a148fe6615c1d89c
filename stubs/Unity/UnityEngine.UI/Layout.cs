// Stand-in for Unity's UnityEngine.UI auto layout: layout groups and ContentSizeFitter, laid out each LateUpdate.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }

        public float preferredWidth { get; private set; }

        public float preferredHeight { get; private set; }

        // Measures the active children into preferredWidth and preferredHeight.
        public virtual void CalculateLayoutInputHorizontal()
        {
            Vector2 size = Measure(Children());
            preferredWidth = size.x;
            preferredHeight = size.y;
        }

        protected abstract Vector2 Measure(List<RectTransform> children);

        protected abstract void Arrange(List<RectTransform> children, Vector2 area, Vector2 used);

        // Unity lays out before drawing; the stand-in does it after every frame's updates.
        void LateUpdate()
        {
            RectTransform rt = transform as RectTransform;
            if (rt != null)
            {
                List<RectTransform> children = Children();
                CalculateLayoutInputHorizontal();
                Arrange(children, new Vector2(rt.rect.width, rt.rect.height), new Vector2(preferredWidth, preferredHeight));
            }
        }

        List<RectTransform> Children()
        {
            List<RectTransform> list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                {
                    list.Add(child);
                }
            }
            return list;
        }

        // The size an element asks for: a Text's or a layout group's preferred size, else its rect.
        internal static Vector2 SizeOf(RectTransform rt)
        {
            Text text = rt.GetComponent<Text>();
            if (text != null)
            {
                return new Vector2(text.preferredWidth, text.preferredHeight);
            }
            LayoutGroup group = rt.GetComponent<LayoutGroup>();
            if (group != null)
            {
                group.CalculateLayoutInputHorizontal();
                return new Vector2(group.preferredWidth, group.preferredHeight);
            }
            return new Vector2(rt.rect.width, rt.rect.height);
        }

        // Share of the free room that goes before the children, per childAlignment (0, 0.5, 1).
        protected Vector2 AlignShare()
        {
            int a = (int)m_ChildAlignment;
            return new Vector2(a % 3 * 0.5f, a / 3 * 0.5f);
        }

        // Anchors the child at the group's top-left corner, as Unity's layout does, and puts its
        // top-left corner at (x, y) measured right and down from there.
        protected static void Place(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = new Vector2(0, 1);
            child.anchorMax = new Vector2(0, 1);
            child.sizeDelta = size;
            child.anchoredPosition = new Vector2(x + size.x * child.pivot.x, -(y + size.y * (1 - child.pivot.y)));
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        bool Vertical
        {
            get { return this is VerticalLayoutGroup; }
        }

        // Children follow one another along the axis, spacing apart; across it the group is as
        // large as its largest child. Padding is added on both axes.
        protected override Vector2 Measure(List<RectTransform> children)
        {
            float along = 0;
            float across = 0;
            foreach (RectTransform child in children)
            {
                Vector2 s = SizeOf(child);
                along += Vertical ? s.y : s.x;
                across = Mathf.Max(across, Vertical ? s.x : s.y);
            }
            if (children.Count > 0)
            {
                along += m_Spacing * (children.Count - 1);
            }
            Vector2 size = Vertical ? new Vector2(across, along) : new Vector2(along, across);
            return new Vector2(size.x + m_Padding.left + m_Padding.right, size.y + m_Padding.top + m_Padding.bottom);
        }

        protected override void Arrange(List<RectTransform> children, Vector2 area, Vector2 used)
        {
            Vector2 share = AlignShare();
            float pos = Vertical ? m_Padding.top + (area.y - used.y) * share.y : m_Padding.left + (area.x - used.x) * share.x;
            foreach (RectTransform child in children)
            {
                Vector2 s = SizeOf(child);
                if (Vertical)
                {
                    float x = m_Padding.left + (area.x - m_Padding.left - m_Padding.right - s.x) * share.x;
                    Place(child, x, pos, s);
                    pos += s.y + m_Spacing;
                }
                else
                {
                    float y = m_Padding.top + (area.y - m_Padding.top - m_Padding.bottom - s.y) * share.y;
                    Place(child, pos, y, s);
                    pos += s.x + m_Spacing;
                }
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    // Fills rows left to right, top to bottom, with as many columns as the width holds (Unity's
    // flexible constraint); constraintCount is kept for the callers that size the grid with it.
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        [SerializeField] int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = Mathf.Max(1, value); }
        }

        int Columns()
        {
            RectTransform rt = transform as RectTransform;
            float inner = (rt != null ? rt.rect.width : 0) - m_Padding.left - m_Padding.right;
            return Mathf.Max(1, Mathf.FloorToInt((inner + m_Spacing.x) / (m_CellSize.x + m_Spacing.x)));
        }

        protected override Vector2 Measure(List<RectTransform> children)
        {
            int cols = Mathf.Max(1, Mathf.Min(Columns(), children.Count));
            int rows = (children.Count + cols - 1) / cols;
            return new Vector2(
                m_Padding.left + m_Padding.right + cols * m_CellSize.x + (cols - 1) * m_Spacing.x,
                m_Padding.top + m_Padding.bottom + rows * m_CellSize.y + Mathf.Max(0, rows - 1) * m_Spacing.y);
        }

        protected override void Arrange(List<RectTransform> children, Vector2 area, Vector2 used)
        {
            Vector2 share = AlignShare();
            int cols = Columns();
            for (int i = 0; i < children.Count; i++)
            {
                float x = m_Padding.left + (area.x - used.x) * share.x + i % cols * (m_CellSize.x + m_Spacing.x);
                float y = m_Padding.top + (area.y - used.y) * share.y + i / cols * (m_CellSize.y + m_Spacing.y);
                Place(children[i], x, y, m_CellSize);
            }
        }
    }

    // Sets the object's height to the preferred height of its Text or layout group each LateUpdate.
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        [SerializeField] FitMode m_VerticalFit;

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }

        void LateUpdate()
        {
            RectTransform rt = transform as RectTransform;
            if (rt != null && m_VerticalFit != FitMode.Unconstrained)
            {
                Vector2 d = rt.sizeDelta;
                d.y += LayoutGroup.SizeOf(rt).y - rt.rect.height;
                rt.sizeDelta = d;
            }
        }
    }
}

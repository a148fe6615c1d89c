// Stand-in for the Unity engine (UnityEngine): Transform, RectTransform, RectTransformUtility. Plain stored values, no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal Transform() { }

        public Transform parent
        {
            get => m_parent;
            set => SetParent(value, true);
        }
        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();

        public Vector3 position
        {
            // World position here is the parent's position plus the local offset, ignoring the
            // rotation and scale of the parents that Unity applies; InverseTransformPoint below
            // takes the same shortcut.
            get => m_parent == null ? localPosition : m_parent.position + localPosition;
            set => localPosition = m_parent == null ? value : value - m_parent.position;
        }
        public Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
        public void Translate(Vector3 translation) => localPosition += translation;
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 world = position;
            Engine.Change(gameObject, () =>
            {
                SceneData oldScene = gameObject.scene;
                if (m_parent != null) m_parent.m_children.Remove(this);
                else oldScene?.roots.Remove(gameObject);
                gameObject.m_scene = null;
                m_parent = p;
                if (p != null) p.m_children.Add(this);
                else if (oldScene != null)
                {
                    gameObject.m_scene = oldScene;
                    oldScene.roots.Add(gameObject);
                }
                if (worldPositionStays) position = world;
            });
        }

        IList Siblings => m_parent != null ? (IList)m_parent.m_children : gameObject.scene?.roots;
        object Me => m_parent != null ? (object)this : gameObject;

        public int GetSiblingIndex() => Siblings?.IndexOf(Me) ?? 0;
        public void SetSiblingIndex(int index)
        {
            IList s = Siblings;
            if (s == null) return;
            s.Remove(Me);
            s.Insert(Mathf.Clamp(index, 0, s.Count), Me);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // Relative "/"-separated path; inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        internal virtual void CopyFrom(Transform o)
        {
            localPosition = o.localPosition;
            localScale = o.localScale;
            localEulerAngles = o.localEulerAngles;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// The size is sizeDelta alone here, while Unity adds the parent's span between anchorMin
        /// and anchorMax when the anchors are apart.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void GetLocalCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin);
            corners[1] = new Vector3(r.xMin, r.yMax);
            corners[2] = new Vector3(r.xMax, r.yMax);
            corners[3] = new Vector3(r.xMax, r.yMin);
        }

        internal override void CopyFrom(Transform o)
        {
            base.CopyFrom(o);
            var r = (RectTransform)o;
            sizeDelta = r.sizeDelta;
            anchorMin = r.anchorMin;
            anchorMax = r.anchorMax;
            pivot = r.pivot;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the answer is always true here, while Unity projects the point
        /// through the camera and returns false when it misses the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = (Vector2)rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));
    }
}

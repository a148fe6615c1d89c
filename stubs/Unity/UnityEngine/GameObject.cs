// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Models each GameObject as a list of components under a RectTransform hierarchy. Constructing
    /// one in a scene registers it as a root of Engine.ActiveScene. An object counts as live only
    /// when it is not destroyed, is active up its parent chain, and sits under a root that has a
    /// scene. AddComponent first adds any missing RequireComponent types, then passes new
    /// MonoBehaviours on live objects to Engine.Activate. Lookups skip destroyed components and, in
    /// child searches, inactive objects unless asked. SendMessage and SendMessageUpwards go through
    /// Send, which calls Engine.Call on each undestroyed MonoBehaviour and logs an error only when
    /// none answered and a receiver was required.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    // Every GameObject carries a RectTransform as its transform (UI code casts transform to RectTransform).
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform m_transform;
        internal bool m_active = true;
        internal SceneData m_scene;   // set on roots only; null for a prefab asset (inert)

        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_transform = new RectTransform();
            Attach(m_transform);
            if (inScene)
            {
                m_scene = Engine.ActiveScene;
                m_scene.roots.Add(this);
            }
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);
        internal SceneData scene => m_transform.root.gameObject.m_scene;
        internal bool Live => !destroyed && activeInHierarchy && scene != null;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            Engine.Change(this, () => m_active = value);
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (req != null && GetComponent(req) == null) AddComponent(req);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && Live) Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go.destroyed || !includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.m_transform.m_children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool Send(string methodName, object value)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed) found |= Engine.Call(c, methodName, value, true);
            }
            return found;
        }

        // A "/"-separated path from a scene root ("/" first: roots only), active objects only; a path that is not
        // found from a root matches any active object whose path ends with it, as Unity's Find does.
        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string path = name.TrimStart('/');
            var roots = Engine.Scenes.SelectMany(s => s.roots).Where(g => g.activeInHierarchy && !g.destroyed).ToList();
            foreach (GameObject r in roots)
            {
                GameObject hit = FindPath(r, path);
                if (hit != null) return hit;
            }
            if (rootOnly) return null;
            foreach (GameObject r in roots)
            {
                foreach (Transform t in r.GetComponentsInChildren<Transform>())
                {
                    GameObject hit = FindPath(t.gameObject, path);
                    if (hit != null) return hit;
                }
            }
            return null;
        }

        static GameObject FindPath(GameObject from, string path)
        {
            string[] parts = path.Split('/');
            if (from.name != parts[0]) return null;
            Transform t = from.m_transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.m_children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy && !c.destroyed);
            return t?.gameObject;
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;

        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;

        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_go.SendMessage(methodName, value, options);

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            for (Transform t = transform; t != null; t = t.m_parent) found |= t.gameObject.Send(methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && m_go != null && m_go.Live && mb.awoken) Engine.SetEnabled(mb, value);
            }
        }

        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy && !destroyed;
    }
}
